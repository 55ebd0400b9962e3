/*
 * Tests the asset loading tasks, the coroutine-backed Task type, the link between a tank visual
 * and its controller, and the snapshot stage built by Stage. The stage tests run three frames so
 * the equipped tank's bundle loads and the controller spawns it. They then drive pose mode with
 * simulated touches, switch to joystick mode, run the screenshot sequence and feed in AR planes.
 * Touches are given in screen pixels around Center, and the expected tank moves and angles are
 * traced from those pixel distances.
 */
using System;
using System.Collections;
using AppAdvisory.SharingSystem;
using AssetSystem;
using Framework;
using NORMETO;
using NORMETO.MENU.Garage;
using Snapshot;
using UnityEngine;
using UnityEngine.XR.iOS;
using Xunit;

public class TankAssetsTests
{
	class Runner : MonoBehaviour
	{
	}

	/// <summary>
	/// Yields two strings with a null between them, optionally throws, then yields an int. Only
	/// strings can become the result of a Task&lt;string&gt;.
	/// </summary>
	static IEnumerator Yields(bool fail)
	{
		yield return "first";
		yield return null;
		yield return "last";
		if (fail)
			throw new InvalidOperationException("broken routine");
		yield return 3;
	}

	[Fact]
	public void LoadingAMissingIdEndsFaultedAndSaysWhich()
	{
		Host.Reset();
		// An id absent from Resources is unavailable, and loading it finishes at once as faulted,
		// with the id in the message.
		Assert.False(AssetManager.AreAssetIdsAvailable(new AssetId("Tanks/Missing")));
		using (AssetManager.BundlesLoadTask task = AssetManager.LoadBundlesTask(new AssetId("Tanks/Missing")))
		{
			Assert.True(task.IsFinished && task.IsFaulted);
			Assert.Contains("Tanks/Missing", task.Exception.Message);
		}
	}

	[Fact]
	public void TaskResultIsTheLastValueOfItsTypeAndAThrowEndsIt()
	{
		Host.Reset();
		Runner runner = Scene.Make("Runner").AddComponent<Runner>();
		Task<string> task = runner.StartTask<string>(Yields(false));
		Task<string> failing = runner.StartTask<string>(Yields(true));
		// Before any frame runs, the task is still waiting.
		Assert.True(task.keepWaiting);

		// Four frames cover the routine's yields, and the throw is logged rather than passed to
		// the test.
		string log = Scene.Capture(() => Scene.Frames(4));

		Assert.False(task.keepWaiting || failing.keepWaiting);
		Assert.Equal("last", task.Result);
		// The failing routine keeps the last string it yielded before the throw.
		Assert.Equal("last", failing.Result);
		Assert.Contains("broken routine", log);
	}

	[Fact]
	public void LinkedVisualFollowsItsControllerWithItsCustoms()
	{
		var stage = new Stage(equipTank: false);
		var id = new AssetId<GameObject>("Tanks/Tank01");
		using (AssetManager.BundlesLoadTask bundles = AssetManager.LoadBundlesTask(id))
		using (AssetLoadTask<GameObject> load = bundles.LoadAssetTask(id))
		{
			var visual = (GameObject)UnityEngine.Object.Instantiate(load.Asset, Vector3.zero, Quaternion.identity);
			TankVisualCustoms customs = visual.GetComponent<TankVisualCustoms>();
			// ApplyPattern sets the material's pattern texture, and null clears it.
			customs.ApplyPattern(stage.Pattern);
			Assert.Same(stage.Pattern.Texture, visual.GetComponent<Renderer>().material.GetTexture(TankVisualCustoms.PatternTexture));
			customs.ApplyPattern(null);
			Assert.Null(visual.GetComponent<Renderer>().material.GetTexture(TankVisualCustoms.PatternTexture));

			var controller = ((GameObject)UnityEngine.Object.Instantiate(stage.TankControllerPrefab, Vector3.zero, Quaternion.identity)).GetComponent<SnapshotTankController>();
			// After Init, each frame copies the controller's scale, rotation and position to the
			// visual, as the asserts after one frame show.
			visual.GetComponent<TankBody>().Init(controller);
			controller.SetLocalScale(2);
			controller.RotateBy(90);
			controller.transform.position = new Vector3(1, 0, 3);
			Scene.Frames(1);

			Assert.Equal(new Vector3(2, 2, 2), visual.transform.localScale);
			Assert.Equal(90, visual.transform.rotation.eulerAngles.y, 3);
			Assert.Equal(new Vector3(1, 0, 3), visual.transform.position);
		}
	}
}

