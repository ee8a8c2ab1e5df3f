/*
 * Popup screen that sells one inventory item: Init takes the item, picks its unit price and
 * starting count, and shows the price. Plus and minus adjust the count within the stack and
 * recompute the total through UpdatePrice. OK sends a sale request with the chosen count and
 * closes the popup when the request ends, whatever the outcome; Cancel closes it without selling.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class PopupSellItemController : UIScreenAbstractController
{
    [InjectAttribute]
    private EVTELIX.Settings settings;

    [InjectAttribute]
    private EVTELIX.Network.Client client;

    [InjectAttribute]
    private ErrorHandler errorHandler;

    private InventoryItem Item;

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
    /// For consumables Init starts this at the full stack, e.g. Amount 5 gives 5 and one minus
    /// press gives 4; blueprints always use 1.
    /// </summary>
    private int count = 1;
    private Price priceOne;
    private Price priceTotal;

    public void Init(InventoryItem item)
    {
        Item = item;

        // Count buttons are enabled only for consumables.
        buttonMinusDisabler.SetEnabled(Item.__isset.consumable);
        buttonPlusDisabler.SetEnabled(Item.__isset.consumable);

        itemIcon.Init(Item, false);

        if (Item.__isset.consumable) {
            // Unit price comes from the consumable sale price list, keyed by consumable kind.
            priceOne = settings.GetPrice(network_commonConstants.CONSUMABLE_SALE_PRICELIST[Item.Consumable]);
            count = Item.Amount;
            itemCountLabel.text = count.ToString("0");
        }
        else if (Item.__isset.upgradeBlueprint) {
            // Blueprint price is computed for the car the blueprint belongs to, found by CarId.
            EVTELIX.Cars.Car inventoryItemCar = settings.Cars[Item.UpgradeBlueprint.CarId];
            priceOne = EVTELIX.Upgrade.GetBlueprintSalePrice(inventoryItemCar, Item.UpgradeBlueprint);
            count = 1;
        }

        UpdatePrice();
    }

    void OnMinusPressed()
    {
        // Clamp keeps count between 1 and the stack amount.
        count = Mathf.Clamp(count - 1, 1, Item.Amount);

        itemCountLabel.text = count.ToString("0");

        UpdatePrice();
    }

    void OnPlusPressed()
    {
        count = Mathf.Clamp(count + 1, 1, Item.Amount);

        itemCountLabel.text = count.ToString("0");

        UpdatePrice();
    }

    /// <summary>
    /// Closes the popup without sending anything.
    /// </summary>
    void OnCancelPressed()
    {
        uiScreen.Deactivate();
    }

    void OnOkPressed()
    {
        errorHandler.Execute((onFailure) => {
            InventoryItem requestItem = ThriftExtensions.Clone(Item);
            // The request carries the selected count rather than the whole stack.
            requestItem.Amount = count;
            client.SellItems(new List <InventoryItem> () { requestItem }, priceTotal, () => {
                // Success and failure both just close the popup.
                uiScreen.Deactivate();
            }, (exception) => {
                uiScreen.Deactivate();
            });
        });
    }

    private void UpdatePrice()
    {
        // Total is unit price times count, e.g. 20 premium times 4 gives 80; an empty Price is
        // used without a unit price.
        priceTotal = priceOne != null ? priceOne.GetMultiplied(count) : new Price();

        // Both currencies sit at x -250 and 250, a single one is centred at 0, and neither hides
        // both labels.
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
