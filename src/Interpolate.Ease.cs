using System;
using UnityEngine;

public partial class Interpolate
{
	/// <summary>
	/// The easing curves NewBezier takes.
	/// </summary>
	public enum Ease
	{
		Linear
	}

	/// <summary>
	/// The easing function of the curve, as (start, end, value) with value running from 0 to 1.
	/// </summary>
	public static Func<float, float, float, float> NewEase(Ease ease)
	{
		switch (ease)
		{
			case Ease.Linear: return (start, end, value) => Mathf.Lerp(start, end, value);
			default:
				throw new NotImplementedException("[Interpolate][NewEase] Unknown ease");
		}
	}

	/// <summary>
	/// The point of the Catmull-Rom spline from start to end at elapsed / duration; previous and
	/// next shape the curve. At elapsed = 0 it is at start, at elapsed = duration at end.
	/// </summary>
	public static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float elapsed, float duration)
	{
		float t = elapsed / duration;
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2f * start
			+ (end - previous) * t
			+ (2f * previous - 5f * start + 4f * end - next) * t2
			+ (3f * start - previous - 3f * end + next) * t3);
	}
}