public class SnapshotStageTests
{
	static readonly Vector2 Center = new Vector2(540, 960);

	static Stage Loaded()
	{
		var stage = new Stage();
		// Three frames are enough for the bundle load and the spawn.
		Scene.Frames(3);
		return stage;
	}

	[Fact]
	public void LoadsAndSpawnsTheEquippedTankLinkedToItsController()
	{
		var stage = new Stage();
		// The UI stays hidden until loading ends.
		Assert.False(stage.Ui.activeSelf);
		Scene.Frames(3);

		Assert.NotNull(stage.Tank);
		Assert.Equal(Vector3.zero, stage.Tank.transform.position);
		Assert.Equal(Vector3.one, stage.Tank.transform.localScale);
		Assert.Same(stage.Pattern.Texture, stage.Tank.TankBody.GetComponent<Renderer>().material.GetTexture(TankVisualCustoms.PatternTexture));
		Assert.True(stage.Ui.activeSelf && stage.Garage.gameObject.activeSelf);
		// The garage button ends up parented under the UI.
		Assert.Same(stage.Ui.transform, stage.GarageButton.transform.parent);

		stage.Tank.transform.position = new Vector3(2, 0, 0);
		Scene.Frames(1);
		// One frame later the body has followed the controller's new position.
		Assert.Equal(new Vector3(2, 0, 0), stage.Tank.TankBody.transform.position);
	}

	[Fact]
	public void NothingSpawnsWithNoTankEquippedAndExitGoesToTheGarage()
	{
		var stage = new Stage(equipTank: false);
		// With no tank equipped, loading must finish without logging any exception.
		Assert.DoesNotContain("Exception", Scene.Capture(() => Scene.Frames(3)));

		Assert.Null(stage.Tank);
		Assert.True(stage.Garage.gameObject.activeSelf);
		// Exit goes back to the garage even after the snapshot screen was shown.
		stage.ScreenManager.ShowScreen(stage.SnapshotScreen);
		stage.Controller.Exit();
		Assert.True(stage.Garage.gameObject.activeSelf);
	}

	[Fact]
	public void AFailedDownloadSpawnsNothingAndKeepsTheUiHidden()
	{
		var stage = new Stage();
		// Pointing the equipped tank at a missing path makes the download fail. The failure is
		// logged with the id, and the UI stays hidden.
		App.UserProfile.EquippedTank.PrefabVisual = new AssetId<GameObject>("Tanks/Missing");
		string log = Scene.Capture(() => Scene.Frames(3));

		Assert.Contains("Tanks/Missing", log);
		Assert.Null(stage.Tank);
		Assert.False(stage.Ui.activeSelf);
		Assert.True(stage.Garage.gameObject.activeSelf);
	}

	[Fact]
	public void PinchZoomsAndTwistRotates()
	{
		Stage stage = Loaded();

		// The fingers start 200 px apart and spread 20 px a frame along x, which is an outward
		// pinch with no twist. The tank scale grows to between 1.05 and 1.2 and its yaw stays at
		// 0.
		Scene.Touches(40, i => new[] { Scene.Finger(0, i, Center - new Vector2(100 + 10 * i, 0), new Vector2(-10, 0)), Scene.Finger(1, i, Center + new Vector2(100 + 10 * i, 0), new Vector2(10, 0)) });
		float scale = stage.Tank.transform.localScale.x;
		Assert.InRange(scale, 1.05f, 1.2f);
		Assert.Equal(0, stage.Tank.transform.rotation.eulerAngles.y);

		// The fingers stay 300 px apart and turn 3 degrees a frame counter-clockwise on screen,
		// 117 degrees over 40 frames. The tank's yaw is expected between 300 and 330, with the
		// scale left unchanged.
		Scene.Touches(40, i =>
		{
			float a = 3 * i * Mathf.Deg2Rad;
			Vector2 offset = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * 150;
			Vector2 delta = new Vector2((float)-Math.Sin(a), (float)Math.Cos(a)) * 8;
			return new[] { Scene.Finger(0, i, Center + offset, delta), Scene.Finger(1, i, Center - offset, delta * -1) };
		});
		Assert.InRange(stage.Tank.transform.rotation.eulerAngles.y, 300, 330);
		Assert.Equal(scale, stage.Tank.transform.localScale.x);
	}

