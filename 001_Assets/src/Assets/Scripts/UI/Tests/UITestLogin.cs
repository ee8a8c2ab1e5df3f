/*
 * Drives the Start scene's registration, login, profile editing and bundle update flows through
 * the UI, and checks which calls reached the mocks. Init runs before each test. It resolves the
 * real Settings, clears the injector cache and registers a MockSettings built from it, plus a mock
 * client, a mock Facebook client, a mock bundle downloader and offline managers, so scenes loaded
 * afterwards resolve these instances. Each test is a coroutine that loads a scene, waits for a
 * named screen or scene, presses named buttons or fills named inputs, and then asserts on flags
 * the mocks expose. Arrange steps such as a saved profile or a failure flag are set before
 * LoadScene so Start sees them as it loads.
 */
using EVTELIX;
using NUnit.Framework;
using UnityEngine;
using System.Collections;

public class UITestLogin : UITest
{

    /// <summary>
    /// These are kept in fields so the tests can read flags on the same instances that Init
    /// registers with the injector.
    /// </summary>
    private Mocks.MockSettings settings;
    private Mocks.MockClient client;
    private Mocks.MockFacebookClient facebookClient;
    private Mocks.MockBundleDownloader bundleDownloader;

    [SetUp]
    public void Init()
    {
        // The real Settings is resolved before ClearCache so MockSettings can be built from it.
        // The mock then replaces it under the Settings key.
        var realSettings = DependencyInjector.Resolve<Settings>();
        DependencyInjector.ClearCache();
        settings = new Mocks.MockSettings(realSettings);
        DependencyInjector.components[typeof (Settings)] = settings;

        client = new Mocks.MockClient();
        DependencyInjector.components[typeof(EVTELIX.Network.Client)] = client;

        facebookClient = new Mocks.MockFacebookClient();
        DependencyInjector.components[typeof (FacebookClient)] = facebookClient;

        bundleDownloader = new Mocks.MockBundleDownloader();
        DependencyInjector.components[typeof (BundleDownloader)] = bundleDownloader;

        // The remaining services are registered as offline or freshly built instances rather than
        // mocks. No test asserts on them.
        DependencyInjector.components[typeof(GameEventManager)] = new OfflineGameEventManager();
        DependencyInjector.components[typeof(BundleDownloadManager)] = new BundleDownloadManager();
        DependencyInjector.components[typeof(CarFactory)] = new OfflineCarFactory();
        DependencyInjector.components[typeof(InAppPurchaseManager)] = new OfflineInAppPurchaseManager();
        DependencyInjector.components[typeof(CrewManager)] = new OfflineCrewManager();
        DependencyInjector.components[typeof (SocialAchievementsHelper)] = new OfflineSocialAchievementsHelper();
    }

    [Test]
    public IEnumerable FirstTimeRegisterNewPlayer()
    {
        // No Profile is set here, so Start is expected to show Screen-Start. New Player must
        // register, persist settings and fetch updates before Map counts as loaded.
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Start")));
        Press("Button-NewPlayer");

        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
        Assert.True(settings.persistCalled);
        Assert.True(client.registerUserAndLoginCalled);
        Assert.True(client.getUpdatesCalled);
    }

