/*
 * Lists the race's award items in an inventory popup and lets the player buy extra slots with
 * premium currency. A slot purchase first records which list entry started it, then asks for
 * confirmation at the slot price times the item count. After a purchase, an entry carrying an
 * upgrade blueprint is removed from the list and credited to the race statistics.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenAwardsPopupController : ScreenInventoryListAbstractController
{
	private ElementInventoryItem _purchasingScreenItem;
	
	protected override void OnActivated()
	{
		Init();
	}

	protected override void Init()
	{
		base.Init();

		// Sets the shared result-screen flag that records that the awards popup was opened.
		AbstractResultScreenController.AwardsButtonPressed = true;
		ItemsList.InitAwards();
		ItemsList.SelectFirst();
	}

	private void OnSellPressed()
	{
		UIScreenStaticManager.Alert(Localization.instance.Get("notImplemented"));
	}

	public override void PurchaseSlot(ElementInventoryItem screenItem)
	{
		if (screenItem.Type == ElementInventoryItem.ItemType.Purchase_Slot &&
		    screenItem.InventoryItem != null)
		{
			_purchasingScreenItem = screenItem;
			PurchaseSlot(screenItem.InventoryItem);
		}
	}

	public override void PurchaseSlot(List<InventoryItem> itemsList)
	{
		// Does nothing unless an entry was recorded first, so only purchases started through the
		// entry overload go ahead.
		if (_purchasingScreenItem == null)
		{
			return;
		}
		
		// A null list is priced as one slot; three items multiply the base slot price by three.
		int count = itemsList != null ? itemsList.Count : 1;

		Price price = _settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID);

		if (count != 1)
		{
			price.Multiply(count);
		}
		
		UIScreenStaticManager.ConfirmPremiumPrice(Localization.instance.Get("labelConfirmBuySlot"),
			Localization.instance.Get("labelYes"), 
			Localization.instance.Get("labelNo"),
			price.PremiumAmount, 
			delegate()
			{
				base.PurchaseSlot(itemsList);
			}, 
			delegate() 
			{
				// Declining clears the recorded entry, so OnPurchased has nothing to act on.
				_purchasingScreenItem = null;
			});
	}

	protected override void OnPurchased()
	{
		// Only blueprint items are removed and collected; for any other item the entry stays
		// recorded.
		if (_purchasingScreenItem.InventoryItem.__isset.upgradeBlueprint)
		{
			ItemsList.RemoveItem(_purchasingScreenItem);
			
			Race.PlayerStatistics.CollectBlueprint(_purchasingScreenItem.InventoryItem);
			
			_purchasingScreenItem = null;
		}
	}

	private void OnAcceptPressed()
	{
		uiScreen.Deactivate();
	}
}
