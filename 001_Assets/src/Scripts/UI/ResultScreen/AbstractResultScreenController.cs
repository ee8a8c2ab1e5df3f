/*
 * Controls a race result screen. On activation it sets the share, stats and RC buttons, and
 * chooses which of the map, next race, proceed, retry and empty-background elements show from the
 * race outcome and the current event type. Exit buttons ignore presses while the screen animates
 * or is hidden, and most run their action through CheckAwardsMessage, which may first alert about
 * unclaimed awards. Leaving goes to a scene picked by the current level name or to the map. On the
 * map path, a won race also triggers career processing once the next screen appears.
 */
using EVTELIX;
using System;
using UnityEngine;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

public class AbstractResultScreenController : UIScreenAbstractController
{
    [Inject]
    private GameEventManager gameEventManager;

    [Inject]
    protected Settings settings;

    [Inject]
    private FacebookClient facebookClient;

    [Inject]
    private ErrorHandler errorHandler;

    [Inject]
    private CareerManager careerManager;

    [Inject]
    protected UIAssetManager uiAssetManager;

    [SerializeField]
    private UIButtonAnimatedDisabler FacebookButtonDisabler;

    [SerializeField]
    private UIButtonAnimatedDisabler StatsButtonDisabler;

    [SerializeField]
    private UIButtonAnimatedDisabler RCButtonDisabler;

    [SerializeField]
    private GameObject MapButtonGO;

    /// <summary>
    /// These are cached from the optional button objects in OnAwake; the later SetEnabled calls
    /// assume each assigned object carries a disabler.
    /// </summary>
    protected UIButtonAnimatedDisabler MapButtonDisabler;

    [SerializeField]
    protected GameObject NoButtonBackgroundGO;

    [SerializeField]
    private GameObject NextRaceButtonGO;

    private UIButtonAnimatedDisabler NextRaceButtonDisabler;

    [SerializeField]
    private GameObject RetryButtonGO;

    private UIButtonAnimatedDisabler RetryButtonDisabler;

    [SerializeField]
    private GameObject ProceedButtonGO;

    private UIButtonAnimatedDisabler ProceedButtonDisabler;

    /// <summary>
    /// This is the retry action run after the awards check; it must be assigned before retry is
    /// pressed, because the callback is invoked directly.
    /// </summary>
    public static Action RestartRace;

    /// <summary>
    /// Static and shared by all result screens. When true, CheckAwardsMessage skips its alerts, and
    /// each call of it resets the flag to false.
    /// </summary>
    public static bool AwardsButtonPressed = false;

    protected override void OnAwake()
    {
        if (MapButtonGO != null)
        {
            MapButtonDisabler = MapButtonGO.GetComponent<UIButtonAnimatedDisabler>();
        }
        if (NextRaceButtonGO != null)
        {
            NextRaceButtonDisabler = NextRaceButtonGO.GetComponent<UIButtonAnimatedDisabler>();
        }
        if (RetryButtonGO != null)
        {
            RetryButtonDisabler = RetryButtonGO.GetComponent<UIButtonAnimatedDisabler>();
        }
        if (ProceedButtonGO != null)
        {
            ProceedButtonDisabler = ProceedButtonGO.GetComponent<UIButtonAnimatedDisabler>();
        }
    }

    protected override void OnActivated()
    {
        ConfigureFacebookButton();
        ConfigureStatsButton();
        ConfigureRCButton();
        ConfigureLastTwoButtons();
    }

    protected void DisableFacebookButton()
    {
        if (FacebookButtonDisabler != null)
        {
            FacebookButtonDisabler.SetEnabled(false);
        }
    }

    protected void ConfigureFacebookButton()
    {
        if (FacebookButtonDisabler != null)
        {
            // Sharing is offered only after a win.
            FacebookButtonDisabler.SetEnabled(Race.PlayerStatistics.Winner);
        }
    }

    protected void ConfigureStatsButton()
    {
        if (StatsButtonDisabler != null)
        {
            StatsButtonDisabler.SetEnabled(true);
        }
    }

    protected void DisableRCButton()
    {
        if (RCButtonDisabler != null)
        {
            RCButtonDisabler.SetEnabled(false);
        }
    }

    protected void ConfigureRCButton()
    {
        if (RCButtonDisabler != null)
        {
            RCButtonDisabler.SetEnabled(IsRCEvent());
        }
    }

    private bool IsRCEvent()
    {
        return gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.Type == EventType.CLAN_F2F;
    }

