using NORMETO.UI;
using UnityEngine;

namespace Snapshot
{
	/// <summary>
	/// Fills the UserInput from the on-screen joystick each frame.
	/// </summary>
	public class InputController : MonoBehaviour
	{
		[SerializeField] private VirtualJoystick _joystick;

		public UserInput UserInput { get; private set; } = new UserInput();

		void Update()
		{
			UserInput.Direction = _joystick.Direction;
		}

		void OnDisable()
		{
			UserInput.Direction = Vector2.zero;
		}
	}
}