	[Fact]
	public void OneFingerHeldOnTheTankMovesItToTheFinger()
	{
		Stage stage = Loaded();

		// Held off the tank, the finger captures nothing.
		Scene.Touches(45, i => new[] { Scene.Finger(0, i, Center + new Vector2(400, 0) + new Vector2(i < 25 ? 0 : 10 * (i - 24), 0), Vector2.zero) });
		Assert.Equal(Vector3.zero, stage.Tank.transform.position);

		// The finger holds still on the tank for 25 frames, then slides 10 px a frame for 20
		// frames, 200 px in all. With 1920 px mapped to 10 units, x reaches 200 × 10 / 1920, about
		// 1.04.
		Scene.Touches(45, i => new[] { Scene.Finger(0, i, Center + new Vector2(i < 25 ? 0 : 10 * (i - 24), 0), Vector2.zero) });
		Assert.Equal(200 * 10f / 1920, stage.Tank.transform.position.x, 4);
	}

	[Fact]
	public void JoystickModeDrivesTheTankAndTogglesBack()
	{
		Stage stage = Loaded();

		stage.Controller.ToogleControllerMode();
		// Joystick mode shows the joystick and enables input and the tank, while pose control is
		// turned off.
		Assert.True(stage.Joystick.activeSelf && stage.Input.enabled && stage.Tank.enabled);
		Assert.False(stage.Pose.enabled);
		var stick = new Vector2(200, 200);
		// Finger 5 lands on the stick, then holds 150 px to its right for 30 frames, half a
		// second. The tank drives about one unit along +x and faces 90 degrees.
		Scene.Touches(31, i => new[] { Scene.Finger(5, i, i == 0 ? stick : stick + new Vector2(150, 0), Vector2.zero) });
		Assert.InRange(stage.Tank.transform.position.x, 0.9f, 1.1f);
		Assert.Equal(90, stage.Tank.transform.rotation.eulerAngles.y, 3);

		stage.Controller.ToogleControllerMode();
		Assert.False(stage.Joystick.activeSelf || stage.Input.enabled || stage.Tank.enabled);
		Assert.True(stage.Pose.enabled);
	}

	[Fact]
	public void ScreenshotHidesUiAndControllersThenRestoresTheMode()
	{
		Stage stage = Loaded();
		stage.Controller.ToogleControllerMode();

		// Preparing hides the UI and turns every controller off. The screenshot button appears
		// only on the next frame.
		stage.Share.PrepareScreenshot();
		Assert.False(stage.Ui.activeSelf || stage.Pose.enabled || stage.Input.enabled || stage.Tank.enabled || stage.Joystick.activeSelf);
		Assert.False(stage.ScreenshotButton.activeSelf);
		Scene.Frames(1);
		Assert.True(stage.ScreenshotButton.activeSelf && stage.HelpMessage.activeSelf);
		// The help message is still shown after 146 frames and gone after 156, so it hides between
		// about 2.4 and 2.6 seconds.
		Scene.Frames(145);
		Assert.True(stage.HelpMessage.activeSelf);
		Scene.Frames(10);
		Assert.False(stage.HelpMessage.activeSelf);

		stage.Share.TakeScreenshot();
		Scene.Frames(1);

		// The shot must leave out the button and the UI but include the tank clone.
		Assert.DoesNotContain("ScreenshotButton", VSSHARE.LastScreenshot);
		Assert.DoesNotContain("UI", VSSHARE.LastScreenshot);
		Assert.Contains("TankVisual(Clone)", VSSHARE.LastScreenshot);
		Assert.True(VSSHARE.ScreenshotIconShown);
		// Afterwards the joystick mode chosen before the screenshot is restored, and pose stays
		// off.
		Assert.True(stage.Ui.activeSelf && stage.Joystick.activeSelf && stage.Input.enabled && stage.Tank.enabled);
		Assert.False(stage.Pose.enabled || stage.ScreenshotButton.activeSelf);
	}

