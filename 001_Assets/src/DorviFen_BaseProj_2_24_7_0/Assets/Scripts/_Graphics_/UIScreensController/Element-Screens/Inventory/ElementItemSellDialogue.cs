/*
 * Sells one inventory item from inside the inventory screen: the player picks how many of a
 * consumable to sell, sees the resulting price and sends the sale. Init must run before the plus,
 * minus or sell handlers, since it sets the item, the unit price and the end callback; Show and
 * Hide only toggle the object. Every count change recomputes priceTotal through UpdatePrice.
 * OnSellPressed sends that total with a request item whose Amount is the chosen count, and
 * endCallback runs on success and on failure alike.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ElementItemSellDialogue : MonoBehaviour
{
    [InjectAttribute]
    private EVTELIX.Settings settings;

    [InjectAttribute]
    private EVTELIX.Network.Client client;

    [InjectAttribute]
    private ErrorHandler errorHandler;

    private InventoryItem item;

    [SerializeField]
    private UIButtonAnimatedDisabler buttonMinusDisabler;

    [SerializeField]
    private UIButtonAnimatedDisabler buttonPlusDisabler;

    [SerializeField]
    private ElementInventoryItem itemIcon;

    [SerializeField]
    private UILabel itemCountLabel;

    [SerializeField]
    private UILabel priceFundsLabel;

    [SerializeField]
    private ScreenPremiumAmountLabel pricePremiumLabel;

    [SerializeField]
    private GameObject priceConsumableGO;

    [SerializeField]
    private Transform priceConsumableIconsContainer;

    [SerializeField]
    private UILabel priceConsumableCountLabel;

    /// <summary>
    /// Chosen amount to sell; Init sets it to 1 for both kinds of item.
    /// </summary>
    private int count = 1;
    private Price priceOne;
    private Price priceTotal;
    /// <summary>
    /// Supplied by the owner in Init and run when the sale request ends either way.
    /// </summary>
    private System.Action endCallback;

    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    public bool Showed
    {
        get { return gameObject.activeSelf; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Init(InventoryItem inventoryItem, System.Action onEndCallback)
    {
        item = inventoryItem;
        endCallback = onEndCallback;

        // Plus and minus are enabled only for consumables, so a blueprint is always sold as one.
        buttonMinusDisabler.SetEnabled(item.__isset.consumable);
        buttonPlusDisabler.SetEnabled(item.__isset.consumable);

        itemIcon.Init(item, false);

        if (item.__isset.consumable) {
            // Unit price is looked up in the consumable sale price list by the consumable kind.
            priceOne = settings.GetPrice(network_commonConstants.CONSUMABLE_SALE_PRICELIST[item.Consumable]);
            count = 1;
            itemCountLabel.text = count.ToString("0");
        }
        else if (item.__isset.upgradeBlueprint) {
            // Blueprint sale price depends on the car the blueprint belongs to, found in settings
            // by its CarId.
            EVTELIX.Cars.Car inventoryItemCar = settings.Cars[item.UpgradeBlueprint.CarId];
            priceOne = EVTELIX.Upgrade.GetBlueprintSalePrice(inventoryItemCar, item.UpgradeBlueprint);
            count = 1;
        }

        UpdatePrice();
    }

    void OnMinusPressed()
    {
        // Clamp keeps count between 1 and the stack amount, e.g. with Amount 3, minus at 1 stays 1
        // and plus at 3 stays 3.
        count = Mathf.Clamp(count - 1, 1, item.Amount);

        itemCountLabel.text = count.ToString("0");

        UpdatePrice();
    }

    void OnPlusPressed()
    {
        count = Mathf.Clamp(count + 1, 1, item.Amount);

        itemCountLabel.text = count.ToString("0");

        UpdatePrice();
    }

    void OnSellPressed()
    {
        errorHandler.Execute((onFailure) => {
            InventoryItem requestItem = ThriftExtensions.Clone(item);
            // The request carries the selected count, not the whole stack.
            requestItem.Amount = count;
            client.SellItems(new List <InventoryItem> () { requestItem }, priceTotal, endCallback, (exception) => {
                endCallback();
            });
        });
    }

    private void UpdatePrice()
    {
        // Total is unit price times count, e.g. 50 funds times 3 gives 150; an empty Price is used
        // when there is no unit price.
        priceTotal = priceOne != null ? priceOne.GetMultiplied(count) : new Price();

        // With both currencies the labels sit side by side at x -250 and 250; with one currency
        // that label is centred at 0; with neither, both are hidden.
        if (priceTotal.HaveBothAmounts()) {
            priceFundsLabel.gameObject.SetActive(true);
            priceFundsLabel.text = "$ " + priceTotal.Amount.ToString("0");
            priceFundsLabel.transform.SetLocalXPos(- 250);

            pricePremiumLabel.gameObject.SetActive(true);
            pricePremiumLabel.Init(priceTotal.PremiumAmount);
            pricePremiumLabel.transform.SetLocalXPos(250);
        }
        else if (priceTotal.HaveAmountAndNoPremium()) {
            priceFundsLabel.gameObject.SetActive(true);
            priceFundsLabel.text = "$ " + priceTotal.Amount.ToString("0");
            priceFundsLabel.transform.SetLocalXPos(0);

            pricePremiumLabel.gameObject.SetActive(false);
        }
        else if (priceTotal.HavePremiumAndNoAmount()) {
            priceFundsLabel.gameObject.SetActive(false);

            pricePremiumLabel.gameObject.SetActive(true);
            pricePremiumLabel.Init(priceTotal.PremiumAmount);
            pricePremiumLabel.transform.SetLocalXPos(0);
        }
        else {
            priceFundsLabel.gameObject.SetActive(false);
            pricePremiumLabel.gameObject.SetActive(false);
        }

        // The consumable-price part is hidden in every case.
        priceConsumableGO.SetActive(false);
    }
}
