/*
 * Drives the server side of a race: loading events, preparing, starting or restarting, and ending.
 * PrepareRace must store a response on CurrentEvent before StartRace or ReStartRace will send
 * anything, and EndRace sends that response's RaceCache back. In-flight prepares are tracked per
 * event id so repeat calls send no second request. Each response handler applies the profile,
 * event sync and car updates before it checks the error field, so server state is taken in even
 * when the request fails. Every call goes through ErrorHandler.Execute, which supplies the
 * onFailure callback.
 */
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using Thrift.Collections;
using System;
using System.Linq;
using EVTELIX.Network;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using Profile = EVTELIX.Profile;
using UnityEngine;

public class GameEventManager : InjectTarget
{
    [Inject] protected Settings _settings;
    [Inject] private Client _client;
    [Inject] private ErrorHandler _errorHandler;
    [Inject] protected OfflineModeManager offlineModeManager;
    [Inject] private FlurryAnalytics flurryAnalytics;

    /// <summary>
    /// Holds an entry per event id while its prepare request is in flight; the entry is removed on
    /// success or failure.
    /// </summary>
    private Dictionary<int, PrepareRequestAction> _prepareRequests = new Dictionary<int, PrepareRequestAction>();

    public virtual GameEvent CurrentEvent { get; set; }
    public PlayerCar offlineOpponentCar;

    public virtual void LoadEvents(PlayerCar playerCar, Action callback)
    {
        _errorHandler.Execute(onFailure =>
            _client.SyncEvents(playerCar, callback, onFailure));
    }

    /// <summary>
    /// Dropping the entry for CurrentEvent lets the next PrepareRace send a new request.
    /// </summary>
    public virtual void RemoveLastPrepareRequest()
    {
        _prepareRequests.Remove(CurrentEvent.Id);
    }

    public virtual void PrepareRace(PlayerCar playerCar, Action<RacePrepareResponse> onSuccess)
    {
        // A cached response under five minutes old is returned without a network call.
        if (CurrentEvent.IsRacePrepareResponseValid())
        {
            onSuccess(CurrentEvent.RacePrepareResponse);
            return;
        }
        // While a prepare for this event is in flight, this call returns without ever invoking its
        // own onSuccess.
        if (_prepareRequests.ContainsKey(CurrentEvent.Id))
        {
            return;
        }

        var profile = _settings.Profile;
        var action = new PrepareRequestAction(profile, playerCar, CurrentEvent,
            (gameEvent, response) =>
            {
                // Storing the response also stamps its time, which starts the five-minute validity
                // window.
                gameEvent.RacePrepareResponse = response;
                _prepareRequests.Remove(gameEvent.Id);
                onSuccess(response);
            },
            gameEvent => _prepareRequests.Remove(gameEvent.Id));
        // Registered before Execute so that repeat calls made during the request are caught by the
        // check above.
        _prepareRequests.Add(CurrentEvent.Id, action);
        action.Execute(_errorHandler, _client);
    }

    public virtual void StartRace(PlayerCar playerCar, Action<RaceStartContext> onSuccess, Action onError)
    {
        // Without a valid prepare, the method logs a warning, calls onError and sends no request.
        if(!IsEventPrepared(onError))
        {
            return;
        }
       
       var requestStart = PrepareStartRequest(playerCar);
       RunStartRequest(playerCar, onSuccess, onError, requestStart, CurrentEvent.RacePrepareResponse);
    }

    public virtual void ReStartRace(PlayerCar playerCar, Action<RaceStartContext> onSuccess, Action onError)
    {
        if(!IsEventPrepared(onError))
        {
            return;
        }
        
        var requestStart = PrepareStartRequest(playerCar);
        // Same request as StartRace except for the Restart flag.
        requestStart.Restart = true;
        RunStartRequest(playerCar, onSuccess, onError, requestStart, CurrentEvent.RacePrepareResponse);
    }

    private bool IsEventPrepared(Action onError)
    {
        if (!CurrentEvent.IsRacePrepareResponseValid())
        {
            UnityEngine.Debug.LogWarning("Event " + CurrentEvent.Id + " is not prepared.");
            
            onError();
            return false;
        }

        return true;
    }

