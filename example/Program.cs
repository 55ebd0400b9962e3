// The example host: it plays the engine's part for the game's scripts (the scene, the frame loop,
// touches, the native callbacks) and prints what each part does.
using System;
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using BRIBEVEL.Modules.AdsModule;
using BRIBEVEL.Modules.CostumerSupportModule;
using BRIBEVEL.Modules.IAPModule;
using BRIBEVEL.Modules.NotificationsModule;
using BRIBEVEL.Modules.RemoteConfigModule;
using GameScreen;
using ModulesWarMachines;
using NORMETO;
using NORMETO.MENU.Garage;
using NORMETO.UI;
using PushServerReplacement;
using Snapshot;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

// Every host frame advances by this step of 1/60 s, so 60 frames make one second and 160 frames
// about 2.67 s.
const float Dt = 1f / 60f;

// Runs count frames of Dt through Host.RunFrame; a count of zero or less runs none.
void Frames(int count)
{
	for (int i = 0; i < count; i++)
		Host.RunFrame(Dt);
}

GameObject Make(string name, Transform parent = null, bool active = true)
{
	var go = new GameObject(name);
	go.SetActive(active);
	if (parent != null)
		go.transform.parent = parent;
	return go;
}

// Prints the uniform scale from localScale.x, the yaw from the y Euler angle and the world
// position. A scale of 1.5 and a 30 degree turn give 'scale 1.50, rotation 30.0'.
string Pose(Transform t)
{
	return "scale " + t.localScale.x.ToString("F2") + ", rotation " + t.rotation.eulerAngles.y.ToString("F1") + ", position " + t.position;
}

// The engine runs these before it loads the first scene.
Host.RunBeforeSceneLoad(typeof(App).Assembly);

Console.WriteLine("== Interpolate");
// The identity selector uses each Vector3 as it stands; every line joins whatever sequence that
// Interpolate call returns for these three nodes.
var nodes = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0) };
Func<Vector3, Vector3> same = v => v;
Console.WriteLine("CatmullRom:     " + string.Join(" ", Interpolate.CatmullRom(nodes, same, false, 1)));
Console.WriteLine("CatmullRom (2): " + string.Join(" ", Interpolate.CatmullRom(nodes, 1, same, false)));
Console.WriteLine("CatmullTargets: " + string.Join(" ", Interpolate.CatmullTargets(nodes, 1, same, null)));
Console.WriteLine("PathPoints:     " + string.Join(" ", Interpolate.PathPoints(nodes, false, 1, same)));
Console.WriteLine("NewBezier:      " + string.Join(" ", Interpolate.NewBezier(nodes, 2, same, Interpolate.Ease.Linear)));

Console.WriteLine("== IapProcessing");
var panel = Make("IapPanel");
var iap = panel.AddComponent<IapProcessing>();
var message = Make("Message", panel.transform).AddComponent<Text>();
var label = Make("Label", panel.transform).AddComponent<Text>();
var animation = Make("Animation", panel.transform);
Host.Wire(iap, "_purchaseMessage", message);
Host.Wire(iap, "_processingLabel", label);
Host.Wire(iap, "_processAnimation", animation);
// Reads activeSelf rather than activeInHierarchy, so a child can print true while the panel itself
// is hidden.
string Panel() => $"panel {panel.activeSelf}, animation {animation.activeSelf}, label {label.gameObject.activeSelf}, message {message.gameObject.activeSelf} '{message.text}'";
iap.ShowProcessing();
Console.WriteLine("ShowProcessing:        " + Panel());
iap.ShowIapMessage("done");
Console.WriteLine("ShowIapMessage(done):  " + Panel());
iap.CloseMessage();
Console.WriteLine("CloseMessage:          " + Panel());

