using NORMETO;
using UnityEngine;

namespace Snapshot
{
	/// <summary>
	/// The spawned tank that posing and the joystick move. While enabled it drives by the
	/// UserInput of the InputController.
	/// </summary>
	public class SnapshotTankController : MonoBehaviour
	{
		[SerializeField] private float _speed = 2f;

		public TankBody TankBody;

		private InputController _inputController;

		public Collider Collider
		{
			get { return GetComponent<Collider>(); }
		}

		void Awake()
		{
			_inputController = FindObjectOfType<InputController>();
		}

		public void SetLocalScale(float scale)
		{
			transform.localScale = new Vector3(scale, scale, scale);
		}

		/// <summary>
		/// Turns the tank by degrees about the up axis.
		/// </summary>
		public void RotateBy(float degrees)
		{
			transform.rotation = Quaternion.Euler(0, degrees, 0) * transform.rotation;
		}

		void Update()
		{
			if (!_inputController)
			{
				return;
			}

			Vector2 direction = _inputController.UserInput.Direction;
			if (direction.sqrMagnitude > 0)
			{
				transform.rotation = Quaternion.Euler(0, Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg, 0);
				transform.position += new Vector3(direction.x, 0, direction.y) * _speed * Time.deltaTime;
			}
		}
	}
}
