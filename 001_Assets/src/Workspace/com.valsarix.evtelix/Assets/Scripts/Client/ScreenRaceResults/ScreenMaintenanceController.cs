/*
 * Shows the maintenance cost breakdown from the injected MaintenanceCalculator when the screen
 * activates. Names and dollar amounts go into two parallel multi-line labels, so row i of each
 * column lines up, and the total row is looked up separately by its localized key.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenMaintenanceController : UIScreenAbstractController
{
	[Inject] protected MaintenanceCalculator Maintenance;

	[SerializeField] private UILabel labelTotal;
	[SerializeField] private UILabel labelPositionsNames;
	[SerializeField] private UILabel labelPositionsValues;
	
	void OnScreenActivated()
	{
		// Without a computed breakdown the screen closes itself at once instead of showing empty
		// labels.
		if (Maintenance.Maintenances == null)
		{
			uiScreen.Deactivate();
			return;
		}

		labelPositionsNames.maxLineCount = Maintenance.Maintenances.Count;
		labelPositionsValues.maxLineCount = Maintenance.Maintenances.Count;

		string nameValuesNames = string.Empty;
		string nameValuesValues = string.Empty;
		
		foreach(KeyValuePair<string, int> maintenance in Maintenance.Maintenances)
		{
			nameValuesNames += maintenance.Key + "\n";
			nameValuesValues += "$ " + maintenance.Value + "\n";
		}
		
		labelPositionsNames.text = nameValuesNames;
		labelPositionsValues.text = nameValuesValues;
		
		string total = Localization.instance.Get("maintenance8");
		// Expects the total to be an entry of the same collection, keyed by the localized
		// "maintenance8" string, so it is also listed in the columns above.
		labelTotal.text = total + " $ " + Maintenance.Maintenances[total];
	}
}
