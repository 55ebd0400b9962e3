// Stand-in for the AR plug-in's plane anchors (UnityEngine.XR.iOS). There is no AR session here:
// the host says where a plane is found or lost, and the anchor manager raises its events.
using System;

namespace UnityEngine.XR.iOS
{
	public class ARPlaneAnchorGameObject
	{
		public GameObject gameObject;
	}

	public static class UnityARAnchorManager
	{
		public static event Action<ARPlaneAnchorGameObject> PlaneAddedEvent;
		public static event Action<ARPlaneAnchorGameObject> PlaneRemovedEvent;

		/// <summary>Host-only: a plane found at this position.</summary>
		public static ARPlaneAnchorGameObject AddPlane(Vector3 position)
		{
			var plane = new ARPlaneAnchorGameObject { gameObject = new GameObject("ARPlane") };
			plane.gameObject.transform.position = position;
			PlaneAddedEvent?.Invoke(plane);
			return plane;
		}

		/// <summary>Host-only: the plane is lost.</summary>
		public static void RemovePlane(ARPlaneAnchorGameObject plane)
		{
			PlaneRemovedEvent?.Invoke(plane);
			Object.Destroy(plane.gameObject);
		}
	}
}
