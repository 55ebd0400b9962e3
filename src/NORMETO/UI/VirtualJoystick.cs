using UnityEngine;

namespace NORMETO.UI
{
	/// <summary>
	/// The on-screen stick. A finger that touches down within the radius is tracked until it lifts;
	/// Direction is its offset from the centre, at most 1 long.
	/// </summary>
	public class VirtualJoystick : MonoBehaviour
	{
		[SerializeField] private Vector2 _center = new Vector2(200, 200);
		[SerializeField] private float _radius = 150;

		private int _trackedFinger = -1;

		public Vector2 Direction { get; private set; }

		void Update()
		{
			foreach (Touch touch in Input.touches)
			{
				if (_trackedFinger < 0 && touch.phase == TouchPhase.Began && (touch.position - _center).magnitude <= _radius)
				{
					_trackedFinger = touch.fingerId;
				}

				if (touch.fingerId != _trackedFinger)
				{
					continue;
				}

				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					StopTracking();
				}
				else
				{
					Vector2 offset = (touch.position - _center) / _radius;
					Direction = offset.magnitude > 1 ? offset.normalized : offset;
				}
			}
		}

		public void StopTracking()
		{
			_trackedFinger = -1;
			Direction = Vector2.zero;
		}
	}
}
