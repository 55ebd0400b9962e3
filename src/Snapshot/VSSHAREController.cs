/*
 * Runs a two-step screenshot flow with VSSHARE. PrepareScreenshot hides the share icon and the UI
 * root, then raises BeforeScreenshot. After the frame it shows the capture button and a help
 * message that hides itself after 2.5 seconds. TakeScreenshot hides both, waits for the frame to
 * end, awaits the capture, reopens the share button, restores the UI root and raises
 * ScreenshotTaken.
 */
using System.Collections;
using UnityEngine;

using AppAdvisory.SharingSystem;

namespace Snapshot
{
	public class VSSHAREController : MonoBehaviour
	{
		[SerializeField] GameObject _uiToHide;
		[SerializeField] GameObject _garageButton;
		[SerializeField] GameObject _screenshotButton;
		[SerializeField] GameObject _screenshotHelpMessage;

		public System.Action BeforeScreenshot;
		public System.Action ScreenshotTaken;

		public void PrepareScreenshot () 
		{
			StartCoroutine (PrepareScreenshotRoutine ());
		}

		IEnumerator PrepareScreenshotRoutine()
		{
			VSSHARE.DOHideScreenshotIcon ();

			if(_uiToHide)
				_uiToHide.gameObject.SetActive(false);

			if (BeforeScreenshot != null)
				BeforeScreenshot ();

			yield return new WaitForEndOfFrame ();

			_screenshotButton.SetActive(true);
			_screenshotHelpMessage.SetActive(true);

			// Invoked by name, so renaming HideHelpMessage stops this call from finding it.
			Invoke("HideHelpMessage", 2.5f);
		}

		public void TakeScreenshot () 
		{
			StartCoroutine (TakeScreenshotRoutine ());
		}

		IEnumerator TakeScreenshotRoutine()
		{
			_screenshotButton.SetActive(false);
			_screenshotHelpMessage.SetActive(false);
			
			// Waiting until the frame ends lets a frame render without the button and message
			// before the capture.
			yield return new WaitForEndOfFrame ();
			
			var screenshotTask = VSSHARE.DOTakeScreenShotTask ();
			
			yield return screenshotTask;
			
			VSSHARE.DOOpenScreenshotButton ();

			
			if(_uiToHide)
				_uiToHide.gameObject.SetActive(true);

			if (ScreenshotTaken != null)
				ScreenshotTaken ();
		}

		void HideHelpMessage()
		{
			_screenshotHelpMessage.SetActive(false);
		}

		public void ShowHiddenUI(bool initializing)
		{
			if (initializing) 
				_garageButton.transform.parent = _uiToHide.transform;

			if(_uiToHide)
				_uiToHide.SetActive(true);
		}

		public void HideUI()
		{
			if(_uiToHide)
				_uiToHide.SetActive(false);
		}
	}
}
