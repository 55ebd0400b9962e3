using System;
using UnityEngine;

namespace ModulesWarMachines
{
	/// <summary>
	/// Raises the answer of the native camera permission request, which the native side sends to
	/// this object.
	/// </summary>
	public class CameraAuth : MonoBehaviour
	{
		public event Action Authorized;
		public event Action Rejected;

		public void OnCameraPermission(string answer)
		{
			Action handler = answer == "authorized" ? Authorized : answer == "rejected" ? Rejected : null;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
