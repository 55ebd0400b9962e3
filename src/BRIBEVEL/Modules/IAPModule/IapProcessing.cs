/*
 * Switches a purchase overlay between a processing state (animation and label) and a message state
 * showing uppercased text, and CloseMessage hides the whole overlay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIBEVEL.Modules.IAPModule
{
	public class IapProcessing : MonoBehaviour 
	{
		[SerializeField]
		private Text _purchaseMessage;
		[SerializeField]
		private Text _processingLabel;
		[SerializeField]
		private GameObject _processAnimation;

		public void ShowProcessing()
		{
			gameObject.SetActive(true);
			_processAnimation.SetActive(true);
			_processingLabel.gameObject.SetActive(true);
			_purchaseMessage.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Does not activate the root object, so the message only shows if ShowProcessing already
		/// did; a null message throws on ToUpper.
		/// </summary>
		public void ShowIapMessage(string message)
		{			
			_processAnimation.SetActive(false);
			_processingLabel.gameObject.SetActive(false);
			_purchaseMessage.gameObject.SetActive(true);
			_purchaseMessage.text = message.ToUpper();
		}

		public void CloseMessage()
		{
			gameObject.SetActive(false);
		}
	}
}
