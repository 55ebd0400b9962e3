/*
 * Checks the curve helpers in Interpolate, the IAP processing panel's visibility steps and the
 * colour lookup of the popup button style guide. The curve tests run each Catmull-Rom entry point
 * over the same three nodes, with two slices per segment and an identity transform, so that every
 * output point can be counted and compared with a node. The IAP test wires the panel's private
 * text and animation fields, then follows the panel through processing, message and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL.Modules.IAPModule;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InterpolateTests
{
	/// <summary>
	/// Three nodes make two segments for every curve below.
	/// </summary>
	static readonly List<Vector3> Nodes = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0) };

	static Vector3 Same(Vector3 v) => v;

	[Fact]
	public void CurvesPassThroughTheirNodes()
	{
		// Two slices a segment: each segment's third point is its end node.
		foreach (IEnumerable<Vector3> curve in new[]
		{
			Interpolate.CatmullRom(Nodes, Same, false, 2),
			Interpolate.CatmullRom(Nodes, 2, Same, false),
			Interpolate.PathPoints(Nodes, false, 2, Same),
			Interpolate.CatmullTargets(Nodes, 2, Same, null),
		})
		{
			List<Vector3> points = curve.ToList();
			// Seven points are the first node plus three points for each of the two segments.
			Assert.Equal(7, points.Count);
			Assert.True(points[0] == Nodes[0] && points[3] == Nodes[1] && points[6] == Nodes[2]);
			// The first in-between point must differ from both of its nodes, which shows the curve
			// interpolates rather than repeating nodes.
			Assert.False(points[1] == Nodes[0] || points[1] == Nodes[1]);
		}
	}

	[Fact]
	public void NewBezierGivesItsPointsWithoutReadingPastTheEnd()
	{
		List<Vector3> points = Interpolate.NewBezier(Nodes, 2, Same, Interpolate.Ease.Linear).ToList();

		// With linear easing the Bézier output is the first node twice and then (1, 0.25, 0). A
		// trailing count of 0 yields no points at all.
		Assert.Equal(new[] { Nodes[0], Nodes[0], new Vector3(1, 0.25f, 0) }, points);
		Assert.Empty(Interpolate.NewBezier(Nodes, 2, Same, Interpolate.Ease.Linear, 0));
	}

	[Fact]
	public void LoopedPathWrapsBackToTheFirstNode()
	{
		// A looped path keeps going, so Take bounds it. After three segments of three points,
		// index 9 is back on the first node and index 12 reaches the second node again.
		List<Vector3> points = Interpolate.PathPoints(Nodes, true, 2, Same).Take(13).ToList();

		Assert.True(points[9] == Nodes[0] && points[12] == Nodes[1]);
	}
}

public class IapProcessingTests
{
	[Fact]
	public void ShowsProcessingThenTheMessageThenCloses()
	{
		Host.Reset();
		GameObject panel = Scene.Make("Panel", false);
		IapProcessing iap = panel.AddComponent<IapProcessing>();
		Text message = Scene.Make("Message").AddComponent<Text>();
		Text label = Scene.Make("Label", false).AddComponent<Text>();
		GameObject animation = Scene.Make("Animation", false);
		Host.Wire(iap, "_purchaseMessage", message);
		Host.Wire(iap, "_processingLabel", label);
		Host.Wire(iap, "_processAnimation", animation);

		iap.ShowProcessing();
		// The order is panel, animation, processing label, message. While processing, everything
		// but the message shows.
		Assert.Equal(new[] { true, true, true, false }, new[] { panel.activeSelf, animation.activeSelf, label.gameObject.activeSelf, message.gameObject.activeSelf });

		iap.ShowIapMessage("done");
		// Showing a message hides the animation and the label but keeps the panel open.
		Assert.Equal(new[] { true, false, false, true }, new[] { panel.activeSelf, animation.activeSelf, label.gameObject.activeSelf, message.gameObject.activeSelf });
		// The message is displayed upper-cased.
		Assert.Equal("DONE", message.text);

		iap.CloseMessage();
		Assert.False(panel.activeSelf);
	}
}

public class PopUpButtonStyleGuideTests
{
	[Fact]
	public void GivesTheColourOfEachStyleAndThrowsForAnyOther()
	{
		var guide = ScriptableObject.CreateInstance<PopUpButtonStyleGuide>();
		Host.Wire(guide, "_okColor", new Color(0, 1, 0));
		Host.Wire(guide, "_cancelColor", new Color(1, 0, 0));

		Assert.Equal(new Color(0, 1, 0), guide.GetColor(PopUpButtonData.StyleType.OK));
		Assert.Equal(new Color(1, 0, 0), guide.GetColor(PopUpButtonData.StyleType.CANCEL));
		// Casting 2 gives a style value outside OK and CANCEL.
		Assert.Throws<NotImplementedException>(() => guide.GetColor((PopUpButtonData.StyleType)2));
	}
}
