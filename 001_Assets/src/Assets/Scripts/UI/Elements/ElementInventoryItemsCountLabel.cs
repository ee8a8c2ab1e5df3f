/*
 * Shows how many inventory units the profile holds in the configured category, and enables the
 * parent button only when that total is above zero. Consumables add their Amount, blueprints add
 * one each, and All mixes both.
 */
using EVTELIX;
using UnityEngine;

public class ElementInventoryItemsCountLabel : MonoBehaviour
{
	[Inject]
	private Settings settings;

	[SerializeField] private InventoryCategory Category;

	private bool injected;

	private void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		// Injects lazily, so Refresh can run before Start.
		if (!injected)
		{
			this.Inject();
			injected = true;
		}

		int invCount = 0;
		foreach (var item in settings.Profile.InventoryItems)
		{
			if (Category == InventoryCategory.Consumables && item.__isset.consumable)
				invCount += item.Amount;
			else if (Category == InventoryCategory.Blueprints && item.__isset.upgradeBlueprint)
				invCount += 1;
			else if (Category == InventoryCategory.All)
				invCount += item.__isset.upgradeBlueprint ? 1 : item.Amount;
		}
		GetComponent<UILabel>().text = invCount.ToString("0");

		UIButtonAnimatedDisabler disabler = transform.parent.GetComponent<UIButtonAnimatedDisabler>();
		if (disabler != null)
			disabler.SetEnabled(invCount > 0);
	}
}
