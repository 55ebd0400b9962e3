using UnityEngine;

namespace GameScreen
{
	/// <summary>
	/// A full screen that ScreenManager shows.
	/// </summary>
	public class UIScreen : MonoBehaviour
	{
	}

	/// <summary>
	/// A popup that ScreenManager opens over the current screen.
	/// </summary>
	public class Window : MonoBehaviour
	{
	}
}
