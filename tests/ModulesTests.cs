/*
 * Tests the ads provider test doubles, the loading of module settings and the push notifications.
 * Each notification test gets its own PushServer, and the constructor points the NotificationsData
 * settings at it. Native callbacks are simulated by sending messages by name to the listener
 * object, in the same way a plugin reaches a GameObject. Registering a player posts the device
 * token to the server, which the tests read back per user. Analytics are checked through the
 * console lines they write.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules.AdsModule;
using BRIBEVEL.Modules.CostumerSupportModule;
using BRIBEVEL.Modules.NotificationsModule;
using BRIBEVEL.Modules.RemoteConfigModule;
using PushServerReplacement;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void RegisterMakesAReadyProviderThatAdsInitializes()
	{
		// Running the assembly's before-scene-load hooks must log that TestProvider.Register ran.
		Assert.Contains("TestProvider.Register", Scene.Capture(() => Host.RunBeforeSceneLoad(typeof(TestProvider).Assembly)));

		var provider = new TestProvider();
		bool initialized = false;
		provider.Initialized += () => initialized = true;
		// Registering through Ads initializes the provider at once, so Initialized has fired by
		// the next line.
		Ads.RegisterProvider(provider);
		Assert.True(initialized);
	}

	[Fact]
	public void ShowingCompletesWithTheConfiguredResult()
	{
		var provider = new TestProvider { Ready = true, VideoCallbackSuccess = true };
		var raised = new List<string>();
		provider.ReceivedShow += () => raised.Add("show");
		provider.ReceivedShowVideo += () => raised.Add("video");
		provider.ReceivedShowInterstitial += () => raised.Add("interstitial");
		provider.ReceivedCache += () => raised.Add("cache");
		var results = new List<bool>();

		((IVideo)provider).Show("shop", results.Add);
		((IInterstitial)provider).Cache();
		((IInterstitial)provider).Show("menu", results.Add);

		// Each show raises the general show event first and then its kind-specific one. Caching an
		// interstitial raises cache.
		Assert.Equal(new[] { "show", "video", "cache", "show", "interstitial" }, raised);
		// The video reports the configured success, true, while the interstitial reports false.
		Assert.Equal(new[] { true, false }, results);
		Assert.True(((IVideo)provider).IsReady() && ((IInterstitial)provider).IsReady());
	}

	[Fact]
	public void CrosspromoCacheHandlerRunsEachTimeReadyIsSetTrue()
	{
		var provider = new TestProviderXp();
		int cached = 0;
		((ICrosspromo)provider).SetCacheEventHandler(() => cached++);

		// The handler runs on each set to true, so the sequence true, false, true counts two.
		provider.Ready = true;
		provider.Ready = false;
		provider.Ready = true;

		Assert.Equal(2, cached);
	}
}

public class ModuleSettingsTests
{
	[Fact]
	public void DataLoadsTheAssetOnceAndKeepsIt()
	{
		Host.Reset();
		CustomerSupportData support = Scene.Settings(() => CustomerSupportData.Data);
		RemoteConfigData config = Scene.Settings(() => RemoteConfigData.Data);
		// Assets added after the first read must not replace what Data already returned, which
		// shows Data keeps its first load.
		Host.AddResource(nameof(CustomerSupportData), ScriptableObject.CreateInstance<CustomerSupportData>());
		Host.AddResource(nameof(RemoteConfigData), ScriptableObject.CreateInstance<RemoteConfigData>());

		Assert.Same(support, CustomerSupportData.Data);
		Assert.Same(config, RemoteConfigData.Data);
	}
}

public class NotificationsTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance of this class for every test, so each test has its own server,
	/// and Dispose shuts it afterwards.
	/// </summary>
	readonly PushServer _server = new PushServer("push-user", "push-pass");
	readonly NotificationsData _settings;

	public NotificationsTests()
	{
		Host.Reset();
		_settings = Scene.Settings(() => NotificationsData.Data);
		_settings.GoogleCloudManagerAppId = "123456789012";
		_settings.PushAuthUser = "push-user";
		_settings.PushAuthPass = "push-pass";
		_settings.ProjectId = "tanks";
		_settings.PushServerUrl = _server.Url;
	}

	public void Dispose()
	{
		_server.Dispose();
	}

	/// <summary>
	/// Finds the listener by object name and calls its handler by method name, as a native plugin
	/// callback would.
	/// </summary>
	static void Native(string method, string value)
	{
		GameObject.Find("GoogleCloudMessagingListener").SendMessage(method, value);
	}

	[Fact]
	public void ListenerParsesNotificationsAndRaisesRegistrationEvents()
	{
		GoogleCloudMessagingManager.Initialize();
		GoogleCloudMessagingManager listener = GoogleCloudMessagingManager.Instance;
		// A second Initialize must keep the first instance, as the Assert.Same below checks.
		GoogleCloudMessagingManager.Initialize();
		IDictionary<string, object> received = null;
		var registrations = new List<string>();
		Action<IDictionary<string, object>> onReceived = data => received = data;
		Action<string> onSucceeded = token => registrations.Add("ok " + token);
		Action<string> onFailed = error => registrations.Add("failed " + error);
		GoogleCloudMessagingManager.NotificationReceivedEvent += onReceived;
		GoogleCloudMessagingManager.RegistrationSucceededEvent += onSucceeded;
		GoogleCloudMessagingManager.RegistrationFailedEvent += onFailed;
		// The events are reached through the type, so the finally removes the handlers even if a
		// callback throws. Otherwise they would keep running in later tests.
		try
		{
			// The payload is in bundle text form, and its pairs arrive as string values in a
			// dictionary.
			Native("NotificationReceived", "Bundle[{a=1, b=2}]");
			Native("RegistrationSucceeded", "token");
			Native("RegistrationFailed", "no network");
		}
		finally
		{
			GoogleCloudMessagingManager.NotificationReceivedEvent -= onReceived;
			GoogleCloudMessagingManager.RegistrationSucceededEvent -= onSucceeded;
			GoogleCloudMessagingManager.RegistrationFailedEvent -= onFailed;
		}

		Assert.Same(listener, GoogleCloudMessagingManager.Instance);
		Assert.Equal(new Dictionary<string, object> { { "a", "1" }, { "b", "2" } }, received);
		Assert.Equal(new[] { "ok token", "failed no network" }, registrations);
	}

	[Fact]
	public void RegisteringPostsTheDeviceTokenOnceAndRemovesItself()
	{
		PushNotifications push = Scene.Make("Push").AddComponent<PushNotifications>();
		push.RegisterForPushNotification("player-1");

		string log = Scene.Capture(() =>
		{
			Native("RegistrationSucceeded", "device-token");
			Scene.Frames(1);
		});

		// Within the captured frame the token is posted and analytics logged. The component then
		// destroys itself, so Unity's null check on push is false.
		Assert.Equal(new[] { "device-token" }, _server.DevicesOf("player-1"));
		Assert.Contains("Analytics event NotificationTokenSent", log);
		Assert.False(push);
		// After removal, a further success adds no device.
		Native("RegistrationSucceeded", "second-token");
		Assert.Single(_server.DevicesOf("player-1"));
	}

	[Fact]
	public void EmptyTokenOrProjectIdSendsNothing()
	{
		PushNotifications push = Scene.Make("Push").AddComponent<PushNotifications>();
		push.RegisterForPushNotification("player-1");

		// An empty token sends nothing without a message. An empty ProjectId is reported in the
		// log. In both cases nothing is posted and the component stays alive.
		Native("RegistrationSucceeded", "");
		_settings.ProjectId = "";
		string log = Scene.Capture(() => Native("RegistrationSucceeded", "device-token"));
		Scene.Frames(1);

		Assert.Empty(_server.DevicesOf("player-1"));
		Assert.Contains("ProjectId is empty", log);
		Assert.True(push);
	}

	[Fact]
	public void PushingToAUserPostsTheEscapedMessage()
	{
		Scene.Make("Push").AddComponent<PushNotifications>().RegisterForPushNotification("player-1");
		Native("RegistrationSucceeded", "device-token");

		PushNotifications.PushRemoteNotificationToUser("player-1", "gift", "p\"2", new Dictionary<string, string> { { "note", "a\nb" } });
		// A user with no registered device receives nothing, so only one notification is recorded.
		PushNotifications.PushRemoteNotificationToUser("player-9", "gift", "p2", null);

		// The sender goes into params as from_user, and the quote and newline are escaped in the
		// JSON.
		Assert.Equal(new[] { "player-1:{\"notification\": { \"message\": { \"name\": \"gift\", \"params\":{\"from_user\":\"p\\\"2\",\"note\":\"a\\nb\"}}}}" }, _server.Notifications);
	}

	[Fact]
	public void AnalyticsLogsEachNotificationEvent()
	{
		string log = Scene.Capture(() =>
		{
			NotificationAnalytics.PermissionAccepted(false);
			NotificationAnalytics.RemoteNotificationTokenSent();
			NotificationAnalytics.AppOpenedThroughLocalNotification("Come back", "daily");
			NotificationAnalytics.AppOpenedThroughRemoteNotification("Gift", null);
		});

		string[] lines = log.Trim().Split(Environment.NewLine);
		Assert.Equal("Analytics event NotificationPermissionNo", lines[0]);
		Assert.Equal("Analytics event NotificationTokenSent", lines[1]);
		// LastSessionTime is matched as ten digits. Id appears only when one is given, so the
		// remote event with a null id leaves it out.
		Assert.Matches("^Analytics event NotificationAccepted Id=daily, LastSessionTime=[0-9]{10}, IsRemote=False, Message=Come back$", lines[2]);
		Assert.Matches("^Analytics event NotificationAccepted LastSessionTime=[0-9]{10}, IsRemote=True, Message=Gift$", lines[3]);
	}
}
