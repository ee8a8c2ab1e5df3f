/*
 * Shows an upgrade's price in the garage UI. A null or zero price is shown as the localized free
 * label, centred. Any other price shows a dollar amount. When the price also needs consumables,
 * the consumable and mechanic objects are shown, the amount moves to `PricePosXShift`, and a count
 * of owned versus required units for one consumable is displayed.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using System.Linq;

public class ElementUpgradePrice : MonoBehaviour {
	[SerializeField] private UILabel AmountLabel;

	[SerializeField] private GameObject ConsumableGO;
	[SerializeField] private Transform ConsumableIconsContainerTransform;
	[SerializeField] private UILabel ConsumableCountLabel;

	[SerializeField] private GameObject MechanicGO;

	[SerializeField] private float PricePosXAlone;
	[SerializeField] private float PricePosXShift = -160;

	public void Init(Price price) {
		if (price == null || price.IsZero()) {
			ConsumableGO.SetActive(false);
			MechanicGO.SetActive(false);
			// The free label sits at local x 0, not at either configured position, because it is
			// shown with no consumable block beside it.
			AmountLabel.transform.SetLocalXPos(0);
			AmountLabel.text = Localization.instance.Get("labelFree");
		} else {
			AmountLabel.text = "$ " + price.Amount;

			// Only the first consumable entry is shown, even if the price lists more than one.
			if (price.__isset.consumables && price.Consumables.Count > 0) {
				ConsumableGO.SetActive(true);
				MechanicGO.SetActive(true);

				AmountLabel.transform.SetLocalXPos(PricePosXShift);

				var consumable = price.Consumables.First();
				// An icon child stays visible only if its name is exactly "Icon-" plus the
				// consumable key. Every other child, including ones with other names, is hidden.
				foreach (Transform consumableIconChild in ConsumableIconsContainerTransform) {
					consumableIconChild.gameObject.SetActive(consumableIconChild.name.Equals("Icon-" + consumable.Key));
				}

				Settings settings = DependencyInjector.Resolve<Settings>();
				int currentConsumableValue = settings.Profile.GetConsumable(consumable.Key);
				int requiredConsumableValue = consumable.Value;

				// The owned count is green when it is enough and red otherwise. "[-]" ends the
				// colour, so the slash and the required count keep the label's own colour. Owning
				// 3 of 5 gives "[FF0000]3[-]/5".
				if (currentConsumableValue >= requiredConsumableValue) {
					ConsumableCountLabel.text = "[00FF00]" + currentConsumableValue + "[-]/" + requiredConsumableValue;
				} else {
					ConsumableCountLabel.text = "[FF0000]" + currentConsumableValue + "[-]/" + requiredConsumableValue;
				}
			} else {
				ConsumableGO.SetActive(false);
				MechanicGO.SetActive(false);

				AmountLabel.transform.SetLocalXPos(PricePosXAlone);
			}
		}
	}

	public void SetEnabled(bool value) {
		gameObject.SetActive(value);
	}
}