Console.WriteLine("== PopUpButtonStyleGuide");
// Only the OK and CANCEL colours are set. The cast to StyleType 2 asks for a further value, and
// only NotImplementedException is caught for it, so any other exception ends the program.
var guide = ScriptableObject.CreateInstance<PopUpButtonStyleGuide>();
Host.Wire(guide, "_okColor", new Color(0, 1, 0));
Host.Wire(guide, "_cancelColor", new Color(1, 0, 0));
Console.WriteLine("OK:     " + guide.GetColor(PopUpButtonData.StyleType.OK));
Console.WriteLine("CANCEL: " + guide.GetColor(PopUpButtonData.StyleType.CANCEL));
try
{
	guide.GetColor((PopUpButtonData.StyleType)2);
}
catch (NotImplementedException e)
{
	Console.WriteLine("other:  " + e.Message);
}

Console.WriteLine("== Ads");
var provider = new TestProvider { Ready = true, VideoCallbackSuccess = true };
provider.ReceivedShow += () => Console.WriteLine("ReceivedShow");
provider.ReceivedShowVideo += () => Console.WriteLine("ReceivedShowVideo");
provider.ReceivedShowInterstitial += () => Console.WriteLine("ReceivedShowInterstitial");
provider.ReceivedCache += () => Console.WriteLine("ReceivedCache");
Console.WriteLine("video ready: " + ((IVideo)provider).IsReady());
((IVideo)provider).Show("shop", ok => Console.WriteLine("video completed: " + ok));
((IInterstitial)provider).Cache();
((IInterstitial)provider).Show("menu", ok => Console.WriteLine("interstitial completed: " + ok));
var crosspromo = new TestProviderXp();
// cached counts how often the cache handler runs while Ready goes true, false, true, so the
// printed number shows which of those changes invoke it.
int cached = 0;
((ICrosspromo)crosspromo).SetCacheEventHandler(() => cached++);
crosspromo.Ready = true;
crosspromo.Ready = false;
crosspromo.Ready = true;
Console.WriteLine("crosspromo cache callbacks after true, false, true: " + cached);

Console.WriteLine("== Module settings");
var support = ScriptableObject.CreateInstance<CustomerSupportData>();
support.RepositoryName = "tanks-support";
// Each settings asset is registered with Host.AddResource under its type's name before its static
// Data is first read below.
Host.AddResource(nameof(CustomerSupportData), support);
var remoteConfig = ScriptableObject.CreateInstance<RemoteConfigData>();
// This debug config has a Screenshot section with Enabled true. The SnapshotConfig checks further
// down read it first, then replace it with one that lacks the section.
remoteConfig.DebugConfigs = new[] { new TextAsset("{ \"Screenshot\": { \"Enabled\": true } }") };
Host.AddResource(nameof(RemoteConfigData), remoteConfig);
Console.WriteLine("CustomerSupportData.RepositoryName: " + CustomerSupportData.Data.RepositoryName + ", iOSLogLevel " + CustomerSupportData.Data.iOSLogLevel);
Console.WriteLine("RemoteConfigData.DebugConfigs: " + RemoteConfigData.Data.DebugConfigs.Length);

Console.WriteLine("== Notifications");
// The server takes the same user and password as NotificationsData. The using block keeps it only
// until the last analytics call.
using (var server = new PushServer("push-user", "push-pass"))
{
	var notifications = ScriptableObject.CreateInstance<NotificationsData>();
	notifications.GoogleCloudManagerAppId = "123456789012";
	notifications.PushAuthUser = "push-user";
	notifications.PushAuthPass = "push-pass";
	notifications.ProjectId = "tanks";
	notifications.PushServerUrl = server.Url;
	Host.AddResource(nameof(NotificationsData), notifications);

	// GameObject.Find here returns only an active object with that name. If none exists after
	// Initialize, it gives null and the SendMessage call throws.
	GoogleCloudMessagingManager.Initialize();
	GoogleCloudMessagingManager.NotificationReceivedEvent += data =>
		Console.WriteLine("NotificationReceivedEvent: " + string.Join(", ", data.Select(p => p.Key + " -> " + p.Value)));
	GameObject.Find("GoogleCloudMessagingListener").SendMessage("NotificationReceived", "Bundle[{a=1, b=2}]");

	var push = Make("PushNotifications").AddComponent<PushNotifications>();
	push.RegisterForPushNotification("player-1");
	GameObject.Find("GoogleCloudMessagingListener").SendMessage("RegistrationSucceeded", "device-token-1");
	// One frame lets end-of-frame work run, such as a queued Destroy. !push uses the overloaded
	// bool conversion, which is false for a destroyed object, so it prints true if the component
	// was removed.
	Frames(1);
	Console.WriteLine("devices of player-1: " + string.Join(", ", server.DevicesOf("player-1")) + "; PushNotifications removed: " + !push);

	// The extra value carries quotes. The second push goes to player-9, for whom this program
	// registered no device, with null extras. The server's count shows which of the two it took.
	PushNotifications.PushRemoteNotificationToUser("player-1", "gift", "player-2", new Dictionary<string, string> { { "amount", "5 \"coins\"" } });
	PushNotifications.PushRemoteNotificationToUser("player-9", "gift", "player-2", null);
	Console.WriteLine("notifications taken: " + server.Notifications.Count);

	NotificationAnalytics.PermissionAccepted(true);
	NotificationAnalytics.AppOpenedThroughLocalNotification("Come back!", "daily");
	NotificationAnalytics.AppOpenedThroughRemoteNotification("A gift", "");
}