    private RaceStartRequest PrepareStartRequest(PlayerCar playerCar)
    {
        return new RaceStartRequest
        {
            ChallengeEventSyncVersion = playerCar.ChallengeEventSyncVersion,
            EventId = CurrentEvent.Id,
            PlayerCarId = playerCar.Id,
            ProfileVersion = _settings.Profile.Version
        };
    }

    private void RunStartRequest(PlayerCar playerCar, Action<RaceStartContext> onSuccess, Action onError, RaceStartRequest requestStart,
                                 RacePrepareResponse responsePrepare)
    {
        var profile = _settings.Profile;
        _errorHandler.Execute(onFailure => _client.SendRaceStart(requestStart,
            response =>
            {
                // Profile and event sync are applied before the error check, so they take effect
                // on failure as well.
                if (response.__isset.profile)
                {
                    profile.Update(response.Profile, false);
                }
                if (response.__isset.syncDetails)
                {
                    SyncEvents(profile, playerCar, response.SyncDetails);
                }
                if (response.__isset.error)
                {
                    // A server error is reported to the error handler and then to the caller's
                    // onError.
                    onFailure(_client.ToException(response.Error));
                    onError();
                }
                else
                {
                    flurryAnalytics.LogEvent(FlurryEvents.Race_Start, new string[] { "eventType:" + CurrentEvent.Type }, false);
                    var game = new RaceStartContext();
                    game.Response = response;
                    // The opponent game and car come from the cached prepare response, not from
                    // the start response.
                    game.Game = responsePrepare.RaceCache.OpponentGame;
                    game.OpponentCar = new PlayerCar(_settings.Cars, responsePrepare.RaceCache.OpponentGame.OpponentCar);
                    onSuccess(game);
                }
            }, exception => { 
                onFailure(exception);
                onError();
            }));
    }

    /// <summary>
    /// The two flags are set on the request only when true and are otherwise left unset.
    /// </summary>
    public virtual void EndRace(PlayerCar playerCar, RaceDetails raceDetails, Action<RaceAwards, bool> onSuccess, Action onError, int opponenRacetTime = 0,
        bool noVerification = false, bool engineBlown = false)
    {
        var profile = _settings.Profile;
        var request = new RaceEndRequest();
        if (noVerification)
        { 
            request.IgnoreRaceVerification = true;
        }
        if (engineBlown)
        { 
            request.EngineBlown = true;
        }
        request.ProfileVersion = profile.Version;
        request.ChallengeEventSyncVersion = playerCar.ChallengeEventSyncVersion;
        request.PlayerCarVersion = profile.PlayerCars.Version;
        request.EventId = CurrentEvent.Id;
        request.RaceDetails = raceDetails;
        request.PlayerCarId = playerCar.Id;
        request.OpponentRaceTime = opponenRacetTime;
        // Relies on CurrentEvent still holding a prepare response; unlike StartRace, EndRace does
        // not check that it is still valid.
        request.RaceCache = CurrentEvent.RacePrepareResponse.RaceCache;

        bool isManagerUsed = false;
        // Snapshot taken before the request; if the updated profile reports fewer manager races,
        // one was used, for example 3 before and 2 after gives true.
        int managerCountBefore = profile.ManagerRacesCount;
        _errorHandler.Execute(onFailure => _client.SendRaceEnd(request,
            response =>
            {
                if (response.__isset.profile)
                {
                    profile.Update(response.Profile, false);
                }
                if (response.__isset.syncDetails)
                {
                    SyncEvents(profile, playerCar, response.SyncDetails);
                }
                if (response.__isset.playerCars)
                {
                    profile.PlayerCars.Update(response.PlayerCars);
                }
                if (response.__isset.playerCarModifications)
                {
                    // With a blown engine the car is updated with DISTANCE_0 instead of the race
                    // distance.
                    if (!request.EngineBlown)
                    {
                        playerCar.Update(response.PlayerCarModifications, request.RaceDetails.Distance);
                    }
                    else
                    {
                        playerCar.Update(response.PlayerCarModifications, Distance.DISTANCE_0);
                    }
                    // Keeps the local car collection version in step with the modifications just
                    // applied.
                    profile.PlayerCars.Version = response.PlayerCarModifications.Version;
                }
                if (response.__isset.error)
                {
                    onFailure(_client.ToException(response.Error));
                    onError();
                }
                else
                {
                    isManagerUsed = profile.ManagerRacesCount < managerCountBefore;
                    // A response without awards yields an empty RaceAwards.
                    onSuccess(response.__isset.awards ? response.Awards : new RaceAwards(), isManagerUsed);
                }
            }, exception => 
            {
                onFailure(exception);
                onError();
            }));
    }

