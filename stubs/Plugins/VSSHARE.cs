// Stand-in for the share plug-in (AppAdvisory.SharingSystem.VSSHARE). There is no renderer or
// share sheet here: a screenshot is the list of the scene's active objects at that moment.
using System.Collections;
using System.Linq;
using UnityEngine;

namespace AppAdvisory.SharingSystem
{
	public static class VSSHARE
	{
		/// <summary>What the last screenshot showed: the names of the active objects.</summary>
		public static string LastScreenshot { get; private set; }

		public static bool ScreenshotIconShown { get; private set; }

		public static void DOHideScreenshotIcon()
		{
			ScreenshotIconShown = false;
		}

		public static IEnumerator DOTakeScreenShotTask()
		{
			LastScreenshot = string.Join(", ", Host.SceneObjects().Where(go => go.activeInHierarchy).Select(go => go.name));
			Debug.Log("VSSHARE: screenshot of " + LastScreenshot);
			yield break;
		}

		/// <summary>Shows the button that shares the last screenshot.</summary>
		public static void DOOpenScreenshotButton()
		{
			ScreenshotIconShown = true;
			Debug.Log("VSSHARE: share button open");
		}
	}
}