Console.WriteLine("== App screens");
// App is created inactive and activated only after its fields are wired. Components are woken only
// when their object becomes active in the hierarchy, so App sees the fields set; ScreenshotProxy
// follows the same order.
var appObject = Make("App", null, false);
var app = appObject.AddComponent<App>();
var screenManager = Make("ScreenManager").AddComponent<ScreenManager>();
var cameraAuth = Make("CameraAuth").AddComponent<CameraAuth>();
var garage = Make("GarageScreen", null, false).AddComponent<UIScreen>();
var snapshotScreen = Make("SnapshotScreen", null, false).AddComponent<UIScreen>();
var popup = Make("RequestCameraPopUp", null, false).AddComponent<Window>();
Host.Wire(app, "_cameraAuth", cameraAuth);
Host.Wire(app, "_screenManager", screenManager);
Host.Wire(app, "_menuScreens", new[] { garage });
appObject.SetActive(true);
var proxyObject = Make("ScreenshotProxy", null, false);
var proxy = proxyObject.AddComponent<ScreenshotProxy>();
Host.Wire(proxy, "_requestCameraAuthPopUp", popup);
Host.Wire(proxy, "_screenManager", screenManager);
Host.Wire(proxy, "_screenshotNoARScreen", snapshotScreen);
proxyObject.SetActive(true);
// Names the screens whose own objects are active, always in the order garage, snapshot screen,
// pop-up; an empty string means none is shown.
string Screens() => string.Join(", ", new Component[] { garage, snapshotScreen, popup }.Where(c => c.gameObject.activeSelf).Select(c => c.name));
App.GotoMenus(App.MenusScreen.Garage, false);
Console.WriteLine("GotoMenus(Garage):  " + Screens());
// The permission result is sent by method name to CameraAuth, as the native plug-in does, first
// rejected and then authorized.
GameObject.Find("CameraAuth").SendMessage("OnCameraPermission", "rejected");
Console.WriteLine("camera rejected:    " + Screens());
GameObject.Find("CameraAuth").SendMessage("OnCameraPermission", "authorized");
Console.WriteLine("camera authorized:  " + Screens());
proxy.OpenSettings();
Console.WriteLine("OpenSettings:       " + Screens());
proxy.GotoSnapshot();
Console.WriteLine("GotoSnapshot:       " + Screens());
App.GotoMenus(App.MenusScreen.Garage, false);
Console.WriteLine("GotoMenus(Garage):  " + Screens());

