/*
 * Shows scripted career popups keyed by career stage and race. Forced messages are checked first,
 * in list order, and a pending one suppresses the race-end popup. Otherwise each trigger builds a
 * key such as "3-2-end" and shows a popup only when the localization has a matching header. Update
 * downloads run before forced messages and race-end popups. ClearTransients resets the forced list
 * and the record of before-race popups already shown.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class CareerManager : InjectTarget
{
    [Inject]
    private UIAssetManager assetManager;
    [Inject]
    private Settings settings;
    [Inject]
    private EVTELIX.Network.Client client;
    [Inject]
    private BundleDownloadManager bundleDownloadManager;
    [Inject]
    private ErrorHandler errorHandler;
    [Inject]
    private ApplicationEventDispatcher appEventDispatcher;

    /// <summary>
    /// Ids of events whose before-race popup has been handled, so each id is offered only once.
    /// </summary>
    private HashSet<int> shownBeforeMessages = new HashSet<int>();
    private List<ForcedCareerMessage> forcedCareerMessages;

    public CareerManager()
    {
        CreateForcedMessages();
    }

    public bool HasEventWindow { get; private set; }

    private void CreateForcedMessages()
    {
        forcedCareerMessages = new List<ForcedCareerMessage>();
        forcedCareerMessages.Add(new ForcedClanJoin());
        forcedCareerMessages.Add(new ForcedCarPurchase());
        forcedCareerMessages.Add(new ForcedProfileChange());
        forcedCareerMessages.Add(new ForcedTutorial());
    }

    public void ForceMessages()
    {
        // Forced messages are skipped on the Start scene, while a career popup is already visible,
        // or before a profile exists.
        if (Application.loadedLevelName == "Start")
        {
            return;
        }
        if (UIScreenStaticManager.IsScreenVisible("Popup-CareerMessage"))
        {
            return;
        }
        if (settings.Profile == null)
        {
            return;
        }
        // Only the first message whose condition holds is forced, in the order clan join, car
        // purchase, profile change, tutorial.
        var message = forcedCareerMessages.FirstOrDefault(m => m.ShouldForce(settings));
        if (message != null)
        {
            bundleDownloadManager.DownloadUpdates(() =>
            {
                message.Force(settings, this);
            }, () =>
            {
                // If the update download is cancelled, the current scene is reloaded instead.
                UIScreenStaticManager.LoadScene(Application.loadedLevelName);
            });
        }
    }

    public string GetDesctiption(GameEvent gameEvent)
    {
        // Keys are one-based: career stage 2 and race 3 give "3-4-description".
        return Localization.instance.Get(settings.Profile.CareerStage + 1 + "-" + (gameEvent.Race + 1) + "-description");
    }

    public string GetOpponentName(GameEvent gameEvent)
    {
        return Localization.instance.Get(settings.Profile.CareerStage + 1 + "-" + (gameEvent.Race + 1) + "-opponent");
    }

    public string GetStageMessage()
    {
        return Localization.instance.Get("CareerStageMessage_" + (settings.Profile.CareerStage + 1));
    }

    public void ProcessRaceEnd(GameEvent gameEvent, System.Action callback)
    {
        // While a forced message is pending, nothing is shown and callback is not called here.
        if (forcedCareerMessages.Any(fm => fm.ShouldForce(settings)))
        {
            return;
        }
        DownloadUnlockedBundles(() =>
        {
            var stage = settings.Profile.CareerStage + 1;
            var race = gameEvent.Race;
            // A running event uses the next stage and the raw race value. A completed one uses the
            // current stage and the race count, so stage 2 with 5 races gives "2-5-end".
            if (gameEvent.State == EventState.COMPLETED)
            {
                stage = settings.Profile.CareerStage;
                race = gameEvent.RaceCount;
            }
            ProcessGameEvent(gameEvent, stage, race, "end", callback);
        });
    }

    public void ProcessRaceStart(GameEvent gameEvent, System.Action callback)
    {
        ProcessGameEvent(gameEvent, settings.Profile.CareerStage + 1, gameEvent.Race + 1, "start", callback);
    }

    public void ProcessBeforeRace(GameEvent gameEvent, System.Action callback)
    {
        if (!shownBeforeMessages.Contains(gameEvent.Id))
        {
            ProcessGameEvent(gameEvent, settings.Profile.CareerStage + 1, gameEvent.Race + 1, "before", callback);
            // The id is recorded even when no popup matched, so later calls go straight to
            // callback.
            shownBeforeMessages.Add(gameEvent.Id);
        }
        else
        {
            callback();
        }
    }

    private void ProcessGameEvent(GameEvent gameEvent, int stage, int race, string trigger, System.Action callback)
    {
        var triggerPrefix = stage + "-" + race + "-" + trigger;
        // Only career events with a localized header for this prefix show a popup. HasEventWindow
        // is then set, and nothing here sets it back to false.
        if (gameEvent.Type == EVTELIX.Network.Thrift.Model.EventType.CAREER && Localization.instance.Contains(triggerPrefix + "-header"))
        {
            CareerMessage(triggerPrefix, callback);
            HasEventWindow = true;
        }
        else
        {
            callback();
        }
    }

    public void CareerMessage(string id, System.Action onDeactivated = null)
    {
        var instance = UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-CareerMessage"));

        var controller = instance.GetComponent<CareerMessageScreenController>();
        controller.Init(id);
        if (onDeactivated != null)
        {
            // The caller's action runs when the popup screen is deactivated.
            instance.GetComponent<UIScreen>().onDeactivated = delegate(UIScreen s)
            {
                onDeactivated();
            };
        }
    }

    public void TutorialMessage(string id)
    {
        // The character texture is loaded first, and the popup is built only in its callback.
        TextureAssetBundle.LoadAsync("character1", (characterTex) =>
        {
            var instance = UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-TutorialMessage"));
            var controller = instance.GetComponent<TutorialMesaageScreenController>();
            controller.Init(id, characterTex);
        });
    }

    public void DownloadUnlockedBundles(System.Action callback)
    {
        // Cancelling still continues the flow: the loading screen is hidden and callback runs.
        System.Action onCanceled = () =>
        {
			UIScreenStaticManager.HideLoadingScreen();
			callback();
        };
        bundleDownloadManager.DownloadUpdates(callback, onCanceled);
    }

    public void ClearTransients()
    {
        CreateForcedMessages();
        shownBeforeMessages.Clear();
    }
}
