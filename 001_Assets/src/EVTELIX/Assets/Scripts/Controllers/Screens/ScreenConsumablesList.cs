/*
 * Builds a grid of consumable elements from a consumable-to-count dictionary. Elements are placed
 * column by column, and the container is shifted by a fixed step for each extra column. Every call
 * destroys the previous children first. Each element shows either an "xN" count or an "enough"
 * icon, a localized name, and the one matching icon, greyed when the count is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static EVTELIX.Cars;
using EVTELIX.Network.Thrift.Model;

public class ScreenConsumablesList: MonoBehaviour
{
	[Inject]
	private UIAssetManager _uiAssetManager;

	private int _columns;

    [SerializeField]
    private string prefabName = "Element-Consumable";

    [SerializeField]
    private int rowsCount = 2;

    [SerializeField]
    private float shiftXElement = 300, shiftYElement = -120;

    [SerializeField]
    private float startXList = -80, shiftXListPerColumn = -120;

    /// <summary>
    /// Column count from the last Init call; 0 before the first call.
    /// </summary>
    public int columns
    {
        get
        {
            return _columns;
        }
    }

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

    /// <summary>
    /// With showMissed, every Consumable enum value is listed, and those missing from the input get
    /// a count of 0.
    /// </summary>
    public void Init(Dictionary<Consumable, int> consumables, bool showMissed = false)
    {
        Clear();

        // A null dictionary leaves the list empty after clearing.
        if (consumables == null) return;

        var itemsToShow = consumables;
        if (showMissed)
        {
            itemsToShow = new Dictionary<Consumable, int>();
            foreach (Consumable consumable in Enum.GetValues(typeof(Consumable)))
            {
                itemsToShow.Add(consumable, consumables.ContainsKey(consumable) ? consumables[consumable] : 0);
            }
        }

        GameObject elementPrefab = _uiAssetManager.GetPrefab(prefabName);
        Vector3 elementPosition = Vector3.zero;
        
        int index = 0;

        // Columns are the item count divided by rows, rounded up, e.g. 5 items in 2 rows gives 3.
        _columns = Mathf.Max(0, Mathf.CeilToInt(itemsToShow.Count / (float)rowsCount));

        // Moves the container by shiftXListPerColumn for each column beyond the first, e.g. 3
        // columns gives -80 + 2 * -120 = -320.
        transform.localPosition = new Vector3(startXList + (columns - 1) * shiftXListPerColumn, transform.localPosition.y, transform.localPosition.z);

	    foreach (var consumable in itemsToShow)
        {
			// Column index times shiftXElement, e.g. index 3 with 2 rows is column 1, so x is 300;
			// y alternates between 0 and shiftYElement by index parity.
			elementPosition.x = Mathf.FloorToInt(index / (float)rowsCount) * shiftXElement;
			elementPosition.y = (index % 2) * shiftYElement;

            GameObject element = ObjectExtensions.Instantiate(elementPrefab, transform);
            element.transform.localPosition = elementPosition;
            element.name = prefabName + "-" + consumable.Key;

            UILabel labelCount = element.GetFirstChildByName("Label-Consumable-Count").GetComponent<UILabel>();
            GameObject iconEnough = element.GetFirstChildByName("Icon-Enough");

            // A positive count shows "xN" and hides the enough icon; zero or less hides the count
            // label and shows that icon instead.
            if (consumable.Value > 0)
            {
                if (labelCount != null)
                {
                    labelCount.text = "x" + consumable.Value.ToString("0");
                }

                if (iconEnough != null)
                    iconEnough.SetActive(false);
            }
            else
            {
                if (labelCount != null)
                    labelCount.gameObject.SetActive(false);
                if (iconEnough != null)
                    iconEnough.SetActive(true);
            }

            var labelName = element.GetFirstChildByName("Label-Consumable-Name");
            if (labelName != null)
            {
                var label = labelName.GetComponent<UILabel>();
                label.text = Localization.instance.Get("Consumable_" + consumable.Key);
            }

			var icons = element.GetFirstChildByName("Icons").transform;
			foreach (Transform nextIcon in icons)
			{
				// Keeps active only the child whose name, with "Icon-" removed, equals the
				// consumable's enum name.
				nextIcon.gameObject.SetActive(nextIcon.name.Replace("Icon-", string.Empty).Equals(consumable.Key.ToString()));
				nextIcon.GetComponent<UIWidget>().color = consumable.Value > 0 ? Color.white : Color.gray;
			}

	        index++;
        }
    }

    /// <summary>
    /// Children are deactivated first because Unity's Destroy takes effect only at the end of the
    /// frame, so this keeps the old elements from showing until then.
    /// </summary>
    private void Clear()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }
}
