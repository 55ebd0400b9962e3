using Framework;
using GameScreen;
using ModulesWarMachines;
using UnityEngine;

/// <summary>
/// The app: the player's profile, the camera permission, and the menu screens.
/// </summary>
public class App : Singleton<App>
{
	public enum MenusScreen
	{
		Garage
	}

	[SerializeField] private CameraAuth _cameraAuth;
	[SerializeField] private ScreenManager _screenManager;
	/// <summary>
	/// One screen for each MenusScreen, in its order.
	/// </summary>
	[SerializeField] private UIScreen[] _menuScreens;

	private UserProfile _userProfile = new UserProfile();

	public static CameraAuth CameraAuth
	{
		get { return Instance._cameraAuth; }
	}

	public static UserProfile UserProfile
	{
		get { return Instance._userProfile; }
	}

	public static void GotoMenus(MenusScreen screen, bool animated)
	{
		Instance._screenManager.ShowScreen(Instance._menuScreens[(int)screen]);
	}
}
