/*
 * Shows a race's money prize and, when consumables come with it, the consumables list. Awake sets
 * a placeholder and the no-consumable layout. Init then moves and scales the money label to one of
 * two layouts set in the inspector, and shows or hides the list to match.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class GameEventDetailsAward : MonoBehaviour
{
    private const int MaxConsumables = 2;

    public UILabel labelRaceMoneyWin;
    public ScreenConsumablesList consumablesList;

    public Vector3 labelMoneyPosNoConsumable = Vector3.zero;
    public Vector3 labelMoneyScaleNoConsumable = Vector3.zero;
    public Vector3 labelMoneyPosConsumable = Vector3.zero;
    public Vector3 labelMoneyScaleConsumable = Vector3.zero;

    private void Awake()
    {
        labelRaceMoneyWin.text = "$ -";
        labelRaceMoneyWin.transform.localPosition = labelMoneyPosNoConsumable;
        labelRaceMoneyWin.transform.localScale = labelMoneyScaleNoConsumable;
        consumablesList.gameObject.SetActive(false);
    }

    public void Init(int money, Dictionary<Consumable, int> consumables)
    {
        labelRaceMoneyWin.text = "$ " + money;

        // Null and empty dictionaries both take the no-consumable layout, so a later call can
        // reset the view.
        if (consumables != null && consumables.Count > 0)
        {
            labelRaceMoneyWin.transform.localPosition = labelMoneyPosConsumable;
            labelRaceMoneyWin.transform.localScale = labelMoneyScaleConsumable;

            consumablesList.gameObject.SetActive(true);
            consumablesList.Init(consumables);
        }
        else
        {
            labelRaceMoneyWin.transform.localPosition = labelMoneyPosNoConsumable;
            labelRaceMoneyWin.transform.localScale = labelMoneyScaleNoConsumable;

            consumablesList.gameObject.SetActive(false);
        }
    }
}
