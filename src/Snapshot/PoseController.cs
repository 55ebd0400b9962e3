using BattleTanks.Controllers;
using Gesture;
using UnityEngine;

namespace Snapshot
{
	/// <summary>
	/// Pose mode: two fingers zoom or rotate the spawned tank, one finger held on it moves it.
	/// </summary>
	public class PoseController : MonoBehaviour
	{
		[SerializeField] private SnapshotController _snapshotController;
		[SerializeField] private float _angleThreshold = 45f;

		private readonly TouchDrag _touchDrag = new TouchDrag();
		private readonly GestureController _gestureController = new GestureController();
		private readonly RaycastTranslate _raycastTranslate = new RaycastTranslate();

		private SnapshotTankController _tank;

		void Awake()
		{
			_snapshotController.TankSpawned += OnTankSpawned;
		}

		void OnDestroy()
		{
			_snapshotController.TankSpawned -= OnTankSpawned;
		}

		void OnTankSpawned(SnapshotTankController tank)
		{
			_tank = tank;
		}

		void Update()
		{
			_touchDrag.Update();
			_gestureController.Update(_touchDrag, _tank, _angleThreshold);
			_raycastTranslate.Update(_touchDrag, _tank, Time.deltaTime);
		}
	}
}
