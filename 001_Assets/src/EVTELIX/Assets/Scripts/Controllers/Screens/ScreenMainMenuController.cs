/*
 * Logs an analytics event when the main menu is shown and asks for confirmation before quitting on
 * the hardware back button.
 */
using UnityEngine;
using EVTELIX;

public class ScreenMainMenuController : MonoBehaviour
{
	[Inject]
	private UIAssetManager _uiAssetManager;

    [Inject]
    private Settings _settings;

	[Inject]
	private FlurryAnalytics flurryAnalytics;
	
	private void OnScreenActivated()
	{
        // Injection happens here, before the analytics field is used on the next line.
        DependencyInjector.Inject(this);

		flurryAnalytics.LogEvent(FlurryEvents.Shown_MainMenu);
	}

    private void OnScreenHardwareBackPressed()
    {
        // Confirm quits through OnOk; cancel has no callback, so the menu simply stays.
        UIScreenStaticManager.Confirm(Localization.instance.Get("labelQuitConfirm"), Localization.instance.Get("labelYes"), Localization.instance.Get("labelNo"), OnOk, null);
    }

    private void OnOk()
    {
        Application.Quit();
    }
}
