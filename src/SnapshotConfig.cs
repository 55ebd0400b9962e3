using BRIBEVEL.Modules;
using UnityEngine;

/*{
	"Screenshot" : {
		"Enabled": true,
    "IOSArEnabled": true,
  }
}*/

public class SnapshotConfig
{
	private class Config
	{
		public bool Enabled;
		public bool IOSArEnabled;

		public static readonly Config Default = new Config();
	}
	
	private static Config GetConfig ()
	{
		return RemoteConfig.Get ("Screenshot", Config.Default);
	}
	
	public static bool ScreenshotEnabled ()
	{
		return GetConfig().Enabled;
	}
	
	public static bool IOSAREnabled ()
	{
		bool enabled = false;
		
#if UNITY_IPHONE
		if (GetConfig().IOSArEnabled)
		{
			enabled = UnityEngine.XR.iOS.UnityARSessionNativeInterface.ARSupported();
		}
#endif
		
		return enabled;
	}

	public static bool PlayedEnoughBattles
	{
		get
		{
			return App.UserProfile.Stats.Battles > 6;
		}
	}
}
