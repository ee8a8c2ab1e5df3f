/*
 * Ties a category title, the card grid, an item info panel, a sell dialogue and slot purchasing
 * together into one inventory section. Init with a category stores it, fills the grid through the
 * matching ElementInventoryItemsList method, then blanks the info panel, clears selection and
 * hides the dialogue. The parameterless Init and the network callbacks reuse the stored category
 * to rebuild after a sale or a purchase. The grid calls ShowItemInfo and PurchaseSlot back when
 * cards are pressed.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ElementInventoryList : MonoBehaviour
{
    [InjectAttribute]
    private EVTELIX.Settings settings;

    [InjectAttribute]
    private EVTELIX.Network.Client client;

    [SerializeField]
    private UILabel LabelGroupTitle;

    [SerializeField]
    private GameObject mechanicGO;

    [SerializeField]
    private GameObject listGO;

    [SerializeField]
    private ElementInventoryItemsList itemsList;

    [SerializeField]
    private ElementItemSellDialogue sellDialogue;

    /// <summary>
    /// Holds the enum's default value until Init is first called with a category.
    /// </summary>
    private InventoryCategory category;
    private ElementInventoryItemInfo itemInfo;

    private ElementInventoryItemInfo ItemInfo
    {
        get
        {
            // Found among this object's children on first use and cached.
            if (itemInfo == null) {
                itemInfo = gameObject.GetFirstChildrenByType<ElementInventoryItemInfo>();
            }
            return itemInfo;
        }
    }

    public bool SellDialogueShowed
    {
        get { return sellDialogue.Showed; }
    }

    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    public void Clear()
    {
        itemsList.Clear();
    }

    public void Init()
    {
        Init(category);
    }

    public void Init(InventoryCategory inventoryCategory)
    {
        category = inventoryCategory;

        // Key is built from the category name, e.g. Consumables gives
        // "labelConsumablesItemsGroupTitle".
        LabelGroupTitle.text = Localization.instance.Get("label" + category + "ItemsGroupTitle");

        if (category == InventoryCategory.Consumables) {
            itemsList.InitConsumables();
        }
        else if (category == InventoryCategory.Blueprints) {
            itemsList.InitBlueprints();
        }
        else {
            itemsList.InitAll();
        }

        listGO.SetActive(true);
        mechanicGO.SetActive(true);
        ItemInfo.Blank();
        itemsList.SelectNone();
        sellDialogue.Hide();
    }

    public void ShowItemInfo(ElementInventoryItem item)
    {
        ItemInfo.Init(item);
        // The mechanic object stays visible only when the info panel is still blank after showing
        // the item.
        mechanicGO.SetActive(ItemInfo.IsBlank);
        ItemInfo.EnableSellButton(OnSellPressed);
    }

    private void OnSellPressed(InventoryItem item)
    {
        ItemInfo.DisableSellButton();

        sellDialogue.Show();
        // Whatever the dialogue reports at the end, the list is rebuilt with the same category,
        // which hides the dialogue and shows the grid again.
        sellDialogue.Init(item, delegate() { Init(category); });

        // Grid is hidden while the dialogue is open; Init turns it back on.
        listGO.SetActive(false);
    }

    public void PurchaseSlot()
    {
        Price price = settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID);

        var dialogMessage = Localization.instance.Get("labelConfirmBuySlot");
        var yesMsgButton = Localization.instance.Get("labelYes");
        var noMsgButton = Localization.instance.Get("labelNo");
        // Only the premium amount is confirmed; PurchaseSlots fetches the price again once the
        // player agrees.
        UIScreenStaticManager.ConfirmPremiumPrice(dialogMessage, yesMsgButton, noMsgButton, price.PremiumAmount, () =>
        {
            PurchaseSlots();
        });
    }

    /// <summary>
    /// Buys one slot per pending item, or one slot when items is null, and sends the pending item
    /// ids; PurchaseSlot always calls it with null, giving quantity 1 and no pending list.
    /// </summary>
    void PurchaseSlots (List <InventoryItem> items = null)
    {
        int quantity = items != null ? items.Count : 1;

        Price price = settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID);
        // Price scales with quantity, e.g. 3 pending items triple the single-slot price.
        if (quantity != 1) { price.Multiply(quantity); }

        List <int> pending = null;
        if (items != null)
            foreach (var item in items) 
            {
                if (pending == null)
                    pending = new List <int> ();
                pending.Add (item.Id);
            }
        
        // If the profile cannot pay, a missing premium balance opens the not-enough-premium popup;
        // otherwise the player may pick an alternative price, which is then used for the purchase.
        if (!price.IsEnough(settings.Profile)) {
            if (!price.IsEnoughPremiumFunds(settings.Profile)) {
                UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
            }
            else {
                UIScreenStaticManager.ShowNotEnoughPopup(price, settings.Profile.PlayerCars.CurrentCar.StockCar, null, delegate(Price priceAlternative) {
                    DoPurchase(priceAlternative, quantity, pending);
                });
            }
        }
        else {
            DoPurchase(price, quantity, pending);
        }
    }

    private void DoPurchase(Price price, int quantity, List <int> pending)
    {
        // Success and failure both rebuild the list with the stored category.
        client.PurchaseSlots(quantity, price, pending, Init, delegate(System.Exception exception) {
            Init();
        });
    }
}
