/*
 * Builds the world map pins for the player's current car and opens an event's details popup when a
 * pin is chosen. On Start it indexes pin prefabs by child name and starts loading the car's
 * starter sound. It then either reloads events through the game event manager or spawns pins from
 * the events already on the car, and FixedUpdate keeps checking whether a reload is due. The
 * loading screen is hidden only after both the starter sound and a pin spawn have finished.
 * Choosing a pin sets the manager's current event, lets the career manager process it, then
 * creates the type-specific popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using static EVTELIX.Settings;
using EventType = EVTELIX.Network.Thrift.Model.EventType;
using Debug = UnityEngine.Debug;

public class MapPanel : MonoBehaviour
{
	public GameObject prefabsParent;

	#region Injects
	[Inject]
	private Settings settings;
	[Inject]
	private GameEventManager gameEventManager;
	[Inject]
	private CarAssetManager carAssetManager;
	[Inject]
	private CareerManager careerManager;
	[Inject]
	private FlurryAnalytics flurryAnalytics;
	#endregion

	/// <summary>
	/// Set after the first SpawnEvents; together with carLoaded it gates HideLoadingScreen.
	/// </summary>
	private bool eventsRefreshed;
	/// <summary>
	/// True while a LoadEvents request is in flight, so ShouldRefresh returns false and FixedUpdate
	/// does not start another.
	/// </summary>
	private bool refreshingEvents;
	private GameObject _defaultEventPinPrefab;
	private readonly List<GameObject> _buttons = new List<GameObject>();
	/// <summary>
	/// Blocks a second popup until the current popup's onDeactivated clears it.
	/// </summary>
	private bool _eventShowed;
	/// <summary>
	/// Index in _buttons of the pin that opened the current popup; RefreshCurrentEvent presses the
	/// pin at this index again.
	/// </summary>
	private int currentButton;
	private UIScreen currentPopup;

	#region Screens
	private UIScreen _mapMainScreen;
	/// <summary>
	/// Looked up by name on first use; the lookup is retried while it returns null.
	/// </summary>
	private UIScreen MapMainUIScreen
	{
		get
		{
			if(_mapMainScreen == null)
				_mapMainScreen = UIScreenStaticManager.GetUIScreen("Screen-MapMain");
			return _mapMainScreen;
		}
	}
	#endregion Screens

	/// <summary>
	/// A pin closer than this to an already spawned pin gets moved. The two caps below bound the
	/// random replacement point, e.g. x within -700..700 and y within -600..600.
	/// </summary>
	[SerializeField]
	private float minMinPinsDistance = 200f;
	[SerializeField]
	private float vertPinsPositionCap = 600f;
	[SerializeField]
	private float horPinsPositionCap = 700f;
	/// <summary>
	/// Starts true, so when no sound load is needed only eventsRefreshed gates the loading screen.
	/// </summary>
	private bool carLoaded = true;
	private readonly Dictionary<EventType, GameObject> eventPinPrefabs = new Dictionary<EventType, GameObject>();

	[Serializable]
	public class EventVisualData
	{
		public EventType Type;
		public GameObject Button;
	}

	/// <summary>
	/// Injection comes first because every later step reads the injected services.
	/// </summary>
	private void Start()
	{
		DependencyInjector.Inject(this);

		flurryAnalytics.LogEvent(FlurryEvents.Shown_WorldMap);

		LoadPinPrefabs();
		LoadStarterSoundForPopups();

		// When a reload is due, the loading screen is shown here and hidden later by
		// HideLoadingScreen. Otherwise pins are built straight from the events on the car.
		if (ShouldRefresh())
		{
			UIScreenStaticManager.ShowLoadingScreen();
			Refresh();
		}
		else
		{
			SpawnEvents();
		}
	}

	/// <summary>
	/// Polled every physics step to catch when a reload becomes due.
	/// </summary>
	private void FixedUpdate()
	{
		if(settings != null && settings.Profile != null && ShouldRefresh())
			Refresh();
	}

	public void Refresh()
	{
		refreshingEvents = true;

		// The callback spawns the new pins before clearing refreshingEvents.
		gameEventManager.LoadEvents(settings.Profile.PlayerCars.CurrentCar, delegate
		{
			SpawnEvents();
			refreshingEvents = false;
		});
	}

	private void LoadPinPrefabs()
	{
		eventPinPrefabs.Clear();

		// A child named "Default" becomes the fallback pin. Any other name must parse as an
		// EventType name, e.g. a child named "CAREER" maps to EventType.CAREER. Names that fail to
		// parse, and repeated names that make Add throw, are logged and skipped.
		foreach (Transform t in prefabsParent.transform)
		{
			if (t.name.Equals("Default"))
			{
				_defaultEventPinPrefab = t.gameObject;
			}
			else
			{
				try
				{
					var eventType = (EventType)Enum.Parse(typeof(EventType), t.name);
					eventPinPrefabs.Add(eventType, t.gameObject);
				}
				catch (Exception)
				{
					Debug.LogWarning("Pin prefab name [" + t.name + "] not in Thrift Enum EventType");
				}
			}
		}
	}

	/// <summary>
	/// All three conditions must hold: no load running, last sync missing or over an hour old, and
	/// the next activation time missing or already passed. For example, a sync 90 minutes ago with
	/// a passed activation time triggers a reload.
	/// </summary>
	private bool ShouldRefresh()
	{
		PlayerCar car = settings.Profile.PlayerCars.CurrentCar;

		return !refreshingEvents && IsLastSyncMoreThenHourAgo(car) && IsNextEventsActivationTimeReached(car);
	}

	private bool IsNextEventsActivationTimeReached(PlayerCar car)
	{
		return car.NextEventActivationTime == null || (car.NextEventActivationTime != null && settings.CurrentServerTime > car.NextEventActivationTime);
	}

	private bool IsLastSyncMoreThenHourAgo(PlayerCar car)
	{
		// Measured with the local clock, while the activation check compares against server time.
		return car.LastEventsSync == null || (DateTime.Now - (DateTime)car.LastEventsSync).TotalHours > 1;
	}

	/// <summary>
	/// Rebuilds the pins and clears the popup lock, then closes the current popup. It then replays
	/// a press on the pin at the same list index in the rebuilt list. This needs a popup opened
	/// earlier, since it uses currentPopup and currentButton.
	/// </summary>
	public void RefreshCurrentEvent()
	{
		SpawnEvents();
		_eventShowed = false;
		currentPopup.Deactivate();
		_buttons[currentButton].GetComponent<UIButtonShowEventDetails>().OnPressAnimated();
	}

	private void SpawnEvents()
	{
		// Old pins are destroyed first, so new positions are tested only against pins of this
		// spawn.
		_buttons.ForEach(Destroy);
		_buttons.Clear();

		if (settings.Profile.PlayerCars.CurrentCar.Events != null)
		{
			foreach (var gameEvent in settings.Profile.PlayerCars.CurrentCar.Events)
			{
				// Types without their own prefab use the "Default" child; if that is missing too,
				// a warning is logged.
				GameObject prefab = eventPinPrefabs.ContainsKey(gameEvent.Type) ? eventPinPrefabs[gameEvent.Type] : _defaultEventPinPrefab;

				if (prefab != null)
				{
					GameObject button = ObjectExtensions.Instantiate(prefab, transform);
					UIButtonShowEventDetails script = button.GetComponent<UIButtonShowEventDetails>();
					// Available events carry the event and no locked type; the locked loop below
					// sets only the type.
					script.GameEvent = gameEvent;
					script.LockedEventType = null;

					// Starts from the prefab's own position and moves it if it lands near an
					// earlier pin.
					button.transform.localPosition = GetPinPosition(prefab.transform.localPosition);
					button.SetActive(true);
					// The pin label is the localized enum name of the event type.
					button.GetComponentInChildren<UILabel>().text = Localization.instance.Get(gameEvent.Type.ToString());

					_buttons.Add(button);
				}
				else
				{
					Debug.LogWarning("Prefab for event [" + gameEvent.Type + "] not found");
				}
			}
		}

		if (settings.Profile.PlayerCars.CurrentCar.LockedEvents != null)
		{
			foreach (EventType eventType in settings.Profile.PlayerCars.CurrentCar.LockedEvents)
			{
				GameObject prefab = eventPinPrefabs.ContainsKey(eventType) ? eventPinPrefabs[eventType] : _defaultEventPinPrefab;

				if (prefab != null)
				{
					GameObject button = ObjectExtensions.Instantiate(prefab, transform);
					UIButtonShowEventDetails script = button.GetComponent<UIButtonShowEventDetails>();
					script.GameEvent = null;
					script.LockedEventType = eventType;

					button.transform.localPosition = GetPinPosition(prefab.transform.localPosition);
					button.SetActive(true);
					button.GetComponentInChildren<UILabel>().text = Localization.instance.Get(eventType.ToString());

					_buttons.Add(button);
				}
				else
				{
					Debug.LogWarning("Prefab for event [" + eventType + "] not found");
				}
			}
		}

		// Set before HideLoadingScreen so the gate can pass once the car sound is ready.
		eventsRefreshed = true;
		
		HideLoadingScreen();
		careerManager.ForceMessages();
	}

	/// <summary>
	/// Starts at the prefab's position. While that point lies within minMinPinsDistance of any
	/// spawned pin, it picks a random point within the caps (z is 0) and tests again. After 20
	/// random tries the last point is returned without a further check.
	/// </summary>
	private Vector3 GetPinPosition(Vector3 defaultPosition)
	{
		Vector3 position = defaultPosition;
		bool collision = _buttons.Any(existedButton => Vector3.Distance(position, existedButton.transform.localPosition) < minMinPinsDistance);
		int tryCount = 0;

		while (collision && tryCount < 20)
		{
			collision = _buttons.Any(existedButton => Vector3.Distance(position, existedButton.transform.localPosition) < minMinPinsDistance);

			if (collision)
			{
				var offsetX = UnityEngine.Random.Range(-horPinsPositionCap, horPinsPositionCap);
				var offsetY = UnityEngine.Random.Range(-vertPinsPositionCap, vertPinsPositionCap);
				position = new Vector3(offsetX, offsetY, 0);
				tryCount++;
			}
		}

		return position;
	}

	/// <summary>
	/// Skipped when StarterSound already uses this car's asset. Otherwise carLoaded stays false
	/// until the garage prefab has loaded and set up the sound, and then the loading screen gate is
	/// checked again.
	/// </summary>
	private void LoadStarterSoundForPopups()
	{
		PlayerCar car = settings.Profile.PlayerCars.CurrentCar;
		if (car.AssetName == StarterSound.assetName)
			return;
		
		carLoaded = false;

		carAssetManager.LoadGarageCarPrefab(car.AssetName, delegate(CarGarage prefab)
		{
			StarterSound.setupStarterSound(prefab);
			carLoaded = true;
			HideLoadingScreen();
			
		});
	}

	/// <summary>
	/// Called from both the spawn path and the sound load, so whichever finishes last hides the
	/// screen.
	/// </summary>
	private void HideLoadingScreen()
	{
		if(carLoaded && eventsRefreshed)
			UIScreenStaticManager.HideLoadingScreen();
	}

	/// <summary>
	/// Ignored while a popup is open. Stores the pin's index, which is -1 from IndexOf if the
	/// button is not a spawned pin, and makes the event current before the career manager processes
	/// it.
	/// </summary>
	public void ShowEventDetailsPopup(GameEvent gameEvent, GameObject button)
	{
		if (_eventShowed)
			return;
		_eventShowed = true;

		currentButton = _buttons.IndexOf(button);

		gameEventManager.CurrentEvent = gameEvent;
		careerManager.ProcessBeforeRace(gameEventManager.CurrentEvent, OnProcessedBeforeRace);
	}

	/// <summary>
	/// When the main map screen is active it is deactivated first and the popup is created in its
	/// completion callback; otherwise the popup is created at once.
	/// </summary>
	private void OnProcessedBeforeRace()
	{
		if (MapMainUIScreen != null && MapMainUIScreen.activated)
			MapMainUIScreen.Deactivate(InstantiatePopup);
		else
			InstantiatePopup();
	}

	/// <summary>
	/// The popup's deactivation clears _eventShowed, which lets the next pin press open a popup.
	/// </summary>
	private void InstantiatePopup()
	{
		var popup = GameEventDetailsScreen.InstantiateEventDetailsPopup(gameEventManager.CurrentEvent.Type, null, null);
		
		currentPopup = popup.GetComponent<UIScreen>();
		currentPopup.onDeactivated = delegate
		{
			_eventShowed = false;
		};
	}
}