Console.WriteLine("== SnapshotConfig");
// The first check reads the debug config registered earlier; the second runs after it is replaced
// with one that has only a Shop section.
Console.WriteLine("ScreenshotEnabled with Enabled true: " + SnapshotConfig.ScreenshotEnabled());
RemoteConfigData.Data.DebugConfigs = new[] { new TextAsset("{ \"Shop\": { \"Enabled\": true } }") };
Console.WriteLine("ScreenshotEnabled without the section: " + SnapshotConfig.ScreenshotEnabled());
Console.WriteLine("IOSAREnabled: " + SnapshotConfig.IOSAREnabled());
App.UserProfile.Stats.Battles = 6;
Console.WriteLine("PlayedEnoughBattles at 6 battles: " + SnapshotConfig.PlayedEnoughBattles);
App.UserProfile.Stats.Battles = 7;
Console.WriteLine("PlayedEnoughBattles at 7 battles: " + SnapshotConfig.PlayedEnoughBattles);

Console.WriteLine("== Tank assets");
// The tank's visual prefab, as the build's Resources hold it.
var tankVisual = new GameObject("TankVisual");
// The resource path is the one tankId uses below, and the Body renderer and Smoke object are
// children of this prefab.
Host.AddResource("Tanks/Tank01", tankVisual);
var tankRenderer = Make("Body", tankVisual.transform).AddComponent<Renderer>();
Host.Wire(tankVisual.AddComponent<TankVisualCustoms>(), "_renderer", tankRenderer);
Host.Wire(tankVisual.AddComponent<TankBody>(), "_smoke", Make("Smoke", tankVisual.transform));
var tankController = new GameObject("TankController");
Host.MakePrefab(tankController);
tankController.AddComponent<SnapshotTankController>();
tankController.AddComponent<Collider>().size = new Vector3(1, 1, 2);
var pattern = new TankPatternData.Item { Texture = new Texture2D { name = "CamoPattern" } };
var decal = new TankDecalData.Item { Texture = new Texture2D { name = "SkullDecal" } };

var tankId = new AssetId<GameObject>("Tanks/Tank01");
// Tanks/Missing was never added as a resource, so its availability check and its load show how a
// missing asset is reported.
Console.WriteLine("available: " + AssetManager.AreAssetIdsAvailable(tankId) + ", Tanks/Missing available: " + AssetManager.AreAssetIdsAvailable(new AssetId("Tanks/Missing")));
using (var missing = AssetManager.LoadBundlesTask(new AssetId("Tanks/Missing")))
	Console.WriteLine("load of Tanks/Missing faulted: " + missing.IsFaulted + ", " + missing.Exception.Message);
// The bundles load first and the asset from them second. Both tasks are disposed at the end of the
// block, after the instances are destroyed.
using (var bundles = AssetManager.LoadBundlesTask(tankId))
using (var load = bundles.LoadAssetTask(tankId))
{
	// Instantiate copies the whole tree and returns the copy of the object passed in, here the
	// GameObject itself, named with a (Clone) suffix.
	var visual = (GameObject)UnityEngine.Object.Instantiate(load.Asset, Vector3.zero, Quaternion.identity);
	visual.GetComponent<TankVisualCustoms>().ApplyPattern(pattern);
	visual.GetComponent<TankVisualCustoms>().ApplyDecal(decal);
	var material = visual.GetComponentInChildren<Renderer>().material;
	// The material is read back under TankVisualCustoms' own PatternTexture and DecalTexture keys,
	// so the printed names show what the two Apply calls left there.
	Console.WriteLine("loaded " + load.Asset.name + ", instantiated " + visual.name + " with pattern " + material.GetTexture(TankVisualCustoms.PatternTexture).name + " and decal " + material.GetTexture(TankVisualCustoms.DecalTexture).name);
	var controller = ((GameObject)UnityEngine.Object.Instantiate(tankController, Vector3.zero, Quaternion.identity)).GetComponent<SnapshotTankController>();
	visual.GetComponent<TankBody>().Init(controller);
	controller.SetLocalScale(1.5f);
	controller.RotateBy(30);
	controller.transform.position = new Vector3(1, 0, 2);
	// A child's position here does not follow its parent's. Any match between the two printed
	// poses therefore comes from code that runs in this frame.
	Frames(1);
	Console.WriteLine("controller: " + Pose(controller.transform));
	Console.WriteLine("visual:     " + Pose(visual.transform));
	// Destroy only queues removal, so the following frame lets both objects go before the tasks
	// are disposed.
	UnityEngine.Object.Destroy(visual);
	UnityEngine.Object.Destroy(controller.gameObject);
	Frames(1);
}

