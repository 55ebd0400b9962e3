/*
 * Shared fixtures for the tests. Scene drives the engine host frame by frame, builds objects,
 * captures console output and feeds touches. AppScene and Stage assemble the app and snapshot
 * scenes that the tests act on. AppScene starts from Host.Reset and creates objects inactive
 * wherever fields must be wired with Host.Wire before their components activate. Stage builds on
 * AppScene: it puts a tank visual in Resources, makes a controller prefab and equips the tank
 * unless told not to. It then records the spawned tank through the controller's TankSpawned event.
 */
using System;
using System.IO;
using AssetSystem;
using BRIBEVEL.Modules;
using GameScreen;
using ModulesWarMachines;
using NORMETO;
using NORMETO.MENU.Garage;
using NORMETO.UI;
using Snapshot;
using UnityEngine;

// The engine's scene is one per process, as in Unity: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	/// <summary>
	/// Every frame advances by a fixed sixtieth of a second, and Finger gives each touch the same
	/// value as its deltaTime.
	/// </summary>
	public const float Dt = 1f / 60f;

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.RunFrame(Dt);
	}

	public static GameObject Make(string name, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		// Output is redirected only while the action runs. The finally restores the previous
		// writer even if the action throws, so later output goes to the console again.
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>The module's settings asset; put into Resources when the module has none yet.</summary>
	public static T Settings<T>(Func<T> data) where T : ModuleData
	{
		// The delegate is called twice: first to see whether the module already has an asset, then
		// after one is added. The returned instance is therefore whatever the module itself now
		// reads.
		if (data() == null)
			Host.AddResource(typeof(T).Name, ScriptableObject.CreateInstance<T>());
		return data();
	}

	/// <summary>Runs frames with the touches given for each, then one with none.</summary>
	public static void Touches(int frames, Func<int, Touch[]> touchesAt)
	{
		for (int i = 0; i < frames; i++)
		{
			// Touches for frame i are set before that frame runs, so input reads them during it.
			Input.touches = touchesAt(i);
			Host.RunFrame(Dt);
		}
		// A final frame with no touches lets handlers see every finger lift.
		Input.touches = new Touch[0];
		Host.RunFrame(Dt);
	}

	public static Touch Finger(int id, int frame, Vector2 position, Vector2 delta)
	{
		// Frame 0 begins a touch and every later frame moves it, so the caller's frame index
		// decides the phase.
		return new Touch { fingerId = id, position = position, deltaPosition = delta, deltaTime = Dt, phase = frame == 0 ? TouchPhase.Began : TouchPhase.Moved };
	}
}

/// <summary>The app with its screen manager, camera permission, garage and snapshot screens and popup.</summary>
class AppScene
{
	public readonly ScreenManager ScreenManager;
	public readonly CameraAuth CameraAuth;
	public readonly UIScreen Garage;
	public readonly UIScreen SnapshotScreen;
	public readonly Window Popup;

	public AppScene()
	{
		Host.Reset();
		// App starts inactive so that its camera permission, screen manager and menu screens are
		// wired before it activates.
		GameObject appObject = Scene.Make("App", false);
		App app = appObject.AddComponent<App>();
		ScreenManager = Scene.Make("ScreenManager").AddComponent<ScreenManager>();
		CameraAuth = Scene.Make("CameraAuth").AddComponent<CameraAuth>();
		Garage = Scene.Make("Garage", false).AddComponent<UIScreen>();
		SnapshotScreen = Scene.Make("SnapshotScreen", false).AddComponent<UIScreen>();
		Popup = Scene.Make("Popup", false).AddComponent<Window>();
		Host.Wire(app, "_cameraAuth", CameraAuth);
		Host.Wire(app, "_screenManager", ScreenManager);
		Host.Wire(app, "_menuScreens", new[] { Garage });
		appObject.SetActive(true);
	}
}

/// <summary>The snapshot stage as its scene holds it, with a tank prefab in Resources.</summary>
class Stage : AppScene
{
	public readonly GameObject Ui;
	public readonly GameObject GarageButton;
	public readonly GameObject ScreenshotButton;
	public readonly GameObject HelpMessage;
	public readonly GameObject Joystick;
	public readonly GameObject Root;
	public readonly GameObject TankControllerPrefab;
	public readonly TankPatternData.Item Pattern = new TankPatternData.Item { Texture = new Texture2D() };
	public readonly VSSHAREController Share;
	public readonly SnapshotController Controller;
	public readonly PoseController Pose;
	public readonly InputController Input;
	public SnapshotTankController Tank;

	public Stage(bool equipTank = true)
	{
		Ui = Scene.Make("UI");
		GarageButton = Scene.Make("GarageButton");
		ScreenshotButton = Scene.Make("ScreenshotButton", false);
		HelpMessage = Scene.Make("HelpMessage", false);
		Joystick = Scene.Make("Joystick", false);
		// The root stays inactive until the end of the constructor, so all controllers are wired
		// and TankSpawned has a handler before the stage starts.
		Root = Scene.Make("SnapshotStage", false);
		Scene.Make("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 10, 0);
		var visual = new GameObject("TankVisual");
		// The visual is stored under the same path that the equipped tank's asset id names.
		Host.AddResource("Tanks/Tank01", visual);
		Host.Wire(visual.AddComponent<TankVisualCustoms>(), "_renderer", visual.AddComponent<Renderer>());
		visual.AddComponent<TankBody>();
		TankControllerPrefab = new GameObject("TankController");
		Host.MakePrefab(TankControllerPrefab);
		TankControllerPrefab.AddComponent<SnapshotTankController>();
		TankControllerPrefab.AddComponent<Collider>().size = new Vector3(1, 1, 2);
		// When equipTank is false, no tank is assigned here.
		if (equipTank)
			App.UserProfile.EquippedTank = new TankData.Item { PrefabVisual = new AssetId<GameObject>("Tanks/Tank01"), EquippedPattern = Pattern };

		VirtualJoystick joystick = Joystick.AddComponent<VirtualJoystick>();
		Share = Root.AddComponent<VSSHAREController>();
		Controller = Root.AddComponent<SnapshotController>();
		Pose = Root.AddComponent<PoseController>();
		Input = Root.AddComponent<InputController>();
		// Input starts disabled, and the tests expect it enabled only in joystick mode.
		Input.enabled = false;
		Host.Wire(Share, "_uiToHide", Ui);
		Host.Wire(Share, "_garageButton", GarageButton);
		Host.Wire(Share, "_screenshotButton", ScreenshotButton);
		Host.Wire(Share, "_screenshotHelpMessage", HelpMessage);
		Host.Wire(Controller, "_joystick", Joystick);
		Host.Wire(Controller, "_tankControllerAsset", TankControllerPrefab);
		Host.Wire(Controller, "_poseController", Pose);
		Host.Wire(Controller, "_inputController", Input);
		Host.Wire(Controller, "_vsshareController", Share);
		Host.Wire(Pose, "_snapshotController", Controller);
		Host.Wire(Input, "_joystick", joystick);
		// Tank holds the most recently spawned controller, so a later spawn replaces it.
		Controller.TankSpawned += tank => Tank = tank;
		Root.SetActive(true);
	}
}
