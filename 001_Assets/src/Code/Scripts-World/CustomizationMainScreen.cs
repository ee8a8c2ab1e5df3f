/*
 * Drives the main customization screen. Once the car is loaded it clones the current car's
 * customization into the purchase manager. It then shows a confirm panel priced at the total of
 * the pending purchase actions, or a plain back button when nothing is pending. Confirm checks
 * premium funds, builds an analytics record of what changed and starts the purchase; on success it
 * completes the record and refreshes the panel. Cancel resets the clone to the original, back
 * loads the garage scene, and the cart popup disables the option buttons while it is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizationMainScreen : AbstractCustomizationScreen
{
	public GameObject buttonViewCart;
	public string cartPopupName;
	public UIButtonAnimationColorScaleList[] buttons;
	public UnlockableButton[] buttonsLock;
	private bool _cartBlocked;
	private BackOrConfirmPanelController _backOrConfirmPanel;
	/// <summary>
	/// Analytics entries for one purchase, filled before the purchase starts and completed in
	/// OnPurchaseSuccess.
	/// </summary>
	private List<string> _flurryData;
	
	protected override void OnEnvironmentReady()
	{
		flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_Main);
		_backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
		_backOrConfirmPanel.onBack = OnBackPressed;
		_backOrConfirmPanel.onConfirm = OnConfirmPressed;
		_backOrConfirmPanel.onCancel = OnCancelPressed;
		foreach (var button in buttons)
		{
			button.OnAnimationStarted = OnButtonsPressed;
		}
		CheckActions();
		CheckForRaceRims();
	}
	
	private void CheckForRaceRims()
	{
		bool rimsLocked = _settings.Profile.PlayerCars.CurrentCar.RimsLocked;
		// Slot 3 of both button arrays is treated as the rims button; a car with locked rims gets
		// its lock pinned shut and the button disabled.
		buttonsLock[3].neverUnlock = rimsLocked;
		bool rimsCanBeUnlocked = buttonsLock[3].LockCheck();
		if (rimsLocked || !rimsCanBeUnlocked)
		{
			buttons[3].Disable();
		}
		else
		{
			buttons[3].Enable();
		}
	}
	
	private void OnButtonsPressed(GameObject buttonGO)
	{
		// Once any listed button starts its animation this stays true, and from then on
		// OnViewCartPressed does nothing.
		_cartBlocked = true;
	}
	
	private void Update()
	{
		if (!activated)
		{
			return;
		}
		// This is polled every frame, so cloning waits until the environment has a car; IsCloned
		// limits it to a single clone, after which the panel is refreshed.
		if (!_purchaseManager.IsCloned() && _garageManager.GetEnvironment<CustomizationEnvironment>().CurrentCar != null)
		{
			CarCustomizationData carod = _settings.Profile.PlayerCars.CurrentCar.CustomizationData;
			CarCustomizationApplier applier = _garageManager.GetEnvironment<CustomizationEnvironment>().CurrentCar.CustomizationApplier;
			_purchaseManager.CloneCustomization(_settings.Profile.PlayerCars.CurrentCar, carod, applier);
			CheckActions();
		}
	}
	
	/// <summary>
	/// Shows the cart button and a priced confirm only when a clone exists and has at least one
	/// pending action. The null checks let this run before the panel is looked up, or on a screen
	/// with no cart button.
	/// </summary>
	private void CheckActions()
	{
		if (_purchaseManager.IsCloned() && _purchaseManager.purchaseActions.Count > 0)
		{
			if (buttonViewCart != null)
			{
				buttonViewCart.SetActive(true);
			}
			if (_backOrConfirmPanel != null)
			{
				EVTELIX.Network.Thrift.Model.Price totalPrice = _purchaseManager.purchaseActions.GetTotalPrice();
				_backOrConfirmPanel.ShowConfirm(totalPrice);
				uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
			}
		}
		else
		{
			if (buttonViewCart != null)
			{
				buttonViewCart.SetActive(false);
			}
			if (_backOrConfirmPanel != null)
			{
				_backOrConfirmPanel.ShowBack();
				uiScreen.backButton = _backOrConfirmPanel.buttonBack;
			}
		}
	}
	
	private void OnViewCartPressed()
	{
		if (_cartBlocked)
		{
			return;
		}
		// Buttons with no lock, or whose lock check passes, are disabled while the cart is open;
		// buttonsLock must be at least as long as buttons.
		for (int i = 0; i < buttons.Length; i++)
		{
			UIButtonAnimationColorScaleList b = buttons[i];
			UnlockableButton bl = buttonsLock[i];
			if (bl == null || bl.LockCheck())
			{
				b.Disable();
			}
		}
		buttonViewCart.SetActive(false);
		UIScreenStaticManager.InstantiateScreen(cartPopupName, null, OnCartDeactivated);
	}
	
	private void OnCartDeactivated(UIScreen screen)
	{
		// Re-enables the same set of buttons that opening the cart disabled, then refreshes the
		// panel to reflect any changes made in the cart.
		for (int i = 0; i < buttons.Length; i++)
		{
			UIButtonAnimationColorScaleList b = buttons[i];
			UnlockableButton bl = buttonsLock[i];
			if (bl == null || bl.LockCheck())
			{
				b.Enable();
			}
		}
		CheckActions();
	}
	
	private void OnCancelPressed()
	{
		_purchaseManager.ResetToOriginal();
		CheckActions();
	}
	
	private void OnConfirmPressed()
	{
		EVTELIX.Network.Thrift.Model.Price totalPrice = _purchaseManager.purchaseActions.GetTotalPrice();
		// Only premium funds are checked here; if they fall short, a popup opens and nothing is
		// bought.
		if (totalPrice.IsEnoughPremiumFunds(_settings.Profile))
		{
			_flurryData = new List<string>();
			_flurryData.Add("carAssetName:" + _purchaseManager.playerCar.AssetName);
			_flurryData.Add("carModelName:" + _purchaseManager.playerCar.ModelName);
			_flurryData.Add("careerStage:" + _settings.Profile.CareerStage);
			_flurryData.Add("cashBeforeGroup:" + flurryEvents.GetCashGroup(_settings.Profile.Funds));
			_flurryData.Add("cashPremiumBeforeGroup:" + flurryEvents.GetCashGroup(_settings.Profile.PremiumFunds));
			_flurryData.Add("totalPriceGroup:" + flurryEvents.GetCashGroup(totalPrice.Amount));
			_flurryData.Add("totalPricePremiumGroup:" + flurryEvents.GetCashGroup(totalPrice.PremiumAmount));
			// Each change type logs '-' when it has no action and the current ID otherwise; adding
			// string.Empty turns the ID into text.
			_flurryData.Add("changedTint:" + ((!_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.Tint)) ? "-" : (_purchaseManager.tint.GetCurrentTintID() + string.Empty)));
			_flurryData.Add("changedRims:" + ((!_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.Rims)) ? "-" : (_purchaseManager.rims.GetCurrentRimsID() + string.Empty)));
			_flurryData.Add("changedStockPaint:" + ((!_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.StockPaint)) ? "-" : (_purchaseManager.stockPaint.GetCurrentStockPaintID() + string.Empty)));
			// The changed custom paint parts are joined into one entry, such as
			// 'changedCustomPaint:DOORS,HOOD'.
			if (_purchaseManager.purchaseActions.HaveCustomPaintActions())
			{
				List<string> l2 = new List<string>();
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_ALL))
				{
				    l2.Add("ALL");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_DOORS))
				{
				    l2.Add("DOORS");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_FRONT_BUMPER))
				{
				    l2.Add("FRONT_BUMPER");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_HOOD))
				{
				    l2.Add("HOOD");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_MIRRORS))
				{
				    l2.Add("MIRRORS");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_REAR_BUMPER))
				{
				    l2.Add("REAR_BUMPER");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_SPOILER))
				{
				    l2.Add("SPOILER");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_TOP))
				{
				    l2.Add("TOP");
				}
				if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_TRUNK))
				{
				    l2.Add("TRUNK");
				}
				_flurryData.Add("changedCustomPaint:" + string.Join(",", l2.ToArray()));
			}
			else
			{
				_flurryData.Add("changedCustomPaint:-");
			}
			// Decals record only whether any changed, as '+' or '-'.
			_flurryData.Add("changedDecals:" + ((!_purchaseManager.purchaseActions.HaveDecalActions()) ? "-" : "+"));
			_purchaseManager.PurchaseCustomizationClone(OnPurchaseSuccess, OnPurchaseFailure);
		}
		else
		{
			UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
		}
	}
	
	private void OnBackPressed()
	{
		UIScreenStaticManager.LoadScene("Garage");
	}
	
	private void OnPurchaseSuccess()
	{
		// These after-purchase cash groups pair with the before-purchase groups recorded in
		// OnConfirmPressed.
		_flurryData.Add("cashAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.Funds));
		_flurryData.Add("cashPremiumAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.PremiumFunds));
		flurryAnalytics.LogEvent(FlurryEvents.Car_Customized, _flurryData.ToArray(), false);
		CheckActions();
	}
	
	/// <summary>
	/// A failure changes nothing here: the pending actions stay, and the next confirm builds a new
	/// record.
	/// </summary>
	private void OnPurchaseFailure()
	{
	}
}
