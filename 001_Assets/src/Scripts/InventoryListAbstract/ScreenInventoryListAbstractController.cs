/*
 * Base screen for an inventory list. On activation it clears the item details panel and the list
 * selection. Every slot-purchase overload funnels into the list overload, which sizes the price,
 * checks the profile's funds and may route through a shortage popup. It then ends in DoPurchase,
 * whose result resets the screen through OnPurchased.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

public class ScreenInventoryListAbstractController : UIScreenAbstractController {
	[Inject]
	protected EVTELIX.Settings _settings;
	[Inject]
	protected EVTELIX.Network.Client _client;
	
	
	[SerializeField]
	protected ElementInventoryItemsList ItemsList;
	private ElementInventoryItemInfo _itemInfo;
	/// <summary>
	/// Looked up once among the screen's children and cached, so later reads reuse the same panel.
	/// </summary>
	protected ElementInventoryItemInfo ItemInfo
	{
		get
		{
			if (_itemInfo == null)
			{
				_itemInfo = gameObject.GetFirstChildrenByType<ElementInventoryItemInfo>();
			}
			
			return _itemInfo;
		}
	}
	
	protected override void OnActivated()
	{
		Init();
	}
	
	protected virtual void Init()
	{
		ItemInfo.Blank();
		ItemsList.SelectNone();
	}
	
	public virtual void ShowItemInfo(ElementInventoryItem item)
	{
		ItemInfo.Init(item);
	}
	
	public virtual void PurchaseSlot()
	{
		PurchaseSlot((List<InventoryItem>)null);
	}
	
	public virtual void PurchaseSlot (ElementInventoryItem screenItem)
	{
		// Only elements of the purchase-slot kind lead to a purchase; any other element is
		// ignored.
		if (screenItem.Type == ElementInventoryItem.ItemType.Purchase_Slot)
		{
			PurchaseSlot(screenItem.InventoryItem);
		}
	}
	
	public virtual void PurchaseSlot (InventoryItem item)
	{
		if (item == null)
		{
			PurchaseSlot((List<InventoryItem>)null);
		}
		else
		{
			PurchaseSlot(new List<InventoryItem>{ item });
		}
	}
	
	public virtual void PurchaseSlot(List<InventoryItem> itemsList)
	{
		// A null list buys one slot. A list of three items buys three, so the slot price is
		// multiplied by 3 and pending holds their three ids. An empty list gives quantity 0 and
		// leaves pending null.
		int quantity = (itemsList != null) ? itemsList.Count : 1;
		Price price = _settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID);
        if (quantity != 1)
        {
			price.Multiply(quantity);
        }
		
		List<int> pending = null;
		if (itemsList != null)
		{
			foreach (InventoryItem inventoryItem in itemsList)
			{
				if (pending == null)
				{
					pending = new List<int>();
				}
				
				pending.Add(inventoryItem.Id);
			}
		}
		
		if (!price.IsEnough(_settings.Profile))
		{
			if (!price.IsEnoughPremiumFunds(_settings.Profile))
			{
				UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
			}
			else
			{
				// When premium funds suffice but the price cannot be paid as is, the popup offers
				// an alternative price, and the purchase goes ahead with that price.
				UIScreenStaticManager.ShowNotEnoughPopup(price, _settings.Profile.PlayerCars.CurrentCar.StockCar, null, delegate(Price priceAlternative) {
					DoPurchase(priceAlternative, quantity, pending);
				});
			}
		}
		else
		{
			DoPurchase(price, quantity, pending);
		}
	}
	
	protected virtual void DoPurchase (Price price, int quantity, List<int> pending)
	{
		// Success and failure both end in OnPurchased, so the screen is re-initialised either way.
		_client.PurchaseSlots(quantity, price, pending, OnPurchased, delegate(Exception exception) {			
			OnPurchased();
		});
	}
	
	protected virtual void OnPurchased()
	{
		Init();
	}
}