    protected void ConfigureLastTwoButtons()
    {
        // flag is the win; flag2 shows the empty background, flag3 proceed, flag4 map, flag5 next
        // race and flag6 retry. Without a raceable event, or for unlisted types, only proceed and
        // the background show.
        bool flag = false;
        if (Race.PlayerStatistics != null)
        {
            flag = Race.PlayerStatistics.Winner;
        }
        bool flag2 = true;
        bool flag3 = true;
        bool flag4 = false;
        bool flag5 = false;
        bool flag6 = false;
        if (gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.IsRaceable)
        {
            switch (gameEventManager.CurrentEvent.Type)
            {
                // For career races, a loss shows map and retry, while a win keeps proceed and the
                // background.
                case EventType.CAREER:
                    if (!flag)
                    {
                        flag4 = true;
                        flag6 = true;
                        flag2 = false;
                        flag3 = false;
                    }
                    // On the first race of career stage 0, the exit button shown is highlighted:
                    // map after a loss, proceed after a win.
                    if (settings.Profile.CareerStage == 0 && gameEventManager.CurrentEvent.Race == 1)
                    {
                        if (flag4 && MapButtonGO != null)
                        {
                            ButtonHighlighter component = MapButtonGO.GetComponent<ButtonHighlighter>();
                            if (component != null)
                            {
                                component.HighlightingEnabled = true;
                            }
                        }
                        else if (flag3 && ProceedButtonGO != null)
                        {
                            ButtonHighlighter component2 = ProceedButtonGO.GetComponent<ButtonHighlighter>();
                            if (component2 != null)
                            {
                                component2.HighlightingEnabled = true;
                            }
                        }
                    }
                    break;
                case EventType.TOURNAMENT:
                case EventType.TOURNAMENT_REACTION:
                case EventType.CONSUMABLE_TIRE_PREP:
                case EventType.CONSUMABLE_CHASSIS_UPG_KIT:
                case EventType.CONSUMABLE_WEIGHT_REDUCTION_KIT:
                    // These types show map and next race after a win; a loss keeps the default
                    // proceed.
                    if (flag)
                    {
                        flag4 = true;
                        flag5 = true;
                        flag2 = false;
                        flag3 = false;
                    }
                    break;
                case EventType.RACE_SET:
                case EventType.TRAINING:
                case EventType.CONSUMABLE_ENGINE_UPG_KIT:
                case EventType.CONSUMABLE_TRANSMISSION_UPG_KIT:
                case EventType.CONSUMABLE_NITROUS_KIT:
                case EventType.CONSUMABLE_FORCED_INDUCTION_KIT:
                case EventType.CONSUMABLE_CHIP_TUNING:
                    // Map always shows; retry appears after a loss and next race after a win.
                    flag4 = true;
                    flag6 = !flag;
                    flag5 = flag;
                    flag2 = false;
                    flag3 = false;
                    break;
                case EventType.RATING_LADDER:
                case EventType.BET_RACE:
                case EventType.F2F:
                case EventType.CLAN_F2F:
                    // Map and next race show whatever the result.
                    flag4 = true;
                    flag5 = true;
                    flag2 = false;
                    flag3 = false;
                    break;
            }
        }
        if (MapButtonGO != null)
        {
            MapButtonGO.SetActive(flag4);
            MapButtonDisabler.SetEnabled(flag4);
        }
        if (NextRaceButtonGO != null)
        {
            NextRaceButtonGO.SetActive(flag5);
            NextRaceButtonDisabler.SetEnabled(flag5);
        }
        if (NoButtonBackgroundGO != null)
        {
            NoButtonBackgroundGO.SetActive(flag2);
        }
        if (ProceedButtonGO != null)
        {
            ProceedButtonGO.SetActive(flag3);
            ProceedButtonDisabler.SetEnabled(flag3);
        }
        if (RetryButtonGO != null)
        {
            RetryButtonGO.SetActive(flag6);
            RetryButtonDisabler.SetEnabled(flag6);
        }
    }

    private bool IsRaceCanBeReRunned()
    {
        return gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.IsRaceable;
    }

    private void ReRun()
    {
        if (!IsRaceCanBeReRunned())
        {
            UIScreenStaticManager.Alert(Localization.instance.Get("errorLabelCanNotRunEvent"));
            return;
        }
        // Opens the details popup for the same event type, and this screen hides at once. Leaving
        // the popup goes through the awards check and then ProcessMapPress.
        GameObject gameObject = GameEventDetailsScreen.InstantiateEventDetailsPopup(gameEventManager.CurrentEvent.Type, null, null);
        GameEventDetailsScreen component = gameObject.GetComponent<GameEventDetailsScreen>();
        component.SwitchBackOrMap(false, delegate
        {
            CheckAwardsMessage(ProcessMapPress);
        });
        uiScreen.ResetPanels();
        uiScreen.AnimateHide(null);
    }

