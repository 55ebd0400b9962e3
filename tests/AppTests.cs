/*
 * Tests the screenshot proxy and the snapshot config against a freshly built app scene. In the
 * proxy test, the proxy's private fields are wired through Host.Wire while its object is inactive,
 * and then it is switched on so that it listens for camera-permission results. A rejected result
 * should open the popup, and the popup's two actions should open the settings or switch to the
 * snapshot screen. Once the proxy is destroyed, a rejection should no longer reach it. The second
 * test destroys the App first, so the proxy's later teardown must log no exception. The config
 * test feeds remote config through debug text assets.
 */
using BRIBEVEL.Modules.RemoteConfigModule;
using UnityEngine;
using Xunit;

public class ScreenshotProxyTests
{
	[Fact]
	public void RejectedCameraOpensThePopupAndTheButtonsGoWhereTheySay()
	{
		var scene = new AppScene();
		// Created inactive so the three fields below are wired before the component's activation
		// runs.
		GameObject proxyObject = Scene.Make("Proxy", false);
		ScreenshotProxy proxy = proxyObject.AddComponent<ScreenshotProxy>();
		Host.Wire(proxy, "_requestCameraAuthPopUp", scene.Popup);
		Host.Wire(proxy, "_screenManager", scene.ScreenManager);
		Host.Wire(proxy, "_screenshotNoARScreen", scene.SnapshotScreen);
		proxyObject.SetActive(true);
		App.GotoMenus(App.MenusScreen.Garage, false);

		// An authorized result leaves the popup closed. Only the rejected one opens it, over the
		// garage screen chosen just above.
		scene.CameraAuth.OnCameraPermission("authorized");
		Assert.False(scene.Popup.gameObject.activeSelf);
		scene.CameraAuth.OnCameraPermission("rejected");
		Assert.True(scene.Popup.gameObject.activeSelf && scene.Garage.gameObject.activeSelf);

		// The counter is read through the type, so it may hold calls from earlier tests. The check
		// is therefore relative to its current value.
		int opened = AppSettings.OpenSettingsBinding.TimesOpened;
		proxy.OpenSettings();
		Assert.Equal(opened + 1, AppSettings.OpenSettingsBinding.TimesOpened);

		proxy.GotoSnapshot();
		Assert.True(scene.SnapshotScreen.gameObject.activeSelf);
		Assert.False(scene.Garage.gameObject.activeSelf || scene.Popup.gameObject.activeSelf);

		Object.Destroy(proxyObject);
		// Object.Destroy takes effect at the end of a frame, so one frame runs before the next
		// rejection is raised.
		Scene.Frames(1);
		scene.CameraAuth.OnCameraPermission("rejected");
		Assert.False(scene.Popup.gameObject.activeSelf);
	}

	[Fact]
	public void DestroyedAfterTheAppSkipsUnsubscribing()
	{
		var scene = new AppScene();
		GameObject proxyObject = Scene.Make("Proxy");
		proxyObject.AddComponent<ScreenshotProxy>();

		Object.Destroy(Object.FindObjectOfType<App>().gameObject);
		Scene.Frames(1);
		Object.Destroy(proxyObject);
		string log = Scene.Capture(() => Scene.Frames(1));

		Assert.DoesNotContain("Exception", log);
	}
}

public class SnapshotConfigTests
{
	[Fact]
	public void ReadsTheScreenshotSectionAndTheBattlesPlayed()
	{
		new AppScene();
		RemoteConfigData config = Scene.Settings(() => RemoteConfigData.Data);

		config.DebugConfigs = new[] { new TextAsset("{ \"Shop\": {} }"), new TextAsset("{ \"Screenshot\": { \"Enabled\": true, \"IOSArEnabled\": true, } }") };
		Assert.True(SnapshotConfig.ScreenshotEnabled());
		Assert.False(SnapshotConfig.IOSAREnabled());
		// With no Screenshot section in any asset, ScreenshotEnabled must report false.
		config.DebugConfigs = new[] { new TextAsset("{ \"Shop\": {} }") };
		Assert.False(SnapshotConfig.ScreenshotEnabled());

		// Six battles fall short and seven pass, which puts the threshold at seven.
		App.UserProfile.Stats.Battles = 6;
		Assert.False(SnapshotConfig.PlayedEnoughBattles);
		App.UserProfile.Stats.Battles = 7;
		Assert.True(SnapshotConfig.PlayedEnoughBattles);
	}
}
