/*
 * Drives the gearbox tuning screen. On activation it blanks the chart and sliders, runs an Updater
 * against the client and, whether that succeeds or fails, hides the loading screen and calls
 * StartInit. StartInit clears the shared TuningAndPresetsData singleton and reloads it for the
 * current car, then ReInit rebuilds the sliders, the chart and the advanced-mode flip. Each slider
 * change writes into that singleton, redraws the chart and switches the back button between Back
 * and Confirm depending on whether the tuning differs. Confirm sends the tuning to the server
 * through ErrorHandler and reinitialises afterwards, while save, load and stats open other screens
 * with this one hidden.
 */
using System;
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenTuningActiveController : UIScreenAbstractController
{
    [Inject]
    private EVTELIX.Settings _settings;
    [Inject]
    private ErrorHandler _errorHandler;
    [Inject]
    private EVTELIX.Network.Client _client;
    [Inject]
    private UIAssetManager _uiAssetManager;

    [SerializeField]
    private ScreenTuningChart chartController;
    [SerializeField]
    private ScreenTuningSlidersList slidersList;
    [SerializeField]
    private Transform[] advancedModeFlippers;
    [SerializeField]
    private UIButtonAnimatedDisabler resetButtonDisabler;

    /// <summary>
    /// When true, Back only deactivates this screen instead of changing to the garage main screen;
    /// nothing in this class assigns it, so the caller sets it.
    /// </summary>
    public bool JustDeactivate { get; set; }

    private BackOrConfirmPanelController _backOrConfirmPanel;
    /// <summary>
    /// The panel is found lazily among the child objects, and its back, confirm and cancel
    /// callbacks are wired to this controller only on that first access.
    /// </summary>
    private BackOrConfirmPanelController BackOrConfirmPanel
    {
        get
        {
            if (_backOrConfirmPanel == null)
            {
                _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
                _backOrConfirmPanel.onBack = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelBackPressed;
                _backOrConfirmPanel.onConfirm = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelConfirmPressed;
                _backOrConfirmPanel.onCancel = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelCancelPressed;
            }
            return _backOrConfirmPanel;
        }
    }

    /// <summary>
    /// Set true by StartInit when Init returns true, toggled by the advanced button, and forced
    /// false in ReInit whenever the advanced unlock is missing; ReInit reads it to flip
    /// advancedModeFlippers.
    /// </summary>
    public bool AdvancedMode { get; private set; }

    public bool Inited { get; private set; }

    /// <summary>
    /// Guards TestRace so that a repeated press does not start another scene load.
    /// </summary>
    private bool TestLocked { get; set; }

    /// <summary>
    /// Blocks repeated confirm presses; it is cleared when SendTuningToServer starts or when the
    /// rev limiter warning is cancelled.
    /// </summary>
    public bool ConfirmingInProgress { get; private set; }


    private void Awake()
    {
        // Fills the [Inject] fields, which every handler below depends on.
        DependencyInjector.Inject(this);
    }

    void OnScreenActivated()
    {
        // Hides the chart lines and blanks the sliders so that stale values are not shown while
        // the update runs.
        chartController.Blank(true);
        slidersList.Blank();

        // Both outcomes continue into StartInit, so the screen initialises from local data even
        // when the update fails.
        new Updater ().Update (_client,
            () => {
                // success
                UIScreenStaticManager.HideLoadingScreen();
                StartInit();
            },
            (exception) => {
                // error - not wrapped by ErrorHandler
                UIScreenStaticManager.HideLoadingScreen();
                StartInit();
            }    
        );
    }

    /// <summary>
    /// Discards unsaved edits by reloading from the profile, the same way the reset button does.
    /// </summary>
    public void Reset()
    {
        StartInit();
    }

    void StartInit()
    {
        // Starts in the plain Back state; OnSliderChanged at the end of ReInit switches it to
        // Confirm if the tuning differs.
        uiScreen.backButton = BackOrConfirmPanel.ShowBack();
        // Clearing before Init drops any edits held by the singleton, so each restart reloads from
        // the current car.
        TuningAndPresetsData.Clear();

        // A false result leaves AdvancedMode at its previous value instead of turning it off.
        if (TuningAndPresetsData.Instance.Init(_settings.Profile.PlayerCars.CurrentCar))
        {
            AdvancedMode = true;
        }

        ReInit();
    }

    void ReInit()
    {
        // Without the GEARBOX_TUNING_ADVANCED unlock, any earlier true value of AdvancedMode is
        // overridden here.
        var advancedModeLocked = !_settings.Profile.Locks.IsUnlocked(UnlockableContent.GEARBOX_TUNING_ADVANCED);
        if (advancedModeLocked)
        {
            AdvancedMode = false;
        }

        var revLimiterUnlocked = _settings.Profile.Locks.IsUnlocked(UnlockableContent.OVERREV_LIMITER);

        // Each slider reports its changes through OnSliderChanged, and the list learns whether the
        // over-rev limiter is unlocked.
        slidersList.Init(this, revLimiterUnlocked, OnSliderChanged);
        chartController.Refresh(TuningAndPresetsData.Instance.GetChartData(null, false));

        // The flip is carried by the signs of the scale: advanced mode gives a negative x and a
        // positive y, and normal mode gives the reverse. Taking Abs first makes repeated calls
        // idempotent, so a scale of (1, -1) becomes (-1, 1) in advanced mode however many times
        // ReInit runs.
        foreach(var particularTransform in advancedModeFlippers)
        {
            var vector = particularTransform.localScale;

            vector.x = Mathf.Abs(vector.x) * (AdvancedMode ? -1f : 1f);
            vector.y = Mathf.Abs(vector.y) * (AdvancedMode ? 1f : -1f);

            particularTransform.localScale = vector;
        }

        // A null slider skips the value write and only syncs the back button and the reset button
        // with the changed state.
        OnSliderChanged(null);
    }

    /// <summary>
    /// Stores the slider value as the active tuning, redraws the chart, and enables Confirm and
    /// reset only while the tuning differs from the loaded one.
    /// </summary>
    void OnSliderChanged(ScreenTuningSlider slider)
    {
        if (slider != null)
        {
            // Update active tuning
            TuningAndPresetsData.Instance.SetActiveTuningValue(slider.type, slider.Value);
            chartController.Refresh(TuningAndPresetsData.Instance.GetChartData(null, false));
        }

        uiScreen.backButton = TuningAndPresetsData.Instance.IsTuningChanged() ? BackOrConfirmPanel.ShowConfirm(null) : BackOrConfirmPanel.ShowBack();
        resetButtonDisabler.SetEnabled(TuningAndPresetsData.Instance.IsTuningChanged());
    }


    // Back or Confirm panel
    void OnConfirmPanelBackPressed()
    {
        // Chooses between closing only this overlay and leaving for the garage main screen.
        if (JustDeactivate)
        {
            uiScreen.Deactivate(null);
        }
        else
        {
            UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-GarageMain"));
        }
    }

    void OnConfirmPanelConfirmPressed()
    {
        if (ConfirmingInProgress)
        {
            return;
        }

        ConfirmingInProgress = true;

        // When nothing has changed, Confirm behaves like Cancel and reloads.
        if (TuningAndPresetsData.Instance.IsSomethingChanged())
        {
            // A changed rev limiter needs an extra localized warning. Accepting it sends the
            // tuning, and cancelling only clears the in-progress flag, so the edits remain.
            if (TuningAndPresetsData.Instance.IsRevLimiterChanged())
            {
                UIScreenStaticManager.Confirm(Localization.instance.Get("overRevLimitTuningWarning"),
                    Localization.instance.Get("overRevLimitConfirm"),
                    Localization.instance.Get("overRevLimitCancel"),
                    SendTuningToServer,
                    () =>
                    {
                        ConfirmingInProgress = false;
                    }
                );
            }
            else
            {
                SendTuningToServer();
            }

        }
        else
        {
            OnConfirmPanelCancelPressed();
        }
    }

    void OnConfirmPanelCancelPressed()
    {
        StartInit();
    }

    // Test race
    void TestRace(Distance distance)
    {
        if (TestLocked)
        {
            return;
        }

        TestLocked = true;

        // Set test car
        RaceTuning.testCarDetails = TuningAndPresetsData.Instance.GetCurrentTuningCarDetails();
        RaceTuning.testDistance = distance;
        // The over-rev value is set only when the rev limiter changed, and it is then also written
        // into the car details as a short.
        RaceTuning.testOverRev = TuningAndPresetsData.Instance.IsRevLimiterChanged() ? (int?)TuningAndPresetsData.Instance.CurrentRevLimiter : null;
        if (RaceTuning.testOverRev != null)
        {
            RaceTuning.testCarDetails.RevLimiter = (short)RaceTuning.testOverRev;
        }

        // Find opponent
        var raceData = _settings.Profile.GetTuningTestRaces();
        // When GetBest finds a recorded race with an opponent, a clone of that opponent's game is
        // stored and the two-car scene loads; otherwise the opponent is cleared and the solo scene
        // loads.
        var race = raceData.GetBest(distance);
        if (race != null && race.opponentGame != null)
        {
            RaceTuning.testOpponentGame = race.opponentGame.Clone();

            // Load race scene
            UIScreenStaticManager.LoadScene("RaceTuning");
        }
        else
        {
            RaceTuning.testOpponentGame = null;

            // No opponent - load single test race
            UIScreenStaticManager.LoadScene("RaceTuningAlone");
        }
    }
    
    /// <summary>
    /// Sends the current tuning, plus the presets and the over-rev value only when each has
    /// changed. Success and failure both reload through StartInit, and a failure is passed to
    /// ErrorHandler's onFailure first.
    /// </summary>
    void SendTuningToServer()
    {
        // Cleared before the request is made, so the flag is not held while the call is pending.
        ConfirmingInProgress = false;

        _errorHandler.Execute((onFailure) =>
            _client.GearboxTune(_settings.Profile.PlayerCars.CurrentCar,
                    TuningAndPresetsData.Instance.IsPresetsChanged() ? TuningAndPresetsData.Instance.CurrentPresets : null,
                    TuningAndPresetsData.Instance.CurrentTuning,
                    TuningAndPresetsData.Instance.IsRevLimiterChanged() ? (int?)TuningAndPresetsData.Instance.CurrentRevLimiter : null,
                () =>
                {
                    StartInit();
                },
                (exception) =>
                {
                    // error
                    onFailure(exception);
                    StartInit();
                }
            )
        );
    }
    
    /// <summary>
    /// Sends only the presets, with null tuning and over-rev. On success or failure it refreshes
    /// the presets from the current car and then runs the callback; when the presets are unchanged
    /// it runs the callback directly.
    /// </summary>
    void SendPresetsToServer(Action callback)
    {
        if (TuningAndPresetsData.Instance.IsPresetsChanged())
        {
            _errorHandler.Execute((onFailure) =>
                _client.GearboxTune(_settings.Profile.PlayerCars.CurrentCar,
                        TuningAndPresetsData.Instance.CurrentPresets,
                        null,
                        null,
                    () =>
                    {
                        TuningAndPresetsData.Instance.UpdatePresets(_settings.Profile.PlayerCars.CurrentCar);
                        if (callback != null)
                        {
                            callback();
                        }
                    },
                    (exception) =>
                    {
                        // error
                        onFailure(exception);
                        TuningAndPresetsData.Instance.UpdatePresets(_settings.Profile.PlayerCars.CurrentCar);
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                )
            );
        }
        else if (callback != null)
        {
            callback();
        }
    }
    
	// Button handlers
    void OnAdvancedPressed()
    {
        // Ignored while advanced mode is locked. Otherwise it toggles the mode and calls ReInit
        // without StartInit, so edits are kept.
        var advancedModeLocked = !_settings.Profile.Locks.IsUnlocked(UnlockableContent.GEARBOX_TUNING_ADVANCED);
        if (advancedModeLocked)
        {
            return;
        }

        AdvancedMode = !AdvancedMode;
        ReInit();
    }

    void OnResetPressed()
    {
        StartInit();
    }

    void OnStatsPressed()
    {
        // This screen is hidden first and shown again once the stats screen has been instantiated.
        uiScreen.AnimateHide(() =>
        {
            // Instantiate and animate acceleration
            UIScreenStaticManager.InstantiateScreen("Screen-Tuning-Stats", null,
                (screen) =>
                {
                    uiScreen.AnimateShow(null);
                }
            );
        });
    }

    /// <summary>
    /// After the save-preset screen is instantiated, a loading screen is shown with
    /// ShowLoadingCallback, which uploads the presets and brings this screen back.
    /// </summary>
    void OnSavePressed()
    {
        var advancedModeLocked = !_settings.Profile.Locks.IsUnlocked(UnlockableContent.GEARBOX_TUNING_ADVANCED);
        if (advancedModeLocked)
        {
            return;
        }

        uiScreen.AnimateHide(() =>
        {
            UIScreenStaticManager.InstantiateScreen("Screen-Tuning-SavePreset", null,
                (screen) =>
                {
                    UIScreenStaticManager.ShowLoadingScreen(ShowLoadingCallback);
                }
            );
        });
    }

    void ShowLoadingCallback()
    {
		// The sliders are refreshed after the upload so that they show the singleton's current
		// values.
		SendPresetsToServer(() => {

            UIScreenStaticManager.HideLoadingScreen();
            uiScreen.AnimateShow(null);
            slidersList.Refresh();
		});
    }

    /// <summary>
    /// After the load-preset screen is instantiated, this screen is shown again and the sliders
    /// reread the active values.
    /// </summary>
    void OnLoadPressed()
    {
        var advancedModeLocked = !_settings.Profile.Locks.IsUnlocked(UnlockableContent.GEARBOX_TUNING_ADVANCED);
        if (advancedModeLocked)
        {
            return;
        }

        uiScreen.AnimateHide(() =>
        {
            UIScreenStaticManager.InstantiateScreen("Screen-Tuning-LoadPreset", null,
                (screen) =>
                {
                    uiScreen.AnimateShow(null);
                    slidersList.Refresh();
                }
            );
        });
    }


    /// <summary>
    /// Each test button passes one fixed distance to TestRace.
    /// </summary>
    void OnTest1Pressed()
    {
        TestRace(Distance.DISTANCE_1);
    }

    void OnTest12Pressed()
    {
        TestRace(Distance.DISTANCE_1_2);
    }

    void OnTest14Pressed()
    {
        TestRace(Distance.DISTANCE_1_4);
    }

    void OnTest18Pressed()
    {
        TestRace(Distance.DISTANCE_1_8);
    }
}
