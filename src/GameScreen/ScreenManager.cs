using System.Collections.Generic;
using UnityEngine;

namespace GameScreen
{
	/// <summary>
	/// Shows one screen at a time, and windows on top of it.
	/// </summary>
	public class ScreenManager : MonoBehaviour
	{
		private UIScreen _currentScreen;
		private readonly List<Window> _windows = new List<Window>();

		/// <summary>
		/// Hides the current screen and the windows opened over it.
		/// </summary>
		public void ShowScreen(UIScreen screen)
		{
			foreach (Window window in _windows)
			{
				window.gameObject.SetActive(false);
			}
			_windows.Clear();

			if (_currentScreen)
			{
				_currentScreen.gameObject.SetActive(false);
			}

			_currentScreen = screen;
			screen.gameObject.SetActive(true);
		}

		public void AppendWindow(Window window)
		{
			_windows.Add(window);
			window.gameObject.SetActive(true);
		}
	}
}