    private void OnSharePressed()
    {
        if (uiScreen.IsAnimating() || !uiScreen.visible)
        {
            return;
        }
        // The error handler supplies the failure callback; the success callback is empty.
        errorHandler.Execute(delegate (Action<Exception> onFailure)
        {
            facebookClient.ShareRace(gameEventManager.CurrentEvent, delegate ()
            {
            }, onFailure);
        });
    }

    private void OnRetryPressed()
    {
        if (uiScreen.IsAnimating() || !uiScreen.visible)
        {
            return;
        }
        CheckAwardsMessage(RestartRace);
    }

    private void OnNextRacePressed()
    {
        if (uiScreen.IsAnimating() || !uiScreen.visible)
        {
            return;
        }
        if (gameEventManager.CurrentEvent != null)
        {
            // Clears the event's prepares before leaving, as proceed does; retry does not.
            gameEventManager.ClearPreparesById(gameEventManager.CurrentEvent.Id);
        }
        CheckAwardsMessage(ReRun);
    }

    private void OnProceedPressed()
    {
        if (uiScreen.IsAnimating() || !uiScreen.visible)
        {
            return;
        }
        if (gameEventManager.CurrentEvent != null)
        {
            gameEventManager.ClearPreparesById(gameEventManager.CurrentEvent.Id);
        }
        OnMapPressed();
    }

    private void OnMapPressed()
    {
        if (!uiScreen.IsAnimating() && uiScreen.visible)
        {
            CheckAwardsMessage(ProcessMapPress);
        }
    }

    private void ProcessMapPress()
    {
        uiScreen.Deactivate(null);
        // Tuning race scenes return to the garage tuning screen, and the driver race scene returns
        // to the scene RaceDriver recorded. Every other scene goes to the map.
        string loadedLevelName = Application.loadedLevelName;
        switch (loadedLevelName)
        {
            case "RaceTuningAlone":
            case "RaceTuning":
                UIScreenStaticManager.LoadScene("Garage", "Screen-Tuning");
                break;
            case "RaceDriver":
                UIScreenStaticManager.LoadScene(RaceDriver.PreviousScene);
                break;
            default:
                LoadMap();
                break;
        }
    }

    private void LoadMap()
    {
        if (Race.PlayerStatistics.Winner)
        {
            // Subscribed before loading, so career processing runs once the map's first screen is
            // instantiated.
            UIScreenStaticManager.onScreenInstantiated += CareerMessage;
        }
        UIScreenStaticManager.LoadScene("Map");
    }

    private void CareerMessage(GameObject screen)
    {
        // Unsubscribes first so later screens do not repeat it; the loading screen hides only
        // after ProcessRaceEnd reports back.
        UIScreenStaticManager.onScreenInstantiated -= CareerMessage;
        careerManager.ProcessRaceEnd(gameEventManager.CurrentEvent, delegate
        {
            UIScreenStaticManager.HideLoadingScreen();
        });
    }

    private void CheckAwardsMessage(Action callback)
    {
        // Alerts apply only to events of a non-zero type other than training, and only when the
        // player won something.
        if (!AwardsButtonPressed && gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.Type != 0 && gameEventManager.CurrentEvent.Type != EventType.TRAINING)
        {
            FullPlayerStatistics playerStatistics = Race.PlayerStatistics;
            if (playerStatistics != null && playerStatistics.WonSomething)
            {
                // Pending blueprints with some items collected give the partial-loss text, and
                // pending ones with nothing collected give the full-loss text. No pending
                // blueprints give the missed-awards text. Each time, callback runs from the
                // alert's screen callback, not immediately.
                if (playerStatistics.PendingBlueprintItems.Count > 0)
                {
                    if (playerStatistics.CollectedConsumables.Count > 0 || playerStatistics.CollectedBlueprintItems.Count > 0)
                    {
                        UIScreenStaticManager.Alert(Localization.instance.Get("errorAwardsLostPart"), null, delegate(UIScreen screen) {
                            callback();
                        });
                    }
                    else
                    {
                        UIScreenStaticManager.Alert(Localization.instance.Get("errorAwardsLostAll"), null, delegate(UIScreen screen) {
                            callback();
                        });
                    }
                }
                else
                {
                    UIScreenStaticManager.Alert(Localization.instance.Get("labelMissedRaceAwards"), null, delegate(UIScreen screen) {
                        callback();
                    });
                }
                AwardsButtonPressed = false;
                return;
            }
        }
        // Without an alert, the action runs at once.
        AwardsButtonPressed = false;
        callback();
    }
}
