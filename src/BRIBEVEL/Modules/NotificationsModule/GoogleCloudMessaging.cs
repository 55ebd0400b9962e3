using UnityEngine;

namespace BRIBEVEL.Modules.NotificationsModule
{
	public class GoogleCloudMessaging
	{
		private static AndroidJavaObject _plugin;
		
		/// <summary>
		/// Registration in Google's GCM service. This is required if you want to receive remote notifications on Android.
		/// </summary>
		/// <param name="gcmSenderId">Your 12 digit Google Cloud Messaging sender ID.</param>
		public static void Register(string gcmSenderId)
		{
			// Off Android the static constructor never creates _plugin, so this return keeps the
			// call off a null object.
			if(Application.platform != RuntimePlatform.Android)
			{
				return;
			}

			_plugin.Call("register", gcmSenderId);
		}
		
		/// <summary>
		/// Runs once before first use. The manager must be initialized before the plugin is
		/// created.
		/// </summary>
		static GoogleCloudMessaging()
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				return;
			}

			GoogleCloudMessagingManager.Initialize();

			_plugin = new AndroidJavaObject("com.bribevel.googlecloudmessaging.GoogleCloudMessagingPlugin");
		}
	}
}
