/*
 * Coordinates editing of the current player car's customization and the purchases that go to the
 * server. CloneCustomization (or CheckClone) must run first: it keeps the original data, makes an
 * editable clone and re-applies it through the applier. Lazily built sub-managers share this
 * instance and record actions whose total price PurchaseCustomizationClone pays. Purchases,
 * renames and upgrades call the Client inside ErrorHandler.Execute, and a not-enough-funds popup
 * offers an alternative price when the profile cannot pay. Helpers also decide which cars and
 * assets can be bought.
 */
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using EVTELIX.Util;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class PurchaseManager : InjectTarget
{
	[Inject]
	private Client _client;
	[Inject]
	private Settings settings;
	[Inject]
	private ErrorHandler _errorHandler;

	// some data we need to apply customization
	private PlayerCar _playerCar;
	/// <summary>
	/// The data as it was at clone time; ResetToOriginal clones it again, and a successful purchase
	/// sets it to null.
	/// </summary>
	private CarCustomizationData _customizationDataOriginal;
	private CarCustomizationData _customizationData;
	private CarCustomizationApplier _customizationApplier;

	// internal sub-managers
	private PurchaseManagerActions _purchaseActions;
	private PurchaseManagerStockPaint _stockPaint;
	private PurchaseManagerCustomPaint _customPaint;
	private PurchaseManagerRims _rims;
	private PurchaseManagerTint _tint;
	private PurchaseManagerDecals _decals;

	/// <summary>
	/// Raised for the length of a Customize request; a purchase asked for meanwhile fails at once.
	/// </summary>
	private bool _purchasingInProgress = false; // a flag for allow me only 1 purchasing 

	// init customization manager
	public PlayerCar playerCar            { get { return _playerCar; } }
	public CarCustomizationData customizationOriginal { get { return _customizationDataOriginal; } } // the original data we use to edit UI state
	public CarCustomizationData customization { get { return _customizationData; } } // the current customization _customizationData
	public CarCustomizationApplier customizationApplier  { get { return _customizationApplier; } }

	/// <summary>
	/// True from CloneCustomization until a successful purchase runs DeleteClone; ResetToOriginal
	/// keeps it true.
	/// </summary>
	public bool IsCloned() { return (_customizationDataOriginal != null && _customizationData != null && _customizationApplier != null); }

	// sub-managers
	public PurchaseManagerActions purchaseActions { get { return _purchaseActions ?? (_purchaseActions = new PurchaseManagerActions(this)); } }
	public PurchaseManagerStockPaint stockPaint  { get { return _stockPaint ?? (_stockPaint = new PurchaseManagerStockPaint(this, settings)); } }
	public PurchaseManagerCustomPaint customPaint  { get { return _customPaint ?? (_customPaint = new PurchaseManagerCustomPaint(this, settings)); } }
	public PurchaseManagerRims rims  { get { return _rims ?? (_rims = new PurchaseManagerRims(this, settings)); } }
	public PurchaseManagerTint tint  { get { return _tint ?? (_tint = new PurchaseManagerTint(this, settings)); } }
	public PurchaseManagerDecals decals  { get { return _decals ?? (_decals = new PurchaseManagerDecals(this, settings)); } }
	public bool purchasingInProgress { get { return _purchasingInProgress; } } 

	// init customization: clone original and start UI editing
	public void CloneCustomization(PlayerCar pCar, CarCustomizationData custData, CarCustomizationApplier custApplier)
	{
		_playerCar                  = pCar;
		_customizationDataOriginal = custData;
		// Edits go to the clone, so the original stays untouched until a purchase or a reset.
		_customizationData = custData.Clone();
		_customizationApplier = custApplier;

		// Pending actions are cleared so that nothing from an earlier edit adds to the total
		// price.
		purchaseActions.Clear();
		ReApplyAll();
	}

	public void CheckClone(PlayerCar pCar, CarCustomizationData custData, CarCustomizationApplier custApplier)
	{
		if (!IsCloned())
		{
			CloneCustomization(pCar, custData, custApplier);
		}
	}

	public void PurchaseCustomizationClone(Action onSuccess, Action onFailure)
	{
		// An empty action list succeeds with no server call, and this check comes before the
		// in-progress check, so it succeeds even while a purchase is running.
		if (purchaseActions.Count == 0)
		{
			onSuccess();
		} else if (purchasingInProgress) {
			onFailure();
		} else {
			var price = purchaseActions.GetTotalPrice();
			// When the profile cannot pay: a premium shortfall shows the premium popup and fails;
			// otherwise the popup lets the user choose an alternative price, which is then paid.
			if (!price.IsEnough(settings.Profile))
			{
				if (! price.IsEnoughPremiumFunds(settings.Profile)) {
					UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
					onFailure();

				} else {
					UIScreenStaticManager.ShowNotEnoughPopup(price, playerCar.StockCar, null,
						priceAlternative =>
							{
							DoPurchase(priceAlternative, onSuccess, onFailure);
						}, onFailure);
				}
			} else {
				// no popup, good =)

				DoPurchase(price, onSuccess, onFailure);
			}

		}
	} 

	private void DoPurchase(Price price, Action onSuccess, Action onFailure)
	{
		// Both server callbacks lower the flag before calling the caller's callbacks.
		_purchasingInProgress = true;
		_errorHandler.Execute(delegate (Action<Exception> onError)
		                      {
			_client.Customize(settings.Profile.PlayerCars.CurrentCar,
			                  customization.ToThrift(),
			                  price,
			                  delegate()
			                  {
				_purchasingInProgress = false;
				// Dropping the clone makes IsCloned false, so the next CheckClone clones afresh.
				DeleteClone();
				onSuccess();
			},
			                  delegate(Exception exception)
			                  {
				_purchasingInProgress = false;
				onFailure();
				// The caller's failure callback runs first, then the error goes to the error
				// handler.
				onError(exception);
			});
			
		});
	}

	// cleanup customization
	private void DeleteClone()
	{
		purchaseActions.Clear();
		_customizationDataOriginal = null;
		_customizationData = null;
		_customizationApplier = null;
	}

	// clone original again, reset UI state and re-apply customization
	public void ResetToOriginal()
	{
		// Needs the original in place, so it only works while a clone exists; it discards edits
		// and pending actions and redraws the car.
		_customizationData = customizationOriginal.Clone();
		purchaseActions.Clear();
		ReApplyAll();
	}

	// starts editing application (baking textures, etc.) of customization _customizationData
	public void StartPaint()
	{
		StartPaint(customization);
	}

	public void StartPaint(CarCustomizationData customizationData)
	{
		// These pass-throughs need an applier, which is set only while a clone exists.
		customizationApplier.beginPaint(customizationData);
	}

	public void EndPaint()
	{
		customizationApplier.endPaint();
	}

	public void BeginDecalEdit()
	{
		customizationApplier.beginDecalEdit();
	}

	public void EndDecalEdit()
	{
		customizationApplier.endDecalEdit();
	}

	// re-apply all customization
	public void ApplyAll()
	{
		ApplyAll(customization);
	}

	public void ApplyAll(CarCustomizationData customizationData)
	{
		customizationApplier.applyAll(customizationData);
	}

	public void ApplyAllPaint()
	{
		ApplyAllPaint(customization);
	}
	public void ApplyAllPaint(CarCustomizationData customizationData)
	{
		customizationApplier.ApplyAllPaint(customizationData);
	}

	// re-apply all customization, must be inside startPaint/endPaint or something aggain baking (slower operation)
	public void ReApplyAll()
	{
		ReApplyAll(customization);
	}

	public void ReApplyAll(CarCustomizationData customizationData)
	{
		// Wraps applyAll in the paint bracket so the applier bakes; ApplyAll applies without it.
		StartPaint(customizationData);
		customizationApplier.applyAll(customizationData);
		EndPaint();
	}

	public void PurchaseCar(Car car, String newCarName, Price price, Action<PlayerCar> onSuccess, Action onError)
	{
		_errorHandler.Execute(delegate (Action<Exception> onFailure)
		                      {
			// On success the client's new PlayerCar goes straight to onSuccess; on error the
			// caller's onError runs before the error handler.
			_client.PurchaseCar(price, car.Id, newCarName,
			                	onSuccess,
			                    delegate(Exception exception)
			                    {
				onError();
				onFailure(exception);
			});
			
		});
	}

	public void RenameCar(string newName, Action onSuccess, Action onError)
	{
		_errorHandler.Execute(delegate (Action<Exception> onFailure)
		                      {
			_client.ChangePlayerCarName(settings.Profile.PlayerCars.CurrentCar,newName,
			                  onSuccess,
			                  delegate(Exception exception)
			                  {
				onError();
				onFailure(exception);
			});
			
		});
	}

	public void InstallUpgrade(Upgrade upgrade, Action onSuccess, Action onError, Action onCancel)
	{
		Price upgradePrice;
		// An upgrade already purchased or stock costs nothing, so an empty Price is used.
		if (upgrade.IsPurchasedUpgrade() || upgrade.IsStockUpgrade()) {
			// already purchased
			upgradePrice = new Price();
		}
		else
		{
			upgradePrice = upgrade.CalculatePrice();
		}

		// A price with consumables set calls for the mechanic; the flag is kept only when the
		// mechanic is missing or cooling down, so an available mechanic lets a payable upgrade
		// install directly.
		bool useMechanic = upgradePrice.__isset.consumables;
		// but hey! not all upgrades use mechanic and not all cars shuold update without mechanic
		if (useMechanic && !IsMemberSleeps())
			useMechanic = false;

		if (upgradePrice.IsEnough(settings.Profile) && !useMechanic)
		{
			DoInstallUpgrade(upgrade, upgradePrice, onSuccess, onError);
		}
		else
		{
			// The popup gets MECHANIC only when the mechanic is needed; a chosen alternative price
			// installs the upgrade, and cancelling calls onCancel.
			UIScreenStaticManager.ShowNotEnoughPopup(
				upgradePrice,
				upgrade.PlayerCar.StockCar,
				useMechanic ? CrewSpeciality.MECHANIC : (CrewSpeciality?)null,
				priceAlternative =>
				{
					DoInstallUpgrade(upgrade, priceAlternative, onSuccess, onError);
				},
				onCancel);
		}
	}

	private bool IsMemberSleeps() {
		var mechanic = settings.Profile.GetCrewMember(CrewSpeciality.MECHANIC);
		if (mechanic == null) 
			return true;
		// Example: last use 100 s before the current server time with a 300 s cooldown gives 100 <
		// 300, so the mechanic sleeps.
		bool hardSleeps = (settings.CurrentServerTime - DateUtils.FromUnixTimestamp(mechanic.LastUseTime)).TotalSeconds < mechanic.CooldownInSeconds;
		return hardSleeps;
	}

	private void DoInstallUpgrade(Upgrade upgrade, Price price, Action onSuccess, Action onError)
	{
		_errorHandler.Execute(delegate (Action<Exception> onFailure)
		                      {
			_client.Upgrade(upgrade,
			                price,
			                onSuccess,
			                delegate(Exception exception)
			                {
				onError();
				onFailure(exception);
			});
			
		});
	}

	private bool IsPurchaseForbidden(Car car)
	{
		// Forbidden only when the car must be unlocked for purchase and its id is not in the
		// profile's unlocked list.
		return car.BuyingUnlockable && !settings.Profile.CarsUnlockedForPurchase.Contains(car.Id);
	}
	
	public bool IsPurchaseForbidden(CustomizationAsset customizationAsset) 
	{
		return customizationAsset.BuyingUnlockable && !settings.Profile.CustomizationAssetsUnlockedForPurchase.Contains(customizationAsset.Id);
	}
	
	public bool IsPurchasable(Car car)
	{
		return settings.Profile.Locks.IsUnlocked(car) && !IsPurchaseForbidden(car);
	}

	public bool IsPurchaseForbiddenByAchievementLevel(Car car)
	{
		return IsPurchaseForbiddenByAchievementLevel(car.Id, settings.Config.CarsUnlocksByAchievementLevels);
	}
	
	public bool IsPurchaseForbiddenByAchievementLevel(CustomizationAsset customizationAsset)
	{
		return IsPurchaseForbiddenByAchievementLevel(customizationAsset.Id, settings.Config.CustomizationAssetsUnlocksByAchievementLevels);
	}

	private bool IsPurchaseForbiddenByAchievementLevel(int id, Dictionary<int, int> unlocksByAchievementLevels)
	{
		// With no profile, nothing is forbidden by level.
		if (settings.Profile == null) 
			return false;
		
		// Ids missing from the map need level 0; with required level 5 and achievement level 3, 3
		// < 5 forbids the purchase.
		int requiredLevel = (unlocksByAchievementLevels.ContainsKey(id) ? unlocksByAchievementLevels[id] : 0);
		
		return settings.Profile.AchievementLevel < requiredLevel;
	}
	
	public IEnumerable<Car> ShopCars 
	{
		get 
		{
			// Hides locked RACE-tier cars of any class other than SUPERCAR or EXOTIC; the query is
			// lazy, so the profile's locks are read again on each enumeration.
			return settings.Cars.Active.Where( c => !(c.Tier == Tier.RACE && c.Class != CarClass.SUPERCAR && c.Class != CarClass.EXOTIC && !settings.Profile.Locks.IsUnlocked(c)));
		}
	}
}
