/*
 * Start screen. On activation it shows the debug or release top elements, hides the loading screen
 * and skips ahead to the main menu when a profile already exists. Other paths register a new
 * player, who is sent to the Map scene, or log in with a serial key, which leads to the main menu.
 * Login and serial input open as separate screens whose back button returns here. InitFlurry reads
 * settings.Profile, so it runs only from these paths after a profile is known.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class StartScreenController : UIScreenAbstractController
{
    [Inject]
    private UIAssetManager uiAssetManager;
    [Inject]
    private EVTELIX.Settings settings;
    [Inject]
    private PlayerManager playerManager;
    [Inject]
    private FlurryAnalytics flurryAnalytics;
    [Inject]
    private SocialAchievementsHelper socialAchievementsHelper;

    [SerializeField]
    private UILabel serialKey;
    [SerializeField]
    private GameObject serverTopElements;
    [SerializeField]
    private GameObject noServerTopElements;

    private void OnScreenActivated()
    {
        // Injection runs on activation, before settings is read below.
        DependencyInjector.Inject(this);

        if (serverTopElements != null)
        {
            serverTopElements.SetActive(Debug.isDebugBuild);
        }

        if (noServerTopElements != null)
        {
            noServerTopElements.SetActive(!Debug.isDebugBuild);
        }

        UIScreenStaticManager.HideLoadingScreen();

        if (settings.Profile != null)
        {
            uiScreen.SwitchToFast();
            OpenMainMenu();
        }
    }

    private void OpenMainMenu()
    {
        InitFlurry();
        UIScreenStaticManager.ChangeScreen(gameObject, uiAssetManager.GetPrefab("Screen-MainMenu"));
    }

    private void OpenMap()
    {
        InitFlurry();
        UIScreenStaticManager.LoadScene("Map");
    }

    private void InitFlurry()
    {
        // The "0" format writes the id with no decimals.
        flurryAnalytics.SetUserId(settings.Profile.Id.ToString("0"));
        // The first-car event is logged only while career progress is 0.
        if (settings.Profile.CareerProgress == 0)
        {
            flurryAnalytics.LogEvent(FlurryEvents.NewUser_FirstCar, new string[] { "carAssetName:" + settings.Profile.PlayerCars.CurrentCar.AssetName, "carModelName:" + settings.Profile.PlayerCars.CurrentCar.ModelName }, false);
        }
    }

    private void RegisterSerial()
    {
        socialAchievementsHelper.SetActivationPossibility(false);
        // Length is checked before characters: 20 letters pass, while any digit fails the regex.
        if (serialKey.text.Length >= 20)
        {
            if (Regex.IsMatch(serialKey.text, "^[a-zA-Z-]*$", RegexOptions.Singleline))
            {
                UIScreenStaticManager.ShowLoadingScreen(null);
                playerManager.RegisterInvitedUserAndLogin(serialKey.text, OpenMainMenu, OnError);
            }
            else
            {
                UIScreenStaticManager.Alert(Localization.instance.Get("errorSerialWrongCharacters"));
            }
        }
        else
        {
            UIScreenStaticManager.Alert(Localization.instance.Get("errorSerialTooShort"));
        }
    }

    private void Register()
    {
        socialAchievementsHelper.SetActivationPossibility(false);
        UIScreenStaticManager.ShowLoadingScreen(null);
        // A new registration goes to the Map scene, not to the main menu.
        playerManager.RegisterPlayerAndLogin(OpenMap, OnError);
    }

    private void OnError()
    {
        UIScreenStaticManager.HideLoadingScreen();
    }

    private void GoToLogin()
    {
        var screen = UIScreenStaticManager.InstantiateScreen(uiAssetManager.GetPrefab("Screen-Login")).GetComponent<UIScreen>();
        // Points the new screen's back button at this screen's object name so that pressing back
        // returns here.
        screen.backButton.GetComponent<UIButtonAnimatedChangeScreen>().screenPrefab = gameObject.name;
        uiScreen.Deactivate(null);
    }

    private void GoToSerial()
    {
        var screen = UIScreenStaticManager.InstantiateScreen(uiAssetManager.GetPrefab("Screen-SerialKeyInput")).GetComponent<UIScreen>();
        screen.backButton.GetComponent<UIButtonAnimatedChangeScreen>().screenPrefab = gameObject.name;
        uiScreen.Deactivate(null);
    }

    private void OnScreenHardwareBackPressed()
    {
        // Only confirming does anything, by quitting; the cancel callback is null.
        UIScreenStaticManager.Confirm(Localization.instance.Get("labelQuitConfirm"), Localization.instance.Get("labelYes"), Localization.instance.Get("labelNo"), OnOk, null);
    }

    private void OnOk()
    {
        Application.Quit();
    }
}
