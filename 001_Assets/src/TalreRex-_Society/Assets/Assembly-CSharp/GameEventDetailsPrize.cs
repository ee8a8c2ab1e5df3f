/*
 * Shows a race's money prize alongside at most one consumable and its count. The public Init
 * reduces the dictionary to its first entry, or to none. The private overload does the layout: a
 * wider money label and the matching icon when the count is positive, otherwise the narrow label
 * with the consumable hidden.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class GameEventDetailsPrize : MonoBehaviour
{
    [SerializeField]
    private UILabel labelRaceMoneyWin;
    [SerializeField]
    private GameObject objectConsumable;
    [SerializeField]
    private Transform transformConsumableIconsContainer;
    [SerializeField]
    private UILabel labelConsumableCount;
    [SerializeField]
    private int labelMoneyMaxWidthNoConsumables = 256;
    [SerializeField]
    private int labelMoneyMaxWidthConsumables = 390;

    private void Awake()
    {
        labelRaceMoneyWin.lineWidth = labelMoneyMaxWidthNoConsumables;
        labelRaceMoneyWin.text = "$ ---";
        objectConsumable.SetActive(false);
    }      

    public void Init(int money, Dictionary<Consumable, int> consumables)
    {
        if (consumables != null && consumables.Count > 0)
        {
            foreach (var consumable in consumables)
            {
                Init(money, consumable.Key, consumable.Value);
                break; //Presuming consumables contains only one entry.
            }

            return;
        }

        // With no consumables, the default count of -1 is passed, which takes the
        // hidden-consumable branch.
        Init(money, Consumable.NITROUS_KIT);
    }

    private void Init(int money, Consumable consumable = Consumable.NITROUS_KIT, int mult = -1)
    {
        if(mult > 0)
        {
            labelRaceMoneyWin.lineWidth = labelMoneyMaxWidthConsumables;
            objectConsumable.SetActive(true);
            labelConsumableCount.text = "x" + mult;

            foreach (Transform t in transformConsumableIconsContainer)
            {
                // Shows only the child whose name, without the "Icon-" prefix, equals the enum
                // name; for example, "Icon-NITROUS_KIT" is shown for NITROUS_KIT.
                t.gameObject.SetActive(t.name.Replace("Icon-", string.Empty).Equals(consumable.ToString()));
            }
        }
        else
        {
            labelRaceMoneyWin.lineWidth = labelMoneyMaxWidthNoConsumables;
            objectConsumable.SetActive(false);
        }
        labelRaceMoneyWin.text = "$ " + money;
    }
}
