/*
 * Shows a detail panel for one inventory item, switching between a consumable view and a blueprint
 * view. Init hides both panels, then turns on at most one of them, depending on which item field
 * is set; a consumable also needs a positive amount. The blueprint view looks up the car by CarId
 * in the injected settings, then fills the price and up to three parameter rows, converting units
 * where needed. Showing the sell button is a separate step: EnableSellButton, called after Init,
 * shows the button on the active panel and stores the callback that OnSellPressed invokes.
 */
using System.Collections.Generic;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using System;

public class ElementInventoryItemInfo : MonoBehaviour
{
	/// <summary>
	/// Filled by this.Inject() in Awake; both blueprint methods read Cars from it, so Init must not
	/// run before Awake.
	/// </summary>
	[Inject] private Settings settings;

	[SerializeField] private GameObject ConsumableInfoGO;
	[SerializeField] private UILabel ConsumableNameLabel;
	[SerializeField] private UILabel ConsumableDescLabel;
	[SerializeField] private ElementInventoryItem ConsumableIcon;
	[SerializeField] private UIButtonAnimatedDisabler ConsumableSellButtonDisabler;

	[SerializeField] private GameObject BlueprintInfoGO;
	[SerializeField] private UILabel BlueprintNameLabel;
	[SerializeField] private UILabel BlueprintDescLabel;
	[SerializeField] private ElementInventoryItem BlueprintIcon;
	[SerializeField] private UILabel BlueprintCarRestrictionLabel;
	[SerializeField] private UIButtonAnimatedDisabler BlueprintSellButtonDisabler;

	[SerializeField] private UISprite BlueprintUnitSprite;
	/// <summary>
	/// These three lists are parallel by index, and FillUpgradeParameters reads indices 0 to 2
	/// unconditionally, so each needs at least three entries.
	/// </summary>
	[SerializeField] private List<UILabel> ParameterNameLabelsList;
	[SerializeField] private List<UILabel> ParameterValueLabelsList;
	[SerializeField] private List<UISprite> ParameterArrowsList;

	[SerializeField] private ElementUpgradePrice BlueprintPrice;

	private Action<InventoryItem> sellCallback;

	public InventoryItem Item { get; private set; }
	/// <summary>
	/// True after Blank, or after an Init whose item is null, or is a zero-amount consumable
	/// without a blueprint.
	/// </summary>
	public bool IsBlank { get { return !ConsumableInfoGO.activeSelf && !BlueprintInfoGO.activeSelf; } }

	private void Awake()
	{
		this.Inject();
	}

	public void Blank()
	{
		ConsumableInfoGO.SetActive(false);
		BlueprintInfoGO.SetActive(false);
	}

	public void Init(ElementInventoryItem itemButton)
	{
		// Uses the item already attached to the button, or generates one from it when none is
		// attached.
		Init(itemButton.InventoryItem ?? itemButton.GenerateInventoryItem());
	}

	public void Init(InventoryItem item)
	{
		// Blanking first keeps the previous item's panel from staying visible when the new item
		// matches the other branch or neither branch.
		Blank();

		Item = item;

		// The consumable case is checked first; a consumable with zero amount falls through to the
		// blueprint check.
		if (Item != null && Item.__isset.consumable && Item.Amount > 0)
			InitConsumable();
		else if (Item != null && Item.__isset.upgradeBlueprint)
			InitBlueprint();
	}

	private void InitConsumable()
	{
		ConsumableInfoGO.SetActive(true);
		ConsumableNameLabel.text = Localization.instance.Get("Item-Consumable_" + Item.Consumable.ToString() + "-name");
        ConsumableDescLabel.text = Localization.instance.Get("Item-Consumable_" + Item.Consumable.ToString() + "-desc");
        ConsumableIcon.Init(ElementInventoryItem.GetItemTypeOfConsumable(Item.Consumable), Item.Amount);
        // Every Init hides the sell button, so EnableSellButton must be called again afterwards to
        // show it.
        ConsumableSellButtonDisabler.gameObject.SetActive(false);
	}

	private void InitBlueprint()
	{
		BlueprintInfoGO.SetActive(true);
		BlueprintNameLabel.text = Localization.instance.Get("Item-Blueprint-name");
        BlueprintDescLabel.text = Localization.instance.Get("Item-Blueprint-" + Item.UpgradeBlueprint.Category + "-" + Item.UpgradeBlueprint.Unit + "-desc");

		Car car = settings.Cars[Item.UpgradeBlueprint.CarId];
		// The car's ModelName replaces the "{1}" placeholder in the localized text.
		BlueprintCarRestrictionLabel.text = Localization.instance.Get("Item-Blueprint-Car").Replace("{1}", car.ModelName);

		BlueprintIcon.Init(ElementInventoryItem.ItemType.Blueprint, 1, Item.UpgradeBlueprint);
		BlueprintSellButtonDisabler.gameObject.SetActive(false);

		BlueprintUnitSprite.spriteName = "Node-" + Item.UpgradeBlueprint.Category + "-" + Item.UpgradeBlueprint.Unit;

		FillUpgradeParameters();

		Price price = EVTELIX.Upgrade.GetUpgradePrice(car, Item.UpgradeBlueprint.Category, Item.UpgradeBlueprint.Unit, Item.UpgradeBlueprint.PlusPoints);
	    BlueprintPrice.Init(price);
	}

