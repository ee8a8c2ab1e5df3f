/*
 * Displays a car's brand logo, name, model name and class/tier for either a player-owned car or a
 * stock car. Each public Sync overload funnels into one private Sync that fills the labels. While
 * a player car is shown, Update resyncs it whenever its name differs from the cached one, which
 * picks up renames. For player cars, Sync also decides whether the mechanic transition button is
 * shown. The transition and inventory buttons open popups and resync from the callback passed to
 * InstantiateScreen.
 */
using UnityEngine;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

public class ScreenPlayerCurrentCarInfo : MonoBehaviour
{
	[Inject]
	private EVTELIX.Settings _settings;
	[Inject]
	private CarAssetManager _carAssetManager;
	[Inject]
	private TransitionHelper transitionHelper;

	public UITexture textureBrandLogo;
	public UILabel labelCarName;
	public UILabel labelCarModelName;
	public ScreenClassTierElement classTierElement;

	private PlayerCar _playerCar;
	private Car _stockCar;
	public GameObject buttonTransition;

	public DelegateCallback onTransitioned;

	public delegate void DelegateCallback();

	string _cachedCarName = string.Empty;

	void Awake()
	{
		DependencyInjector.Inject(this);
	}

	void Start()
	{
		buttonTransition.SetActive(false);
		// In the Shop scene nothing is synced automatically, so the caller must call a Sync
		// overload.
		if (!Application.loadedLevelName.Equals("Shop"))
		{
			Sync(_settings.Profile.PlayerCars.CurrentCar);
		}
	}

	void Update()
	{
		// The cached name is the name last drawn, so a rename made elsewhere triggers exactly one
		// resync.
		if (_playerCar != null && _cachedCarName != _playerCar.Name)
		{
			this.Sync(_playerCar);
		}
	}

	public void ReSync()
	{
		if (_playerCar != null)
		{
			Sync(_playerCar);
		}
		else if (_stockCar != null)
		{
			Sync(_stockCar);
		}
	}

	public void Sync(EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		_playerCar = playerCar;
		// A null car clears the tracked player car but leaves the labels and the button as they
		// were.
		if (_playerCar == null)
		{
			return;
		}

		Sync(_playerCar.BrandName, _playerCar.Name, _playerCar.ModelName, _playerCar.ClassId, _playerCar.Tier);


		UIScreen parent = UIScreenStaticManager.GetGameObjectParentUIScreen(gameObject);
		// The button stays hidden while the mechanic popup hosts this element or is already
		// visible, so it can't open again from inside itself.
		bool isPopupMechanicActive = (parent != null && parent.name.Equals("Popup-CrewMember-Mechanic")) || UIScreenStaticManager.IsScreenVisible("Popup-CrewMember-Mechanic");

		bool isStartScreen = Application.loadedLevelName.Equals("Start");

		// All four conditions must hold: a transition is available, the scene is not Start, the
		// mechanic popup is not active, and the mechanic content is unlocked.
		buttonTransition.SetActive(
			transitionHelper.IsTransitionAvailable(this._playerCar) &&
			!isStartScreen &&
			!isPopupMechanicActive &&
			this._settings.Profile.Locks.IsUnlocked(UnlockableContent.CREW_MECHANIC));
	}

	public void Sync(EVTELIX.Cars.Car stockCar)
	{
		// Clearing the player car stops Update from tracking renames and makes ReSync use the
		// stock car.
		_playerCar = null;
		_stockCar = stockCar;
		// A stock car has no custom name, so only the model name is shown.
		Sync(_stockCar.BrandName, null, _stockCar.ModelName, _stockCar.ClassId, _stockCar.Tier);
	}

	private void Sync(string brandName, string carName, string carModelName, int classID, Tier tier)
	{
		if (this.textureBrandLogo != null)
		{
			Texture2D brandLogo = _carAssetManager.GetBrandLogo(brandName);
			// With no logo for the brand, the texture object is hidden instead of showing a stale
			// one.
			if (brandLogo != null)
			{
				this.textureBrandLogo.gameObject.SetActive(true);
				this.textureBrandLogo.mainTexture = brandLogo;
			}
			else
			{
				this.textureBrandLogo.gameObject.SetActive(false);
			}
		}

		this._cachedCarName = carName;

		// Without a custom name, the model name takes the main label at y = -64 and the model
		// label is emptied. With one, the name moves up to -46 and the model name sits below it at
		// -85.
		if (string.IsNullOrEmpty(this._cachedCarName))
		{
			if (this.labelCarName != null)
			{
				this.labelCarName.text = carModelName;
				SetLabelYPos(this.labelCarName, -64f);
			}
			if (this.labelCarModelName != null)
			{
				this.labelCarModelName.text = string.Empty;
			}
		}
		else
		{
			if (this.labelCarName != null)
			{
				this.labelCarName.text = this._cachedCarName;
				SetLabelYPos(this.labelCarName, -46f);
			}
			if (this.labelCarModelName != null)
			{
				this.labelCarModelName.text = carModelName;
				SetLabelYPos(this.labelCarModelName, -85f);
			}
		}

		if (this.classTierElement != null)
		{
			this.classTierElement.Init(classID, tier);
		}
	}

	private void SetLabelYPos(UILabel label, float yPos)
	{
		Vector3 pos = label.transform.localPosition;
		pos.y = yPos;
		label.transform.localPosition = pos;
	}

	void OnTransitionPressed()
	{
		// Prevents a second mechanic popup from opening on top of a visible one.
		if (UIScreenStaticManager.IsScreenVisible("Popup-CrewMember-Mechanic"))
			return;

		UIScreenStaticManager.InstantiateScreen(
			"Popup-CrewMember-Mechanic",
			null, screen =>
		{
			// Resyncs because the mechanic popup can change what transition is available for the
			// car.
			Sync(_playerCar);

			if (this.onTransitioned != null)
			{
				this.onTransitioned();
			}
		});
	}

	void OnInventoryPressed()
	{
		if (UIScreenStaticManager.IsScreenVisible("Popup-Inventory"))
			return;

		UIScreenStaticManager.InstantiateScreen("Popup-Inventory", null, screen => Sync(_playerCar));
	}
}
