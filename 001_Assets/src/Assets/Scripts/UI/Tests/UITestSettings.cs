/*
 * Checks that each control on the Settings screen changes the matching Options value. Init enables
 * offline mode and deletes all PlayerPrefs so the test starts from default options. The test opens
 * Settings from the main menu. For each option it asserts the default, presses the control, waits
 * until the control shows the new state and only then asserts Options, then presses again to
 * restore it.
 */
using System.Collections;
using UnityEngine;
using EVTELIX;
using NUnit.Framework;

public class UITestSettings : UITest
{

    private Mocks.MockSettings settings;
    private Mocks.MockClient client;
    private Mocks.MockFacebookClient facebookClient;
    private Mocks.MockBundleDownloader bundleDownloader;

    [SetUp]
    public void Init()
    {
        var offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        offlineModeManager.EnableOfflineMode();
        // Without clearing PlayerPrefs, values saved by an earlier run could change the defaults
        // asserted below.
        PlayerPrefs.DeleteAll();
    }

    [Test]
    public IEnumerable GameSettingsAreSavedWhenChanged()
    {
        yield return StartCoroutine(LoadScene("Start"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MainMenu")));
        Press("Button-3-Options");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Settings")));

        //=== GYROSCOPE
        Assert.False(Options.IsGyroscopeEnabled);
        // Gyroscope, haptics and stereoscopic are expected to be off by default. Waiting on the
        // checkbox state before reading Options keeps the assertion from running ahead of the UI
        // update.
        Press("Checkbox-Gyroscope");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("Checkbox-Gyroscope")));
        Assert.True(Options.IsGyroscopeEnabled);
        Press("Checkbox-Gyroscope");
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("Checkbox-Gyroscope")));
        Assert.False(Options.IsGyroscopeEnabled);
        
        //=== HAPTICS
        Assert.False(Options.IsHapticsEnabled);
        Press("Checkbox-Haptics");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("Checkbox-Haptics")));
        Assert.True(Options.IsHapticsEnabled);
        Press("Checkbox-Haptics");
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("Checkbox-Haptics")));
        Assert.False(Options.IsHapticsEnabled);

        //=== STEREOSCOPIC
        Assert.False(Options.IsStereoscopic);
        Press("Checkbox-Stereoscopic");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("Checkbox-Stereoscopic")));
        Assert.True(Options.IsStereoscopic);
        Press("Checkbox-Stereoscopic");
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("Checkbox-Stereoscopic")));
        Assert.False(Options.IsStereoscopic);

        //=== MUSIC
        Assert.True(Options.IsMusicEnabled);
        // Music and sound start checked, so the first press is expected to uncheck them and the
        // second to check them again.
        Press("Checkbox-Music");
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("Checkbox-Music")));
        Assert.False(Options.IsMusicEnabled);
        Press("Checkbox-Music");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("Checkbox-Music")));
        Assert.True(Options.IsMusicEnabled);

        //=== SOUND
        Assert.True(Options.IsSoundEnabled);
        Press("Checkbox-Sound");
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("Checkbox-Sound")));
        Assert.False(Options.IsSoundEnabled);
        Press("Checkbox-Sound");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("Checkbox-Sound")));
        Assert.True(Options.IsSoundEnabled);

        //=== METRIC or IMPERIAL
        Assert.False(Options.IsMetric);
        // Metric and Imperial act as a pair: checking one is expected to uncheck the other.
        // Imperial is the default, since IsMetric starts false.
        Press("RadioButton-Metric");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("RadioButton-Metric")));
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("RadioButton-Imperial")));
        Assert.True(Options.IsMetric);
        Press("RadioButton-Imperial");
        yield return StartCoroutine(WaitFor(new CheckBoxChecked("RadioButton-Imperial")));
        yield return StartCoroutine(WaitFor(new CheckBoxUnChecked("RadioButton-Metric")));
        Assert.False(Options.IsMetric);
    }

}