	[Fact]
	public void PoseModeScreenshotStopsTheHiddenJoystick()
	{
		Stage stage = Loaded();
		stage.Share.PrepareScreenshot();
		stage.Share.TakeScreenshot();
		Scene.Frames(2);

		// A second prepare in pose mode must not throw on the hidden joystick.
		string log = Scene.Capture(() => stage.Share.PrepareScreenshot());

		Assert.DoesNotContain("Exception", log);
		Assert.False(stage.Pose.enabled);
	}

	[Fact]
	public void FirstArPlaneSpawnsTheTankAndLaterOnesAreOnlyTracked()
	{
		var stage = new Stage(equipTank: true);
		GameObject findingPlane = Scene.Make("FindingPlane", false);
		GameObject ar = Scene.Make("AR", false);
		Host.Wire(ar.AddComponent<ARSnapshotController>(), "_findinPlaneUI", findingPlane);
		ar.SetActive(true);
		Scene.Frames(3);
		// The finding-plane UI shows until a plane is found, while the normal spawn has already
		// produced a tank.
		Assert.True(findingPlane.activeSelf);
		SnapshotTankController first = stage.Tank;

		// The first plane respawns the tank at the plane's position with the initial scale and
		// hides the finding UI.
		ARPlaneAnchorGameObject plane = UnityARAnchorManager.AddPlane(new Vector3(1, 0, 2));
		SnapshotTankController arTank = stage.Tank;
		Assert.NotSame(first, arTank);
		Assert.Equal(new Vector3(1, 0, 2), arTank.transform.position);
		Assert.Equal(SnapshotController.GetInitialTankScale(), arTank.transform.localScale.x);
		Assert.False(findingPlane.activeSelf);

		// Later planes and plane removals keep the same tank.
		UnityARAnchorManager.AddPlane(new Vector3(3, 0, 3));
		UnityARAnchorManager.RemovePlane(plane);
		Assert.Same(arTank, stage.Tank);

		// After the stage is destroyed and a frame runs, a new plane neither spawns a tank nor
		// logs anything.
		UnityEngine.Object.Destroy(stage.Root);
		Scene.Frames(1);
		string log = Scene.Capture(() => UnityARAnchorManager.AddPlane(new Vector3(5, 0, 5)));
		Assert.Same(arTank, stage.Tank);
		Assert.Equal("", log);
	}

	[Fact]
	public void APlaneFoundBeforeTheTankLoadsGetsTheTankOnceLoaded()
	{
		var stage = new Stage();
		int spawns = 0;
		stage.Controller.TankSpawned += tank => spawns++;
		GameObject findingPlane = Scene.Make("FindingPlane", false);
		GameObject ar = Scene.Make("AR", false);
		Host.Wire(ar.AddComponent<ARSnapshotController>(), "_findinPlaneUI", findingPlane);
		ar.SetActive(true);

		// The plane arrives before any frame runs, yet the tank spawns only once, already at that
		// plane, as the count of 1 checks.
		UnityARAnchorManager.AddPlane(new Vector3(1, 0, 2));
		Scene.Frames(3);

		Assert.Equal(new Vector3(1, 0, 2), stage.Tank.transform.position);
		Assert.Equal(SnapshotController.GetInitialTankScale(), stage.Tank.transform.localScale.x);
		Assert.False(findingPlane.activeSelf);
		Assert.Equal(1, spawns);
	}
}
