/*
 * Shows the player's stored tuning test race results for one selected drag distance, in a fixed
 * grid of ten rows. On activation each checkbox is labelled with the distance at the same index in
 * Distances, and the first checkbox is selected. Selecting a checkbox stores the matching distance
 * and rebuilds the column titles and rows from the profile's test races for that distance. Every
 * action of the back/confirm panel deactivates the screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

public class ScreenTuningStatsController : UIScreenAbstractController
{
	[Inject]
    private EVTELIX.Settings _settings;

	[SerializeField]
	private List<UIAnimatedCheckbox> checkboxes;

	[SerializeField]
	private GameObject stats;

	[SerializeField]
	private List<UILabel> titles;

	/// <summary>
	/// Checkbox i stands for Distances[i], so there must be no more than four checkboxes.
	/// </summary>
	private static readonly List<EVTELIX.Network.Thrift.Model.Distance> Distances = new List<EVTELIX.Network.Thrift.Model.Distance>() 
	{
		EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8, 
		EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4, 
		EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2, 
		EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1 
	};
						
	/// <summary>
	/// For each selectable distance, the three distances whose times fill the last three value
	/// columns, ending with the selected distance itself.
	/// </summary>
	private static readonly Dictionary<EVTELIX.Network.Thrift.Model.Distance, List<EVTELIX.Network.Thrift.Model.Distance>> DistancesTitles = new Dictionary<EVTELIX.Network.Thrift.Model.Distance, List<EVTELIX.Network.Thrift.Model.Distance>> 
	{
		{ 
			EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8, new List<EVTELIX.Network.Thrift.Model.Distance>() 
			{
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_165FT, 
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT,
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8,
			}
		},
		
		{ 
			EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4, new List<EVTELIX.Network.Thrift.Model.Distance>() 
			{
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT,
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8,
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4
			}
		},
		
		{ 
			EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2, new List<EVTELIX.Network.Thrift.Model.Distance>() 
			{
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8,
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4, 
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2, 
			}
		},
		
		{ 
			EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1, new List<EVTELIX.Network.Thrift.Model.Distance>() 
			{
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4, 
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2, 
				EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1, 
			}
		}
	};
							
	private EVTELIX.Network.Thrift.Model.Distance _selectedDistance;

	private BackOrConfirmPanelController _backOrConfirmPanel;

	/// <summary>
	/// Found on first use as the first child of this type. Its back, confirm and cancel actions are
	/// all wired to Close at that point, once only.
	/// </summary>
	private BackOrConfirmPanelController BackOrConfirmPanel
	{
		get
		{
			if (_backOrConfirmPanel == null)
			{
				_backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
				_backOrConfirmPanel.onBack = Close;
				_backOrConfirmPanel.onConfirm = Close;
				_backOrConfirmPanel.onCancel = Close;
			}

			return _backOrConfirmPanel;
		}
	}

	private void OnScreenActivated()
	{
		uiScreen.backButton = BackOrConfirmPanel.ShowBack();
		
		for (int i = 0; i < checkboxes.Count; i++)
		{
			var checkbox = checkboxes[i];

			checkbox.SetCheckedForce(false);
			checkbox.gameObject.GetFirstChildrenByType<UILabel>().text = Localization.instance.Get(Distances[i].ToString());
		}

		// Selecting the first checkbox also triggers the first RefreshData, so the grid is filled
		// every time the screen activates.
		OnDistanceSelected(checkboxes[0].gameObject);
	}

	private void OnDistanceSelected(GameObject selectedCheckboxGO)
	{
		var checkbox = selectedCheckboxGO.GetComponent<UIAnimatedCheckbox>();
		foreach (var c in checkboxes)
		{
			c.SetCheckedForce(false);
		}
		
		checkbox.isChecked = true;

		// The checkbox's position in the list selects the distance, so the order of the serialized
		// checkboxes must match Distances.
		int index = checkboxes.IndexOf(checkbox);

		_selectedDistance = Distances[index];

		RefreshData();
	}

	private void RefreshData()
	{
		EVTELIX.CarTuningTestRaces data = _settings.Profile.GetTuningTestRaces();

		// racesDistance1 is the fallback, used for DISTANCE_1 and for any distance not matched
		// below.
		List<EVTELIX.TuningTestRaceData> races = data.racesDistance1;
		if (_selectedDistance == EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2)
		{
			races = data.racesDistance12;
		}
		else if (_selectedDistance == EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4)
		{
			races = data.racesDistance14;
		}
		else if (_selectedDistance == EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8)
		{
			races = data.racesDistance18;
		}

		//	Set titles
		List<EVTELIX.Network.Thrift.Model.Distance> dt = DistancesTitles[_selectedDistance];
		
		for (int i = 0; i < dt.Count; i++)
		{
			titles[i].text = Localization.instance.Get(dt[i].ToString());
		}
		// The third title, which the loop set to the selected distance, is replaced with the final
		// time label. For DISTANCE_1_4 the titles end up as 330FT, 1/8 and final time.
		titles[2].text = Localization.instance.Get("carFinalTime");

		//	Set data
		List<List<UILabel>> grid = GetGrid(stats);
		for (int i = 0; i < grid.Count; i++)
		{
			var row = grid[i];

			row[0].text = (i + 1).ToString("0");

			// When there are fewer races than rows, each extra row gets N/A values and its parent
			// object is hidden.
			var race = (i < races.Count ? races[i] : null);

			if (race == null)
			{
				for (int j = 1; j < row.Count; j++)
				{
					row[j].text = "N/A";
				}

				row[0].transform.parent.gameObject.SetActive(false);
			}
			else
			{
				string endTime = " " + Localization.instance.Get("labelSEC");
				// The unit suffix follows the metric option, but the stored top speed is printed
				// without conversion.
				string endSpeed = " " + (Options.IsMetric ?  Localization.instance.Get("labelKMH") : Localization.instance.Get("labelMPH"));

				row[0].transform.parent.gameObject.SetActive(true);
				row[1].text = race.time60.ToString("0.000") + endTime;
				row[2].text = race.time100.ToString("0.000") + endTime;
				row[3].text = race.topSpeed.ToString("0.00") + endSpeed;

				// Value columns 4 to 6 hold the times at the three DistancesTitles distances, in
				// the same order as the titles.
				for (int j = 0; j < dt.Count; j++)
				{
					row[4 + j].text = race.GetTime(dt[j]).ToString("0.000") + endTime;
				}
			}
		}
	}

	/// <summary>
	/// Builds a 10 by 7 grid of labels from children named DataLine-1 to DataLine-10. Each row
	/// holds Label-Num followed by Value-1 to Value-6, so a row index in RefreshData matches this
	/// layout.
	/// </summary>
	private List<List<UILabel>> GetGrid(GameObject container)
	{
		List<List<UILabel>> grid = new List<List<UILabel>>();

		for (int i = 1; i <= 10; i++)
		{
			GameObject line = container.GetFirstChildByName("DataLine-" + i);
			List<UILabel> ll = new List<UILabel>();

			GameObject label = line.GetFirstChildByName("Label-Num");
			UILabel l = label.GetComponent<UILabel>();
			ll.Add(l);

			for (int j = 1; j <= 6; j++)
			{
				label = line.GetFirstChildByName("Value-" + j);
				l = label.GetComponent<UILabel>();
				ll.Add(l);
			}

			grid.Add(ll);

		}

		return grid;
	}

	private void Close()
	{
		uiScreen.Deactivate();
	}
}