    /// <summary>
    /// A full sync (allEvents set) first clears LastEventsSync on every car of the profile, so
    /// afterwards only the car updated here carries a sync time.
    /// </summary>
    public static void SyncEvents(Profile profile, PlayerCar playerCar, ChallengeEventSyncDetails syncDetails)
    {
        if (syncDetails.__isset.allEvents)
        {
            ClearEventsCaches(profile);
        }
        playerCar.Update(syncDetails);
        playerCar.LastEventsSync = DateTime.Now;
    }

    private static void ClearEventsCaches(Profile profile)
    {
        profile.PlayerCars.ToList().ForEach(c => c.LastEventsSync = null);
    }
    
    /// <summary>
    /// Searches every car of the profile and clears the cached prepare on each event with this id.
    /// </summary>
    public void ClearPreparesById(int eventID)
    {
        foreach (PlayerCar playerCar in _settings.Profile.PlayerCars)
        {
            foreach (GameEvent gameEvent in playerCar.Events)
            {
                if(gameEvent.Id == eventID) gameEvent.RacePrepareResponse = null;
            }
        }
    }
    
    public void ClearPrepares(PlayerCar playerCar)
    {
        foreach (GameEvent gameEvent in playerCar.Events)
        {
            gameEvent.RacePrepareResponse = null;
        }
    }

    public class RaceStartContext
    {
        public RaceStartResponse Response;
        public OpponentGame Game;
        public PlayerCar OpponentCar;
    }

    /// <summary>
    /// Captures the profile, car and event versions when it is constructed, so the request reflects
    /// state at the moment PrepareRace ran.
    /// </summary>
    private class PrepareRequestAction
    {
        private readonly RacePrepareRequest request_;
        private readonly GameEvent gameEvent_;
        private readonly Action<GameEvent, RacePrepareResponse> action_;
        private readonly Action<GameEvent> failure_;
        private readonly Profile profile_;
        private readonly PlayerCar playerCar_;

        public PrepareRequestAction(Profile p, PlayerCar pc, GameEvent gEvent, Action<GameEvent, RacePrepareResponse> succes, Action<GameEvent> fail)
        {
            profile_ = p;
            playerCar_ = pc;
            gameEvent_ = gEvent;
            action_ = succes;
            failure_ = fail;

            request_ = new RacePrepareRequest();
            request_.ChallengeEventSyncVersion = playerCar_.ChallengeEventSyncVersion;
            request_.EventId = gameEvent_.Id;
            request_.PlayerCarId = playerCar_.Id;
            request_.ProfileVersion = profile_.Version;
        }

        public void Execute(ErrorHandler errorHandler, Client client)
        {
            // Does nothing if the request or the success callback is missing.
            if (request_ == null || action_ == null)
            {
                return;
            }
            
            errorHandler.Execute(fail => client.SendRacePrepare(request_, response => 
            {
                if (response.__isset.profile)
                {
                    profile_.Update(response.Profile, false);
                }
                if (response.__isset.syncDetails)
                {
                    SyncEvents(profile_, playerCar_, response.SyncDetails);
                    // The map panel's current event is refreshed because the sync may have changed
                    // it.
                    UIScreenStaticManager.GetScreen("Screen-MapPanel").GetComponentInChildren<MapPanel>().RefreshCurrentEvent();
                }
                if (response.__isset.error)
                {
                    // The pending entry is always cleared, but the error goes to the handler only
                    // when no sync details came back; with sync details the failure is silent
                    // apart from the map refresh.
                    failure_(gameEvent_);
                    if (!response.__isset.syncDetails)
                    {
                        fail(client.ToException(response.Error));
                    }
                }
                else
                {
                    action_(gameEvent_, response);
                }
            }, exception => 
            { 
                // A transport failure clears the pending entry and is always reported.
                failure_(gameEvent_);
                fail(exception); 
            }));
        }
    }
}
