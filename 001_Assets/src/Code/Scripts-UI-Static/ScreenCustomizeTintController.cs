/*
 * Runs the tint step of car customization. It prepares the purchase clone of the current car and
 * builds the swatch list. It keeps a back/confirm panel in step with whether the chosen tint
 * differs from the original. Swatch presses reach SetTint through the list, the reset and stock
 * actions call ResetTint and StockTint, and every one of these ends in CheckConfirm.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCustomizeTintController : AbstractCustomizationScreen
{
	public ScreenCustomizeTintsList tintsList;
	private BackOrConfirmPanelController _backOrConfirmPanel;
	public CustomizationCameraPlacer cameraPlacer;
	
	protected override void OnEnvironmentReady()
	{
		flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_Tint);
		_backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
		// Back and confirm both go to the main customization screen and keep the tint in the
		// purchase clone; only cancel undoes it.
		_backOrConfirmPanel.onBack = OnConfirmPressed;
		_backOrConfirmPanel.onConfirm = OnConfirmPressed;
		_backOrConfirmPanel.onCancel = OnCancelPressed;
		CarCustomizationData carod = environment.CurrentPlayerCar.CustomizationData;
		CarCustomizationApplier applier = environment.CurrentCar.CustomizationApplier;
		// The clone must exist before the list is built and marked, because both read the purchase
		// manager's car and tint state.
		_purchaseManager.CheckClone(environment.CurrentPlayerCar, carod, applier);
		tintsList.InitList();
		tintsList.MarkByID(_purchaseManager.tint.GetCurrentTintID());
		CheckConfirm();
		cameraPlacer.PlaceCamera();
	}
	
	public void SetTint(int tintID)
	{
		_purchaseManager.tint.ApplyTint(tintID);
		_backOrConfirmPanel.PlayFX();
		CheckConfirm();
	}
	
	public void ResetTint()
	{
		_purchaseManager.tint.ResetTintToOriginal();
		tintsList.MarkByID(_purchaseManager.tint.GetCurrentTintID());
		CheckConfirm();
	}
	
	public void StockTint()
	{
		_purchaseManager.tint.ApplyTint(null);
		_backOrConfirmPanel.PlayFX();
		tintsList.MarkByID(_purchaseManager.tint.GetCurrentTintID());
		CheckConfirm();
	}
	
	private void CheckConfirm()
	{
		if (_purchaseManager.tint.GetCurrentTintID() != _purchaseManager.tint.GetOriginalTintID())
		{
			// The price comes from the stock tint whose ID matches; an ID with no matching stock
			// tint falls through to a confirm with a null price.
			foreach (var st in _purchaseManager.playerCar.StockCar.Customizations.StockTints)
			{
				if (st.Id == _purchaseManager.tint.GetCurrentTintID())
				{
					Price price = _settings.GetPrice(st.PriceId);
					_backOrConfirmPanel.ShowConfirm(price);
					uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
					return;
				}
			}
			_backOrConfirmPanel.ShowConfirm(null);
			uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
		}
		else
		{
			_backOrConfirmPanel.ShowBack();
			uiScreen.backButton = _backOrConfirmPanel.buttonBack;
		}
	}
	
	private void OnCancelPressed()
	{
		ResetTint();
	}
	
	private void OnConfirmPressed()
	{
		GameObject prefab = _uiAssetManager.GetPrefab("Screen-Customization");
		UIScreenStaticManager.ChangeScreen(gameObject, prefab);
	}
}