    [Test]
    public IEnumerable TryAgainAfterNetworkErrorOccured()
    {
        // The mock's registration is flagged to fail before the scene loads, so the first New
        // Player press is expected to raise Popup-NetworkError. The flag is cleared before Try
        // Again so the retry can succeed and reach Map.
        client.registerUserAndLoginFailure = true;
        yield return StartCoroutine(LoadScene("Start"));
        Press("Button-NewPlayer");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-NetworkError")));
        client.registerUserAndLoginFailure = false;
        Press("Button-TryAgain");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));

        Assert.True(settings.persistCalled);
        Assert.True(client.registerUserAndLoginCalled);
        Assert.True(client.getUpdatesCalled);
    }

    [Test]
    public IEnumerable WithSavedProfileAndNoErrorsGameIsLoaded()
    {
        // With a saved empty profile, Start is expected to go straight to Screen-MainMenu. This
        // path uses the profile login rather than registration, as the loginCalled assertion
        // shows.
        settings.Profile = DependencyInjector.Resolve<OfflineModeManager>().CreateEmptyProfile();
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Assert.True(settings.persistCalled);
        Assert.True(client.loginCalled);
        Assert.True(client.getUpdatesCalled);
    }

    [Test]
    public IEnumerable LoginAfterAuthenticationError()
    {
        settings.Profile = DependencyInjector.Resolve<OfflineModeManager>().CreateEmptyProfile();
        // A saved profile combined with an authentication error on login is expected to show a
        // message popup, then return to Screen-Start once it is dismissed. The flag is never
        // cleared, yet the username and password login that follows is expected to reach
        // Screen-MainMenu.
        client.loginAuthenticationError = true;

        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractMessage")));
        Press("Button-Dismiss");

        // Back to Start screen
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Start")));
        Press("Button-ExistingAccount");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Login")));
        SetInputValue("Input-Username", "loggan");
        SetInputValue("Input-Password", "sikret");
        Press("Button-Login");

        // Login again, this time being successful
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Assert.True(client.loginUsernameCalled);
    }

    [Test]
    public IEnumerable ExistingAccountLoginWithPassword()
    {
        // Same username and password flow as the test above, but starting with no saved profile.
        // Only loginUsernameCalled is checked.
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Start")));
        Press("Button-ExistingAccount");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Login")));
        SetInputValue("Input-Username", "loggan");
        SetInputValue("Input-Password", "sikret");
        Press("Button-Login");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Assert.True(client.loginUsernameCalled);
    }

    [Test]
    public IEnumerable ExistingAccountLoginWithFacebook()
    {
        // Facebook login must pass through both the Facebook mock and the game client's Facebook
        // login before Screen-MainMenu is expected.
        yield return StartCoroutine(LoadScene("Start"));
        Press("Button-ExistingAccount");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Login")));
        Press("Button-FacebookLogin");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Assert.True(facebookClient.loginCalled);
        Assert.True(client.facebookLoginCalled);
    }

    [Test]
    public IEnumerable FirstTimeRegisterNewPlayerUpdateProfile()
    {
        // Registers, waits for Map, then reloads Start. The new profile now exists, so Start is
        // expected to open Screen-MainMenu instead of Screen-Start.
        yield return StartCoroutine(LoadScene("Start"));
        Press("Button-NewPlayer");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapMain")));
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Press("Button-2-Profile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));
        // Renaming the profile is expected to return to Screen-Profile with no popup.
        Press("Button-RenameProfile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfileNameEditing")));
        SetInputValue("Input-Username", "loggan");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        Press("Button-ChangePassword");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));
        SetInputValue("Input-NewPassword", "loggan");
        SetInputValue("Input-ConfirmPassword", "loggan");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        // Unlike the name and password changes, an email change is expected to show a message
        // popup that must be dismissed before Screen-Profile returns.
        Press("Button-ChangeEmail");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfileEmailEditing")));
        SetInputValue("Input-NewEmail", "loggan@test.com");
        SetInputValue("Input-ConfirmEmail", "loggan@test.com");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractMessage")));
        Press("Button-Dismiss");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

    }

    [Test]
    public IEnumerable UpdateProfilePassword()
    {
        // Same setup as the test above: register, reach Map, reload Start to get Screen-MainMenu,
        // then open Profile.
        yield return StartCoroutine(LoadScene("Start"));
        Press("Button-NewPlayer");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapMain")));
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Press("Button-2-Profile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        Press("Button-ChangePassword");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));
        SetInputValue("Input-NewPassword", "loggan");
        // A new password and confirmation that differ are expected to be rejected with a popup and
        // a return to the editing screen.
        SetInputValue("Input-ConfirmPassword", "loggan1");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractMessage")));
        Assert.That(LabelText("Label-Text"), Is.EqualTo("Password confirmation is different."));
        Press("Button-Dismiss");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));

        // Setting loggan here gives the profile a password. The next change therefore needs
        // Input-OldPassword to match it.
        SetInputValue("Input-NewPassword", "loggan");
        SetInputValue("Input-ConfirmPassword", "loggan");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        Press("Button-ChangePassword");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));
        // An old password of loggan1 differs from the loggan set above, so this change is expected
        // to fail with Incorrect password.
        SetInputValue("Input-OldPassword", "loggan1");
        SetInputValue("Input-NewPassword", "qwe123");
        SetInputValue("Input-ConfirmPassword", "qwe123");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractMessage")));
        Assert.That(LabelText("Label-Text"), Is.EqualTo("Incorrect password."));
        Press("Button-Dismiss");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));

        SetInputValue("Input-OldPassword", "loggan");
        SetInputValue("Input-NewPassword", "qwe123");
        SetInputValue("Input-ConfirmPassword", "qwe123");
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

    }

    [Test]
    public IEnumerable IfAvailableBundleUpdatesDownloadedAfterLogin()
    {
        // A saved profile with Id 1, a config at version 1 and a registered bundle are set up
        // before Start loads. With these, a download prompt is expected instead of the main menu.
        settings.Profile = DependencyInjector.Resolve<OfflineModeManager>().CreateEmptyProfile();
        settings.Profile.Id = 1L;
        var thriftConfig = new EVTELIX.Network.Thrift.Model.Config();
        thriftConfig.Version = 1;
        settings.Config.Update(thriftConfig);
        settings.Bundles.AddBundle(new EVTELIX.Bundles.Bundle("bundleName", 0, 999999));

        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-DownloadUpdates")));
        
        // The config version 1 set above is expected to appear as 1.0 in place of %s in the
        // localized updateConfirm text.
        Assert.True(HasText(Localization.instance.Get("updateConfirm").Replace("%s", "1.0")));
        settings.Bundles.RemoveBundle("bundleName");
        Press("Button-Download");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Assert.True(settings.persistCalled);
        Assert.True(client.loginCalled);
        Assert.True(client.getUpdatesCalled);
        // Download must reach the bundle downloader mock before Screen-MainMenu is expected.
        Assert.True(bundleDownloader.downloadUpdatesCalled);
        settings.Bundles.RemoveBundle("bundleName");
    }
}
