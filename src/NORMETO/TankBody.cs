using Snapshot;
using UnityEngine;

namespace NORMETO
{
	/// <summary>
	/// A tank's visual. Once linked to its controller, it follows the controller's position,
	/// rotation and scale.
	/// </summary>
	public class TankBody : MonoBehaviour
	{
		[SerializeField] private GameObject _smoke;

		private SnapshotTankController _controller;

		public void Init(SnapshotTankController controller)
		{
			_controller = controller;
			Follow();
		}

		public void SetSmokeState(bool state)
		{
			if (_smoke)
			{
				_smoke.SetActive(state);
			}
		}

		void Update()
		{
			if (_controller)
			{
				Follow();
			}
		}

		void Follow()
		{
			transform.position = _controller.transform.position;
			transform.rotation = _controller.transform.rotation;
			transform.localScale = _controller.transform.localScale;
		}
	}
}
