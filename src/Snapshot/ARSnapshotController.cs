/*
 * Waits for AR plane detection and spawns the tank on the first plane found. Awake finds the
 * snapshot and share controllers, subscribes to their events and to plane add and remove events,
 * and shows the plane-finding UI until that first plane arrives. Destroy removes all these
 * subscriptions. It runs when the snapshot controller raises OnDestroying, or from OnDestroy if
 * that controller still exists.
 */
using System.Collections.Generic;
using BattleTanks.Controllers;
using UnityEngine;
using UnityEngine.XR.iOS;

namespace Snapshot
{
	public class ARSnapshotController : MonoBehaviour
	{
		[SerializeField] private GameObject _findinPlaneUI;
		
		private VSSHAREController _vsshareController;
		private SnapshotController  _snapshotController;
		private List<ARPlaneAnchorGameObject> _planes;
		private bool                          _addingFirstPlane = true;
		
		void Awake ()
		{
			_planes = new List<ARPlaneAnchorGameObject>();
			_snapshotController = FindObjectOfType<SnapshotController>();
			_vsshareController = FindObjectOfType<VSSHAREController>();
			
			_snapshotController.OnDestroying += Destroy;
			
			_vsshareController.BeforeScreenshot += BeforeScreenshot;
			_vsshareController.ScreenshotTaken += OnScreenshotTaken;
			
			UnityARAnchorManager.PlaneAddedEvent += OnPlaneAdded;
			UnityARAnchorManager.PlaneRemovedEvent += OnPlaneRemoved;
			
			_findinPlaneUI.SetActive(true);
		}

		void OnDestroy ()
		{
			if (_snapshotController)
			{
				Destroy();
			}
		}

		void Destroy()
		{
			_snapshotController.OnDestroying -= Destroy;
			
			_vsshareController.BeforeScreenshot -= BeforeScreenshot;
			_vsshareController.ScreenshotTaken -= OnScreenshotTaken;
			
			UnityARAnchorManager.PlaneAddedEvent -= OnPlaneAdded;
			UnityARAnchorManager.PlaneRemovedEvent -= OnPlaneRemoved;
		}
		
		void BeforeScreenshot ()
		{
		}

		void OnScreenshotTaken ()
		{
		}
		
		void OnPlaneAdded (ARPlaneAnchorGameObject plane)
		{
			_planes.Add(plane);

			// The flag ensures only the first plane spawns a tank; later planes are just tracked
			// in _planes.
			if (_addingFirstPlane)
			{
				// The tank appears at the plane anchor's position with the initial scale from
				// SnapshotController.
				_snapshotController.SpawnTank(plane.gameObject.transform.position,
											   SnapshotController.GetInitialTankScale());

				_addingFirstPlane = false;
				
				_findinPlaneUI.SetActive(false);
			}
		}

		void OnPlaneRemoved (ARPlaneAnchorGameObject plane)
		{
			_planes.Remove(plane);
		}
	}
}
