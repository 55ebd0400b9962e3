// Stand-in for the native binding that opens the app's page in the device's settings. There is
// no device here: the call is logged and counted.
using UnityEngine;

namespace AppSettings
{
	public static class OpenSettingsBinding
	{
		public static int TimesOpened { get; private set; }

		public static void OpenSettings()
		{
			TimesOpened++;
			Debug.Log("OpenSettingsBinding: the app's settings opened");
		}
	}
}
