/*
 * Shows the consumables earned as a single icon with an "x" count. It returns false when there is
 * nothing to show, so callers can hide the element.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;
using System.Linq;

public class ScreenRaceResultsConsumables : MonoBehaviour
{
	[SerializeField] private Transform iconsContainerTransform;
	[SerializeField] private UILabel labelCount;


	public bool Init(Dictionary<Consumable, int> consumables)
	{
		if (consumables == null || consumables.Count == 0)
		{
			return false;
		}

		// A single kind shows its own icon and count; several kinds fall back to Icon-Many with
		// their counts summed, e.g. 2 and 3 give "x5".
		if (consumables.Count == 1)
		{
			var first = consumables.First();
			return Init(first.Key, first.Value);	
		}

		int totalCount = 0;

		foreach (var consumable in consumables)
		{
			totalCount += consumable.Value;	
		}

		return Init(null, totalCount);
	}

	public bool Init(Consumable? consumable, int count)
	{
		string iconName = "Icon-Many";

		if (consumable != null)
		{
			// The enum value's name selects the icon, so each icon child must be named "Icon-"
			// plus a Consumable name.
			iconName = "Icon-" + consumable;	
		}
		
		// Every non-matching child is hidden; if no child matches, no icon shows.
		foreach(Transform icon in iconsContainerTransform)
		{
			icon.gameObject.SetActive(icon.name.Equals(iconName));
		}
		
		labelCount.text = "x" + count;
		
		return true;
	}
}
