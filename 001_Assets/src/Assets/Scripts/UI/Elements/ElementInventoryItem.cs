/*
 * Drives one inventory slot in the UI, which can show a consumable stack, an upgrade blueprint, a
 * points amount, a purchase slot or an empty cell. Init, fed either a server InventoryItem or
 * explicit values, stores the kind, count, blueprint and overflow flag. It then activates only the
 * icon child whose name matches, tints the background and fills the label. Releasing the press on
 * an unselected slot asks the parent ElementInventoryItemsList to select it, and the Selected
 * setter tweens the border. GenerateInventoryItem turns the slot state back into an InventoryItem.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ElementInventoryItem : MonoBehaviour
{
	public enum ItemType
	{
		Empty,
		RCPoints,
		Purchase_Slot,

		Consumable_ENGINE_UPGRADE_KIT,
		Consumable_FORCED_INDUCTION_KIT,
		Consumable_CHIP_TUNING,
		Consumable_TRANSMISSION_UPGRADE_KIT,
		Consumable_TIRE_PREP,
		Consumable_CHASSIS_UPGRADE_KIT,
		Consumable_NITROUS_KIT,
		Consumable_WEIGHT_REDUCTION_KIT,

		Blueprint,
	}

	/// <summary>
	/// Each listed Consumable maps to its matching ItemType, and any other value yields Empty
	/// instead of throwing.
	/// </summary>
	public static ItemType GetItemTypeOfConsumable(Consumable consumable)
	{
		if (consumable == Consumable.ENGINE_UPGRADE_KIT) return ItemType.Consumable_ENGINE_UPGRADE_KIT;
		if (consumable == Consumable.FORCED_INDUCTION_KIT) return ItemType.Consumable_FORCED_INDUCTION_KIT;
		if (consumable == Consumable.CHIP_TUNING) return ItemType.Consumable_CHIP_TUNING;
		if (consumable == Consumable.TRANSMISSION_UPGRADE_KIT) return ItemType.Consumable_TRANSMISSION_UPGRADE_KIT;
		if (consumable == Consumable.TIRE_PREP) return ItemType.Consumable_TIRE_PREP;
		if (consumable == Consumable.CHASSIS_UPGRADE_KIT) return ItemType.Consumable_CHASSIS_UPGRADE_KIT;
		if (consumable == Consumable.NITROUS_KIT) return ItemType.Consumable_NITROUS_KIT;
		if (consumable == Consumable.WEIGHT_REDUCTION_KIT) return ItemType.Consumable_WEIGHT_REDUCTION_KIT;
		return ItemType.Empty;
	}

	/// <summary>
	/// Reverses GetItemTypeOfConsumable and returns null for every non-consumable type, so callers
	/// using .Value must first check IsItemConsumable.
	/// </summary>
	public static Consumable? GetConsumableOfItemType(ItemType itemType)
	{
		if (itemType == ItemType.Consumable_CHASSIS_UPGRADE_KIT) return Consumable.CHASSIS_UPGRADE_KIT;
		if (itemType == ItemType.Consumable_CHIP_TUNING) return Consumable.CHIP_TUNING;
		if (itemType == ItemType.Consumable_ENGINE_UPGRADE_KIT) return Consumable.ENGINE_UPGRADE_KIT;
		if (itemType == ItemType.Consumable_FORCED_INDUCTION_KIT) return Consumable.FORCED_INDUCTION_KIT;
		if (itemType == ItemType.Consumable_NITROUS_KIT) return Consumable.NITROUS_KIT;
		if (itemType == ItemType.Consumable_TIRE_PREP) return Consumable.TIRE_PREP;
		if (itemType == ItemType.Consumable_TRANSMISSION_UPGRADE_KIT) return Consumable.TRANSMISSION_UPGRADE_KIT;
		if (itemType == ItemType.Consumable_WEIGHT_REDUCTION_KIT) return Consumable.WEIGHT_REDUCTION_KIT;
		return null;
	}

	[SerializeField] private UIWidget BackgroundSprite;
	[SerializeField] private UIWidget BorderSprite;
	[SerializeField] private Transform IconsContainerTransform;
	[SerializeField] private UILabel ItemCountLabel;
	[SerializeField] private UITexture FXTexture;

	/// <summary>
	/// Background tint for types with no dedicated case in ConfigureBackground, such as Empty and
	/// Purchase_Slot.
	/// </summary>
	[SerializeField] private Color BackColorEmpty = Color.white;

	/// <summary>
	/// BackColor1 to BackColor8 map, in order, to the eight consumable kinds in
	/// ConfigureBackground.
	/// </summary>
	[SerializeField] private Color BackColor1 = Color.white;
	[SerializeField] private Color BackColor2 = Color.white;
	[SerializeField] private Color BackColor3 = Color.white;
	[SerializeField] private Color BackColor4 = Color.white;
	[SerializeField] private Color BackColor5 = Color.white;
	[SerializeField] private Color BackColor6 = Color.white;
	[SerializeField] private Color BackColor7 = Color.white;
	[SerializeField] private Color BackColor8 = Color.white;

	[SerializeField] private Color BackColorBlueprint = Color.white;

	/// <summary>
	/// Border colour for overflow slots; it is also the colour the border returns to when such a
	/// slot is deselected.
	/// </summary>
	[SerializeField] private Color BackColorOverflow = Color.white;

	public ElementInventoryItem.ItemType Type { get; private set; }
	/// <summary>
	/// Defined by exclusion, so any enum value not named here counts as consumable and will reach
	/// GetConsumableOfItemType(...).Value.
	/// </summary>
	public bool IsItemConsumable
	{
		get
		{
			return Type != ItemType.Empty &&
			       Type != ItemType.Purchase_Slot &&
			       Type != ItemType.Blueprint &&
			       Type != ItemType.RCPoints;
		}
	}
	public int Count { get; private set; }
	public UpgradeBlueprint Blueprint { get; private set; }
	public bool Overflow { get; private set; }
	public InventoryItem InventoryItem { get; private set; }

	private bool _selected;
	public bool Selected
	{
		get { return _selected; }
		set
		{
			// Purchase slots can never become selected; the assignment is ignored entirely.
			if (Type == ItemType.Purchase_Slot)
				return;

			if (_selected != value)
			{
				// Tweens only on a real change: blue when selecting, otherwise back to the
				// overflow or white border that Init sets.
				UITweener fx = TweenColor.Begin(BorderSprite.gameObject, 0.2f, value
					? Color.blue
					: Overflow
						? BackColorOverflow
						: Color.white);
				// Removes the tween component from the border object once the tween ends.
				fx.onFinished = Object.Destroy;
			}
			_selected = value;
		}
	}

	private Transform _cachedTransform;
	public Transform CachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	private ElementInventoryItemsList _list;
	private ElementInventoryItemsList List
	{
		get
		{
			if (_list == null)
				_list = CachedTransform.parent.GetComponent<ElementInventoryItemsList>();
			return _list;
		}
	}

	public void Init(InventoryItem item, bool overflow = false)
	{
		// Consumables take the server amount, while blueprints always count as 1. An item with
		// neither field set leaves the slot as it was.
		if (item.__isset.consumable)
			Init(GetItemTypeOfConsumable(item.Consumable), item.Amount, null, overflow, item);
		else if (item.__isset.upgradeBlueprint)
			Init(ItemType.Blueprint, 1, item.UpgradeBlueprint, overflow, item);
	}

    public void Init(ItemType itemType, int itemCount, UpgradeBlueprint blueprint = null, bool overflow = false, InventoryItem inventoryItem = null)
    {
		// Runs while Type still holds the previous kind, so the deselect follows the old slot's
		// rules before the new state is written.
		Selected = false;

	    Count = itemCount;
        Type = itemType;
        Blueprint = blueprint;
	    Overflow = overflow;
	    InventoryItem = inventoryItem;

	    // Sets the base border directly, without a tween, so a freshly initialised slot shows its
	    // overflow state at once.
	    BorderSprite.color = Overflow ? BackColorOverflow : Color.white;

        if (IsItemConsumable)
        {
	        // Icon children are matched by name, so each must be named exactly like the ItemType
	        // value, e.g. "Consumable_NITROUS_KIT".
	        foreach (Transform child in IconsContainerTransform)
		        child.gameObject.SetActive(child.name.Equals(Type.ToString()));
	        BackgroundSprite.gameObject.SetActive(true);
            ConfigureBackground();
            ItemCountLabel.text = Count.ToString("0");
        }
        else if (Type == ItemType.Blueprint && Blueprint != null)
        {
            foreach (Transform child in IconsContainerTransform)
                child.gameObject.SetActive(child.name.Equals(Type + "_" + Blueprint.PlusPoints));
            BackgroundSprite.gameObject.SetActive(false);
            // The label shows a one-letter category code, with TIRES shown as "G"; any other
            // category falls back to its full enum name.
            if (Blueprint.Category == UpgradeCategory.ENGINE)
                ItemCountLabel.text = "E";
            else if (Blueprint.Category == UpgradeCategory.FORCED_INDUCTION)
                ItemCountLabel.text = "F";
            else if (Blueprint.Category == UpgradeCategory.DRIVETRAIN)
                ItemCountLabel.text = "D";
            else if (Blueprint.Category == UpgradeCategory.INTAKE)
                ItemCountLabel.text = "I";
            else if (Blueprint.Category == UpgradeCategory.TIRES)
                ItemCountLabel.text = "G";
            else if (Blueprint.Category == UpgradeCategory.WEIGHT)
                ItemCountLabel.text = "W";
            else if (Blueprint.Category == UpgradeCategory.NITRO)
                ItemCountLabel.text = "N";
            else
                ItemCountLabel.text = Blueprint.Category.ToString();
        }
        else if (Type == ItemType.RCPoints)
        {
	        foreach (Transform child in IconsContainerTransform)
		        child.gameObject.SetActive(child.name.Equals(Type.ToString()));
	        BackgroundSprite.gameObject.SetActive(true);
            ConfigureBackground();
            // itemCount equals Count here, since Count was just assigned from it.
            ItemCountLabel.text = itemCount.ToString("0");
        }
        else
        {
	        // Empty, Purchase_Slot and a Blueprint type with no blueprint object land here: the
	        // icon is named after the type, the background comes from ConfigureBackground, and the
	        // label is blank.
	        foreach (Transform child in IconsContainerTransform)
		        child.gameObject.SetActive(child.name.Equals(Type.ToString()));
	        BackgroundSprite.gameObject.SetActive(true);
            ConfigureBackground();
            ItemCountLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Only sets colours. Blueprint reaches this only through the fallback branch in Init when its
    /// blueprint is null.
    /// </summary>
    private void ConfigureBackground()
    {
        switch (Type)
        {
            case ItemType.Consumable_ENGINE_UPGRADE_KIT:
                BackgroundSprite.color = BackColor1;
                break;
            case ItemType.Consumable_FORCED_INDUCTION_KIT:
                BackgroundSprite.color = BackColor2;
                break;
            case ItemType.Consumable_CHIP_TUNING:
                BackgroundSprite.color = BackColor3;
                break;
            case ItemType.Consumable_TRANSMISSION_UPGRADE_KIT:
                BackgroundSprite.color = BackColor4;
                break;
            case ItemType.Consumable_TIRE_PREP:
                BackgroundSprite.color = BackColor5;
                break;
            case ItemType.Consumable_CHASSIS_UPGRADE_KIT:
                BackgroundSprite.color = BackColor6;
                break;
            case ItemType.Consumable_NITROUS_KIT:
                BackgroundSprite.color = BackColor7;
                break;
            case ItemType.Consumable_WEIGHT_REDUCTION_KIT:
                BackgroundSprite.color = BackColor8;
                break;
            case ItemType.Blueprint:
            case ItemType.RCPoints:
                BackgroundSprite.color = BackColorBlueprint;
                break;
            default:
                BackgroundSprite.color = BackColorEmpty;
                break;
        }
    }

    /// <summary>
    /// The UI event system calls this on both press and release; only the release of an unselected
    /// slot hands selection to the parent list.
    /// </summary>
    private void OnPress(bool isPressed)
	{
		if (isPressed)
			return;
		if (Selected)
			return;

		List.SelectItem(this);
	}

	/// <summary>
	/// Fades FXTexture in over 0.15 s and then out over 0.15 s, about 0.3 s in total. Only after
	/// that does it invoke the optional callback and destroy the fade-out tweener.
	/// </summary>
	public void PlayFX(Action callback)
	{
		TweenAlpha fx = TweenAlpha.Begin(FXTexture.gameObject, 0.15f, 1f);
		fx.onFinished = (tweener1) =>
		{
			fx = TweenAlpha.Begin(FXTexture.gameObject, 0.15f, 0f);
			fx.onFinished = (tweener0) =>
			{
				if (callback != null) callback();
				Object.Destroy(tweener0);
			};
		};
	}

	/// <summary>
	/// Builds a new InventoryItem from the current state. For RCPoints, Empty or Purchase_Slot, no
	/// field is set, so the result is neither a consumable nor a blueprint.
	/// </summary>
	public InventoryItem GenerateInventoryItem()
	{
		InventoryItem inventoryItem = new InventoryItem();
		if (IsItemConsumable)
		{
			inventoryItem.Consumable = GetConsumableOfItemType(Type).Value;
			inventoryItem.Amount = Count;
		}
		else if (Type == ItemType.Blueprint)
			inventoryItem.UpgradeBlueprint = Blueprint;

		return inventoryItem;
	}
}
