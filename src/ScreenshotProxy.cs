/*
 * Bridges camera-permission events to screen navigation. It subscribes to App.CameraAuth in Awake.
 * A rejection appends the camera-permission popup window, and the UI calls OpenSettings and
 * GotoSnapshot.
 */
using BattleTanks.Controllers;
using GameScreen;
using ModulesWarMachines;
using UnityEngine;

public class ScreenshotProxy : MonoBehaviour
{
    [SerializeField] private Window          _requestCameraAuthPopUp;
    [SerializeField] private ScreenManager   _screenManager;    
    [SerializeField] private UIScreen        _screenshotNoARScreen;

    void Awake()
    {
        App.CameraAuth.Authorized += CameraAuthOnAuthorized;
        App.CameraAuth.Rejected += CameraAuthOnRejected;
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped when the App singleton or its CameraAuth is no longer valid.
        if (!Framework.Singleton<App>.IsValid)
        {
            return;
        }

        if (!App.CameraAuth)
        {
            return;
        }
        
        App.CameraAuth.Authorized -= CameraAuthOnAuthorized;
        App.CameraAuth.Rejected -= CameraAuthOnRejected;
    }

    void CameraAuthOnRejected()
    {
        _screenManager.AppendWindow(_requestCameraAuthPopUp);
    }

    void CameraAuthOnAuthorized()
    {
    }

    public void OpenSettings()
    {
        AppSettings.OpenSettingsBinding.OpenSettings();
    }
    
    public void GotoSnapshot()
    {
        _screenManager.ShowScreen(_screenshotNoARScreen);
    }
}