Console.WriteLine("== Snapshot stage");
App.UserProfile.EquippedTank = new TankData.Item { PrefabVisual = tankId, EquippedPattern = pattern, EquippedDecal = decal };
Make("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 10, 0);
var ui = Make("UI");
var garageButton = Make("GarageButton");
var screenshotButton = Make("ScreenshotButton", null, false);
var helpMessage = Make("HelpMessage", null, false);
var joystickObject = Make("Joystick", null, false);
var joystick = joystickObject.AddComponent<VirtualJoystick>();
// The stage stays inactive until every field is wired and the TankSpawned handler is attached, so
// an event raised during startup still reaches the handler.
var stage = Make("SnapshotStage", null, false);
var share = stage.AddComponent<VSSHAREController>();
var snapshot = stage.AddComponent<SnapshotController>();
var poseController = stage.AddComponent<PoseController>();
var inputController = stage.AddComponent<InputController>();
// Disabling before the stage is active sends no OnDisable, since that is sent only to awoken
// components on active objects.
inputController.enabled = false;
Host.Wire(share, "_uiToHide", ui);
Host.Wire(share, "_garageButton", garageButton);
Host.Wire(share, "_screenshotButton", screenshotButton);
Host.Wire(share, "_screenshotHelpMessage", helpMessage);
Host.Wire(snapshot, "_joystick", joystickObject);
Host.Wire(snapshot, "_tankControllerAsset", tankController);
Host.Wire(snapshot, "_poseController", poseController);
Host.Wire(snapshot, "_inputController", inputController);
Host.Wire(snapshot, "_vsshareController", share);
Host.Wire(poseController, "_snapshotController", snapshot);
Host.Wire(inputController, "_joystick", joystick);
SnapshotTankController tank = null;
snapshot.TankSpawned += spawned => tank = spawned;
stage.SetActive(true);
Console.WriteLine("UI before the stage loads: " + ui.activeSelf);
// tank is set only by the TankSpawned handler. If the event has not fired within these three
// frames, tank is null and the next line throws.
Frames(3);
Console.WriteLine("spawned: " + Pose(tank.transform) + "; visual " + tank.TankBody.name + " smoke shown " + (GameObject.Find("Smoke") != null)
	+ "; UI " + ui.activeSelf + ", garage button under it " + (garageButton.transform.parent == ui.transform) + "; screen " + Screens());

// Sets Input.touches for frames 0 to frames-1 and runs each frame, then runs one more with no
// touches so the gesture ends. Touches(40, f) therefore runs 41 frames.
void Touches(int frames, Func<int, Touch[]> touchesAt)
{
	for (int i = 0; i < frames; i++)
	{
		Input.touches = touchesAt(i);
		Host.RunFrame(Dt);
	}
	Input.touches = new Touch[0];
	Host.RunFrame(Dt);
}

// Phase is Began on frame 0 and Moved after it. No touch is ever Ended, so a lifted finger shows
// only as missing from the final empty frame.
Touch Finger(int id, int frame, Vector2 position, Vector2 delta)
{
	return new Touch { fingerId = id, position = position, deltaPosition = delta, deltaTime = Dt, phase = frame == 0 ? TouchPhase.Began : TouchPhase.Moved };
}

var center = new Vector2(540, 960);
// Two fingers start 100 px either side of center and each moves 10 px outward per frame. By frame
// 39 each is 490 px out, so their gap has grown from 200 to 980 px.
Touches(40, i => new[] { Finger(0, i, center - new Vector2(100 + 10 * i, 0), new Vector2(-10, 0)), Finger(1, i, center + new Vector2(100 + 10 * i, 0), new Vector2(10, 0)) });
Console.WriteLine("after a pinch apart:   " + Pose(tank.transform));
Touches(40, i =>
{
	// Both fingers stay 150 px from center on opposite sides and turn 3 degrees per frame, 117
	// degrees by frame 39. Each delta is the tangent step 150 × 3° in radians, about 7.85 px,
	// negated for the second finger.
	float a = 3 * i * Mathf.Deg2Rad;
	var offset = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * 150;
	var delta = new Vector2((float)-Math.Sin(a), (float)Math.Cos(a)) * 150 * 3 * Mathf.Deg2Rad;
	return new[] { Finger(0, i, center + offset, delta), Finger(1, i, center - offset, delta * -1) };
});
Console.WriteLine("after a twist:         " + Pose(tank.transform));
// One finger holds still through frame 24, then moves 10 px right per frame, reaching 200 px right
// of center at frame 44.
Touches(45, i => new[] { Finger(0, i, center + new Vector2(i < 25 ? 0 : 10 * (i - 24), 0), new Vector2(i < 25 ? 0 : 10, 0)) });
Console.WriteLine("after a one-finger move: " + Pose(tank.transform));

snapshot.ToogleControllerMode();
Console.WriteLine("joystick mode: joystick " + joystickObject.activeSelf + ", input " + inputController.enabled + ", tank " + tank.enabled + ", pose " + poseController.enabled);
var stick = new Vector2(200, 200);
// Finger 5 touches at (200, 200) on frame 0. It then sits at (200, 350) while still reporting a
// 150 px upward delta on every later frame.
Touches(30, i => new[] { Finger(5, i, i == 0 ? stick : stick + new Vector2(0, 150), i == 0 ? Vector2.zero : new Vector2(0, 150)) });
Console.WriteLine("after a joystick drag up: " + Pose(tank.transform));
snapshot.ToogleControllerMode();
Console.WriteLine("pose mode: joystick " + joystickObject.activeSelf + ", input " + inputController.enabled + ", tank " + tank.enabled + ", pose " + poseController.enabled);

share.PrepareScreenshot();
Frames(1);
Console.WriteLine("PrepareScreenshot: UI " + ui.activeSelf + ", pose " + poseController.enabled + ", capture button " + screenshotButton.activeSelf + ", help " + helpMessage.activeSelf);
// These 160 frames plus the one before make 161 × Dt, about 2.68 s, printed as 2.7 s.
Frames(160);
Console.WriteLine("after 2.7 s: help " + helpMessage.activeSelf);
share.TakeScreenshot();
Frames(2);
Console.WriteLine("TakeScreenshot: got '" + AppAdvisory.SharingSystem.VSSHARE.LastScreenshot + "', share button " + AppAdvisory.SharingSystem.VSSHARE.ScreenshotIconShown
	+ "; UI " + ui.activeSelf + ", capture button " + screenshotButton.activeSelf + ", pose " + poseController.enabled);

Console.WriteLine("== AR");
var findingPlane = Make("FindingPlaneUI", null, false);
var arObject = Make("ARSnapshot", null, false);
Host.Wire(arObject.AddComponent<ARSnapshotController>(), "_findinPlaneUI", findingPlane);
arObject.SetActive(true);
Console.WriteLine("finding-plane UI: " + findingPlane.activeSelf);
// firstTank and later arTank keep the tank last reported by TankSpawned, so each comparison shows
// whether the stage's SnapshotController spawned another.
var firstTank = tank;
var plane = UnityARAnchorManager.AddPlane(new Vector3(0.5f, 0, 2));
Frames(1);
Console.WriteLine("first plane: a tank spawned " + (tank != firstTank) + ", " + Pose(tank.transform) + "; finding-plane UI " + findingPlane.activeSelf);
var arTank = tank;
UnityARAnchorManager.AddPlane(new Vector3(3, 0, 3));
UnityARAnchorManager.RemovePlane(plane);
Console.WriteLine("second plane: another tank spawned " + (tank != arTank));
// The stage is destroyed and a frame runs so the removal takes effect. tank changes afterwards
// only if that SnapshotController still raises TankSpawned.
UnityEngine.Object.Destroy(stage);
Frames(1);
UnityARAnchorManager.AddPlane(new Vector3(1, 0, 1));
Console.WriteLine("after the stage is gone, a plane spawns a tank: " + (tank != arTank));
