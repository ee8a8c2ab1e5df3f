/*
 * Drives the event details popup. On activation it takes the game event manager's current event
 * and fills the bet, distance, attempts and name labels. It keeps the start button disabled until
 * the opponent step has run: for raceable events the manager prepares a race for the player's
 * current car and the opponent, award and prize are filled from the RacePrepareResponse, and
 * otherwise the opponent is cleared at once. StartRace checks event state, funds, engine and any
 * stored restriction error before loading a race scene. A static factory picks the popup prefab by
 * event type, and subclasses extend Init and FillOpponent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.Settings;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

public class GameEventDetailsScreen : UIScreenAbstractController
{


	#region Inject
	/// <summary>
	/// Services set through [Inject]; OnActivated, Init, StartRace and the restriction formatter
	/// all read through them.
	/// </summary>
	[Inject] protected GameEventManager _gameEventManager;
	[Inject] protected Settings _settings;
	[Inject] protected CarAssetManager _carAssetManager;
	[Inject] protected UIAssetManager _uiAssetManager;
	#endregion Inject

	#region Editor
	/// <summary>
	/// SwitchBackOrMap shows one of these two buttons and makes it the screen's back button.
	/// </summary>
	[SerializeField]
	private GameObject ButtonBackGO;
	[SerializeField]
	private GameObject ButtonMapGO;

	[SerializeField]
	private UILabel labelDefaultEventName;

	/// <summary>
	/// Hidden on every Init and shown again only when ShowOpponentCarThumbnail gets a texture for
	/// it.
	/// </summary>
	[SerializeField]
	protected UITexture textureCarThumbnail;
	/// <summary>
	/// Shown in place of a car image when ShowOpponentCarThumbnail is called with null.
	/// </summary>
	[SerializeField]
	private Texture2D thumbnailUnknownTexture;

	[SerializeField]
	private UILabel labelDistance;

	[SerializeField]
	private UILabel labelAttempts;

	[SerializeField]
	protected UILabel labelOpponentName;

	[SerializeField]
	protected UILabel labelOpponentCar;

	[SerializeField]
	private UILabel labelBet;

	/// <summary>
	/// Disabled at the start of Init and enabled again when FillOpponentIfRequired runs;
	/// OnApplicationPause reads a disabled button as an opponent step that never finished.
	/// </summary>
	[SerializeField]
	protected UIButtonAnimatedDisabler buttonStart;
	#endregion Editor

	/// <summary>
	/// Stored by SwitchBackOrMap; when it is null, pressing map does nothing.
	/// </summary>
	private Action MapButtonCallback;

	private GameEventDetailsAward _award;
	/// <summary>
	/// Finds the first GameEventDetailsAward child on first use and caches it. Returns null when
	/// IsNull reports this controller or its GameObject. If no such child exists, the lookup runs
	/// again on each access.
	/// </summary>
	private GameEventDetailsAward award
	{
		get
		{
			if(this.IsNull() || gameObject.IsNull())
				return null;

			if(_award == null)
				_award = gameObject.GetFirstChildrenByType<GameEventDetailsAward>();
			return _award;
		}
	}

	private GameEventDetailsPrize _prize;
	/// <summary>
	/// Same lazy lookup as award, here for the GameEventDetailsPrize child.
	/// </summary>
	private GameEventDetailsPrize prize
	{
		get
		{
			if(this.IsNull() || gameObject.IsNull())
				return null;

			if(_prize == null)
				_prize = gameObject.GetFirstChildrenByType<GameEventDetailsPrize>();
			return _prize;
		}
	}

	/// <summary>
	/// Event captured on activation; the label helpers and StartRace read this reference rather
	/// than the manager.
	/// </summary>
	protected GameEvent _event;

	#region Screen Callbacks
	/// <summary>
	/// The event has to be captured before Init, because every Init helper reads _event.
	/// </summary>
	protected override void OnActivated()
	{
		_event = _gameEventManager.CurrentEvent;
		Init();
	}
	#endregion Screen Callbacks

	/// <summary>
	/// The callback is stored even when a button GameObject is unassigned. In that case visibility
	/// and the back button stay as they were.
	/// </summary>
	public void SwitchBackOrMap(bool isBack, Action mapButtonCallback)
	{
		MapButtonCallback = mapButtonCallback;

		if(ButtonBackGO != null && ButtonMapGO != null)
		{
			ButtonBackGO.SetActive(isBack);
			ButtonMapGO.SetActive(!isBack);
			if(isBack)
				uiScreen.backButton = ButtonBackGO;
			else
				uiScreen.backButton = ButtonMapGO;
		}
	}

	private void OnMapPressed()
	{
		if(MapButtonCallback != null)
			MapButtonCallback();
	}

	/// <summary>
	/// First puts the view into a waiting state: thumbnail hidden, start disabled, opponent car
	/// text cleared. Then it fills the static labels and starts the opponent step. For raceable
	/// events FillOpponentIfRequired runs as the PrepareRace callback, so start stays disabled
	/// until the response arrives. OnApplicationPause calls this method again.
	/// </summary>
	protected virtual void Init()
	{
		if(textureCarThumbnail != null)
			textureCarThumbnail.gameObject.SetActive(false);
		buttonStart.SetEnabled(false);
		if(labelOpponentCar != null)
			labelOpponentCar.text = string.Empty;

		InitBetAmount();
		InitDistance();
		InitAttempts();

		// Reads the manager's current event, which matches _event right after OnActivated.
		if(_gameEventManager.CurrentEvent.IsRaceable)
			_gameEventManager.PrepareRace(_settings.Profile.PlayerCars.CurrentCar, FillOpponentIfRequired);
		else
			FillOpponentIfRequired(null);

		// Shows the enum name as text, e.g. an event of type CAREER shows "CAREER".
		if(labelDefaultEventName != null)
			labelDefaultEventName.text = _event.Type.ToString();
	}

	private void InitAttempts()
	{
		if(labelAttempts != null)
		{
			// Three cases. With no loss count the text is the unlimited one. With a LossCount of 1
			// the single attempt text is used whatever Loss is. Otherwise the remaining count is
			// LossCount minus Loss, e.g. LossCount 3 and Loss 1 give "2 " plus the attemptsLeft
			// text.
			string _str = !_event.ContainsLossCount ? Localization.instance.Get("unlimitedAttempts") : 
				_event.LossCount == 1 ? 
					Localization.instance.Get("singleAttempt") : 
					(_event.LossCount - _event.Loss) + " " + Localization.instance.Get("attemptsLeft");

			labelAttempts.text = _str;
		}
	}

	private void InitDistance()
	{
		if(labelDistance != null)
			labelDistance.text = Localization.instance.Get("Icon_" + _event.Distance);
	}

	private void InitBetAmount()
	{
		if(labelBet != null)
			labelBet.text = _event.RaceBet > 0 ? Localization.instance.Get("labelBetRace").Replace("{money}", _event.RaceBet.ToString()) : string.Empty;
	}

	/// <summary>
	/// Takes three paths. A null response, which is also how non-raceable events arrive, clears the
	/// opponent name. A response with a restriction error skips the opponent and asks for the
	/// unknown thumbnail. Any other response goes to FillOpponent. Every path enables the start
	/// button.
	/// </summary>
	private void FillOpponentIfRequired(RacePrepareResponse response)
	{
		// Unity's overloaded equality makes this true once the component is destroyed, so a late
		// response does not touch destroyed widgets.
		if(this == null) return;

		if(response == null)
		{
			labelOpponentName.text = string.Empty;
			buttonStart.SetEnabled(true);
			return;
		}
		
		// The Thrift __isset flag tells whether the server filled eventRestrictionCheckError.
		if(!response.__isset.eventRestrictionCheckError)
			FillOpponent(response);
		else
			ShowOpponentCarThumbnail(null);
		buttonStart.SetEnabled(true);
	}

	/// <summary>
	/// Fills the opponent name and a car description. When the car id resolves in the local car
	/// table, the description is the model name plus the localized CarTierShort_ and CarClass_
	/// strings. Otherwise it is the car name sent in the response. Award and prize both get the
	/// same funds award and the event's consumables. Subclass overrides call this first.
	/// </summary>
	protected virtual void FillOpponent(RacePrepareResponse response)
	{
		if(labelOpponentName != null)
			labelOpponentName.text = response.RaceCache.OpponentGame.Opponent.Name;

		// The branch below handles a null result from the car table lookup.
		Car carOpponent = _settings.Cars[response.RaceCache.OpponentGame.OpponentCar.Id];
		if(labelOpponentCar != null)
		{
			if(carOpponent != null)
				labelOpponentCar.text = carOpponent.ModelName + " " + Localization.instance.Get("CarTierShort_" + carOpponent.Tier) + " " + Localization.instance.Get("CarClass_" + carOpponent.ClassId);
			else
				labelOpponentCar.text = response.RaceCache.OpponentGame.OpponentCar.Name;	
		}

		if(award != null)
			award.Init(response.RaceCache.FundsAward, _event.Consumables);
		if(prize != null)
			prize.Init(response.RaceCache.FundsAward, _event.Consumables);
	}

	/// <summary>
	/// With a car, it loads the thumbnail set asynchronously and shows the entry whose key equals
	/// car.AssetName; if no key matches, the texture stays hidden as Init left it. With null, it
	/// shows thumbnailUnknownTexture when that is assigned.
	/// </summary>
	protected void ShowOpponentCarThumbnail(Car car)
	{
		if(textureCarThumbnail == null) return;

		if(car != null)
		{
			_carAssetManager.LoadCarThumbnails(delegate(Dictionary<string, Texture2D> thumbnails)
			{
				// Checked again inside the callback, because the widget can be gone by the time
				// thumbnails arrive.
				if(textureCarThumbnail == null) return;

				foreach(var pair in thumbnails)
				{
					if(pair.Key.Equals(car.AssetName))
					{
						textureCarThumbnail.gameObject.SetActive(true);
						textureCarThumbnail.mainTexture = pair.Value;
						break;
					}
				}
			});
		}
		else if(thumbnailUnknownTexture != null)
		{
			textureCarThumbnail.gameObject.SetActive(true);
			textureCarThumbnail.mainTexture = thumbnailUnknownTexture;
		}
	}

	/// <summary>
	/// The checks run in order and the first failing one shows its alert: event not raceable, bet
	/// above profile funds, current car's engine blown, then a restriction error on the event's
	/// prepare response. The race scene loads only when all of them pass. For example, a bet of
	/// 1000 with 800 funds shows the text keyed by RACE_NOT_ENOUGH_FUNDS.
	/// </summary>
	protected void StartRace()
	{
		if(!_event.IsRaceable)
			UIScreenStaticManager.Alert(Localization.instance.Get("eventInvalidEventState"));
		else if(_event.RaceBet > 0 && _event.RaceBet > _settings.Profile.Funds)
			UIScreenStaticManager.Alert(Localization.instance.Get(ResponseError.RACE_NOT_ENOUGH_FUNDS.ToString()));
		else if(_settings.Profile.PlayerCars.CurrentCar.EngineBlown)
			UIScreenStaticManager.Alert(Localization.instance.Get(ResponseError.CAR_ENGINE_BLOWN.ToString()));
		else if(_event.RacePrepareResponse.__isset.eventRestrictionCheckError)
			UIScreenStaticManager.Alert(GetRestrictionErrorMessage(_event.RacePrepareResponse.EventRestrictionCheckError));
		else
			LoadRaceScene(_event);
	}

	/// <summary>
	/// Picks the scene from the event's reaction flag; being static, it needs no screen instance.
	/// </summary>
	public static void LoadRaceScene(GameEvent gameEvent)
	{
		if(gameEvent.IsReactionEnabled)
			UIScreenStaticManager.LoadScene("RaceReaction");
		else
			UIScreenStaticManager.LoadScene("Race");
	}

	/// <summary>
	/// Swaps this popup for the main map screen.
	/// </summary>
	protected void ClosePopup()
	{
		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-MapMain");
	}

	/// <summary>
	/// Looks up a template keyed "Restriction_" plus the error code name and replaces "{1}" with
	/// text built from the restriction values. That text is a single value, a min-max pair, or a
	/// comma-separated list. Any code not listed here gets a fixed English message.
	/// </summary>
	private string GetRestrictionErrorMessage(RestrictionError error)
	{
		switch (error.ErrorCode)
		{
		case RestrictionErrorCode.INVALID_CAREER_STAGE:
			// Only the first restriction value is used here.
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", error.Restrictions[0] + string.Empty);
		case RestrictionErrorCode.INVALID_CAR_CLASS_TIER:
			// Each class/tier pair becomes two localized names joined by "/". For example, class 2
			// with tier 1 looks up "CarClass_2" and "CarTier_1". The pairs are then joined with ",
			// ".
			string[] _carClassTierRestrictions = new string[error.CarClassTierRestrictions.Count];
			for (int _j = 0; _j < error.CarClassTierRestrictions.Count; _j++)
				_carClassTierRestrictions[_j] = string.Empty + 
					Localization.instance.Get("CarClass_" + (int)error.CarClassTierRestrictions[_j].CarClass) + "/" + Localization.instance.Get("CarTier_" + error.CarClassTierRestrictions[_j].Tier) + 
					string.Empty;
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", string.Join(", ", _carClassTierRestrictions));
		case RestrictionErrorCode.INVALID_CAR_COUNTRY:
			// Each country id is localized through a "country_" key, e.g. id 5 looks up
			// "country_5".
			List<string> _countries =  error.Restrictions.Select(countryID => Localization.instance.Get("country_" + countryID)).ToList();
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", string.Join(", ", _countries.ToArray()));
		case RestrictionErrorCode.INVALID_CAR_DISPLACEMENT:
			// Reads two values as a range, e.g. Restrictions [100, 200] give "100-200"; the same
			// form is used for power, power per weight and fame.
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", error.Restrictions[0] + "-" + error.Restrictions[1]);
		case RestrictionErrorCode.INVALID_CAR_ENGINE:
			// Engine ids are listed as raw numbers, not localized.
			List<string> _engines = error.Restrictions.Select(engineID => engineID.ToString()).ToList();
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", string.Join(", ", _engines.ToArray()));
		case RestrictionErrorCode.INVALID_CAR_MARK:
			List<string> _brands = error.Restrictions.Select(brandID => Localization.instance.Get("brand_" + brandID)).ToList();
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", string.Join(", ", _brands.ToArray()));
		case RestrictionErrorCode.INVALID_CAR_MODEL:
			List<string> _models = new List<string>();
			// Ids the car table does not resolve are skipped, so the list can be shorter than
			// Restrictions.
			foreach(int _modelId in error.Restrictions)
			{
				Car _model = _settings.Cars[_modelId];
				if(_model != null)
					_models.Add(_model.ModelName);
			}
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", string.Join(", ", _models.ToArray()));
		case RestrictionErrorCode.INVALID_CAR_POWER:
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", error.Restrictions[0] + "-" + error.Restrictions[1]);
		case RestrictionErrorCode.INVALID_CAR_POWER_PER_WEIGHT:
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", error.Restrictions[0] + "-" + error.Restrictions[1]);
		case RestrictionErrorCode.INVALID_USER_FAME:
			return Localization.instance.Get("Restriction_" + error.ErrorCode).Replace("{1}", error.Restrictions[0] + "-" + error.Restrictions[1]);
		default:
			return "Unknown error.";
		}
	}

	/// <summary>
	/// On resume, a disabled start button means the opponent step had not finished. The manager is
	/// asked to drop its last prepare request, and Init runs again to redo the step.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(!pause && !buttonStart.enabled)
		{
			_gameEventManager.RemoveLastPrepareRequest();
			Init();
		}
	}

	/// <summary>
	/// Maps each event type to a popup prefab name. The eight consumable types share one popup, and
	/// any type not listed gets the default. Both callbacks are passed on unchanged.
	/// </summary>
	public static GameObject InstantiateEventDetailsPopup(EventType eventType, UIScreenStaticManager.DelegateCallback callbackActivate, UIScreenStaticManager.DelegateCallback callbackDeactivate)
	{
		switch (eventType)
		{
		case EventType.BET_RACE:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-BetRace", callbackActivate, callbackDeactivate);
		case EventType.BET_RACE_REACTION:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-BetRaceReaction", callbackActivate, callbackDeactivate);
		case EventType.CAREER:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Career", callbackActivate, callbackDeactivate);
		case EventType.TRAINING:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Training", callbackActivate, callbackDeactivate);
		case EventType.BATTLE:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Battle", callbackActivate, callbackDeactivate);
		case EventType.F2F:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-F2F", callbackActivate, callbackDeactivate);
		case EventType.TOURNAMENT:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Tournament", callbackActivate, callbackDeactivate);
		case EventType.RACE_SET:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-RacingSet", callbackActivate, callbackDeactivate);
		case EventType.RATING_LADDER:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-RatingLadder", callbackActivate, callbackDeactivate);
		case EventType.CLAN_F2F:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-ClanRace", callbackActivate, callbackDeactivate);
		case EventType.CONSUMABLE_ENGINE_UPG_KIT:
		case EventType.CONSUMABLE_FORCED_INDUCTION_KIT:
		case EventType.CONSUMABLE_CHIP_TUNING:
		case EventType.CONSUMABLE_TRANSMISSION_UPG_KIT:
		case EventType.CONSUMABLE_TIRE_PREP:
		case EventType.CONSUMABLE_CHASSIS_UPG_KIT:
		case EventType.CONSUMABLE_WEIGHT_REDUCTION_KIT:
		case EventType.CONSUMABLE_NITROUS_KIT:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Consumable", callbackActivate, callbackDeactivate);
		case EventType.TOURNAMENT_UNDERGROUND:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-TournamentUnderground", callbackActivate, callbackDeactivate);
		case EventType.RACE_SET_UNDERGROUND:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-RacingSetUnderground", callbackActivate, callbackDeactivate);
		default:
			return UIScreenStaticManager.InstantiateScreen("Popup-EventDetails-Default", callbackActivate, callbackDeactivate);
		}
	}
}
