/*
 * Concrete inventory screen whose list content and title follow the static Category, with a sell
 * flow and a back/confirm panel added on top of the base screen. Slot purchases through the
 * parameterless and single-item overloads first pass a premium-price confirmation before reaching
 * the base purchase. Selecting an item shows its details and a sell button. Selling hides the list
 * until the sell dialogue finishes or Back is pressed, and Init restores everything.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;

public class ScreenInventoryListController : ScreenInventoryListAbstractController {
	/// <summary>
	/// Read on activation and in Init, it picks the list variant and the title key; for example,
	/// Consumables gives "labelConsumablesItemsGroupTitle".
	/// </summary>
	public static InventoryCategory Category = InventoryCategory.Unknown;
	
	[SerializeField]
	protected UILabel GroupTitleLabel;

	[SerializeField]
	private GameObject MechanicGO;

	private BackOrConfirmPanelController backOrConfirm;
	protected BackOrConfirmPanelController BackOrConfirm
	{
		get
		{
			if (backOrConfirm == null)
			{
				// The callbacks are wired only when the panel is first found, because the cached
				// reference skips this block afterwards.
				backOrConfirm = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
				if (backOrConfirm != null)
				{
					backOrConfirm.onBack = OnBOCBackPressed;
					backOrConfirm.onConfirm = OnBOCConfirmPressed;
					backOrConfirm.onCancel = OnBOCCancelPressed;
				}
			}
			
			return backOrConfirm;
		}
	}
	
	[SerializeField]
	private GameObject ListGO;
	
	[SerializeField]
	private ElementItemSellDialogue SellDialogue;
	
	protected override void OnActivated()
	{
		ShowBack();
		
		GroupTitleLabel.text = Localization.instance.Get("label" + Category.ToString() + "ItemsGroupTitle");
		
		base.OnActivated();
	}
	
	/// <summary>
	/// Repeats the base resets itself rather than calling base.Init, and also brings back the list
	/// and mechanic and hides the sell dialogue.
	/// </summary>
	protected override void Init()
	{
		if (Category == InventoryCategory.Consumables)
		{
			ItemsList.InitConsumables();
		}
		else if (Category == InventoryCategory.Blueprints)
		{
			ItemsList.InitBlueprints();
		}
		else
		{
			ItemsList.InitAll();
		}
		
		ListGO.SetActive(true);
		MechanicGO.SetActive(true);
		
		ItemInfo.Blank();
		ItemsList.SelectNone();
		SellDialogue.Hide();
		
	}
	
	public override void ShowItemInfo(ElementInventoryItem item)
	{
		base.ShowItemInfo(item);
		
		// The mechanic stays visible only while the info panel is blank.
		MechanicGO.SetActive(ItemInfo.IsBlank);
		
		ItemInfo.EnableSellButton(OnSellPressed);
		
		ShowBack();
		
	}
	
	private void OnSellPressed(InventoryItem item)
	{
		ItemInfo.DisableSellButton();
		SellDialogue.Show();
		// Init is the dialogue's completion callback, so the whole screen resets once selling
		// ends.
		SellDialogue.Init(item, Init);
		ListGO.SetActive(false);
	}
	
	public override void PurchaseSlot ()
	{
		ShowConfirm(_settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID));
		
	}
	
	public override void PurchaseSlot (InventoryItem item)
	{
		ShowConfirm(_settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID));
		
	}
	
	protected void ShowBack()
	{
		uiScreen.backButton = BackOrConfirm.ShowBack();
	}
	
	protected void ShowFX()
	{
		BackOrConfirm.PlayFX();
	}
	
	protected void ShowConfirm(Price price)
	{
		ShowBack();
		
		UIScreenStaticManager.ConfirmPremiumPrice(Localization.instance.Get("labelConfirmBuySlot"), Localization.instance.Get("labelYes"), Localization.instance.Get("labelNo"), price.PremiumAmount,
			delegate ()
			{
				// Calls the base list overload directly, buying one slot with no pending items
				// without going back through this class's confirmation overrides.
				base.PurchaseSlot((List<InventoryItem>)null);
			}
		);
		
	}
	
	protected virtual void OnBOCBackPressed()
	{
		// Back first closes an open sell dialogue and restores the list; only a second Back leaves
		// the screen.
		if (SellDialogue.Showed)
		{
			ListGO.SetActive(true);
			SellDialogue.Hide();
			ItemInfo.EnableSellButton(OnSellPressed);
			
		}
		else
		{
			this.uiScreen.Deactivate();
		}
	}
	
	protected virtual void OnBOCConfirmPressed()
	{
		ShowBack();
		PurchaseSlot((List<InventoryItem>)null);
	}
	
	protected virtual void OnBOCCancelPressed()
	{
		ShowBack();
	}
	
}