    private void FillUpgradeParameters()
    {
        Car car = settings.Cars[Item.UpgradeBlueprint.CarId];
        var cAffections = EVTELIX.Upgrade.GetCleanAffections(car, Item.UpgradeBlueprint.Category, Item.UpgradeBlueprint.Unit, Item.UpgradeBlueprint.Schema);
        var affectionCount = Math.Min(cAffections.Count, 3);
        // Centres the rows vertically. With 3 rows they sit at 40, 0 and -40; with 2, at 20 and
        // -20; with 1, at 0. Unused rows are blanked but still moved.
        var pos = affectionCount == 3 ? 40f : affectionCount == 2 ? 20f : 0f;
        for(int index = 0; index < 3; index++)
        {
            EVTELIX.Upgrade.UpgradeParameter affection = cAffections.Count > index ? cAffections[index] : null;
            UILabel name = ParameterNameLabelsList[index];
            UILabel value = ParameterValueLabelsList[index];
            UISprite arrow = ParameterArrowsList[index];
            name.text = affection != null ? Localization.instance.Get("UpgradeParam_" + affection.Attribute.ToString().ToUpper() + "_short") : string.Empty;
            name.transform.SetLocalYPos(pos);
            if (affection != null)
            {
                var attribute = EVTELIX.Upgrade.GetAttributeSuffix(affection.Attribute);
                var format = EVTELIX.Upgrade.GetAttributeFormat(affection.Attribute);
                var ctAffectValue = affection.ValueAffect;
                switch (affection.Attribute)
                {
                    case UpgradeAttribute.POWER:
                        // Unit conversion affects only the shown number; the arrow checks below
                        // use the unconverted ValueAffect.
                        if (!Options.IsMetric) ctAffectValue = CarCalculator.KWtoHP(affection.ValueAffect);
                        break;
                    case UpgradeAttribute.WEIGHT:
                        if (!Options.IsMetric) ctAffectValue = CarCalculator.KGtoLBS(affection.ValueAffect);
                        break;
                    case UpgradeAttribute.TORQUE:
                    case UpgradeAttribute.NITRO_TORQUE:
                        if (!Options.IsMetric) ctAffectValue = CarCalculator.NMtoLBFT(affection.ValueAffect);
                        break;
                }
                // A whole value such as 15.0 drops the attribute's format and prints as "+15" plus
                // the suffix. Negative values get their minus sign from ToString.
                if (MathfUtils.IsZero(ctAffectValue % 1f))
                    format = "0";
                value.text = (ctAffectValue > 0 ? "+" : String.Empty) + ctAffectValue.ToString(format) + attribute;
            }
            else value.text = String.Empty;
            value.transform.SetLocalYPos(pos);
            arrow.transform.SetLocalYPos(pos);
            if (affection != null && affection.ValueAffect > 0)
            {
                arrow.gameObject.SetActive(true);
                // Inverted swaps the colours, so a positive change on an inverted attribute shows
                // a red arrow.
                arrow.spriteName = affection.Inverted ? "Icon-Arrow-Red" : "Icon-Arrow-Green";
                // Math.Abs on the y scale makes repeated calls give the same result: a positive
                // scale points the arrow one way and a negated scale flips it.
                arrow.transform.localScale = new Vector3(arrow.transform.localScale.x, Math.Abs(arrow.transform.localScale.y), 1f);
            }
            else if (affection != null && affection.ValueAffect < 0)
            {
                arrow.gameObject.SetActive(true);
                arrow.spriteName = affection.Inverted ? "Icon-Arrow-Green" : "Icon-Arrow-Red";
                arrow.transform.localScale = new Vector3(arrow.transform.localScale.x, -Math.Abs(arrow.transform.localScale.y), 1f);
            }
            else arrow.gameObject.SetActive(false);

            // Each following row sits 40 units lower.
            pos -= 40f;
        }
    }

	// Sell button
	public void EnableSellButton(Action<InventoryItem> callback)
	{
		sellCallback = callback;
		// Uses the same conditions as Init so that only the visible panel's button is changed; a
		// null callback hides it.
		if (Item != null && Item.__isset.consumable && Item.Amount > 0)
			ConsumableSellButtonDisabler.gameObject.SetActive(sellCallback != null);
		else if (Item != null && Item.__isset.upgradeBlueprint)
			BlueprintSellButtonDisabler.gameObject.SetActive(sellCallback != null);
	}

	public void DisableSellButton()
	{
		sellCallback = null;
		ConsumableSellButtonDisabler.gameObject.SetActive(false);
		BlueprintSellButtonDisabler.gameObject.SetActive(false);
	}

	private void OnSellPressed()
	{
		// Passes whichever Item is currently shown; nothing happens after DisableSellButton has
		// cleared the callback.
		if (sellCallback != null)
			sellCallback(Item);
	}
}
