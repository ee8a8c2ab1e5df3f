/*
 * Fills one row of distance statistics from a SwitchData record: the localized distance name, a
 * grade colored with the gear-switch palette, RPM, time and speed. Every label except the name is
 * optional and is skipped when unassigned, so one component serves rows with fewer columns. Init
 * returns its own GameObject so callers can use the row directly.
 */
using UnityEngine;

public class ResultStatsDistanceController : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelShiftGrade;
	public UILabel labelTime;
	public UILabel labelSpeed;
	public UILabel labelRPM;

	public GameObject Init(SwitchData switchData)
	{
		labelName.text = Localization.instance.Get(switchData.distance);

		if(labelShiftGrade != null)
		{
			labelShiftGrade.text = Localization.instance.Get(switchData.grade.ToString());
			
			// A grade of zero is treated like BAD, so an unset grade gets the bad color; a grade
			// matching none of these branches keeps the label's existing color.
			if (switchData.grade == Grade.BAD || switchData.grade == 0)
			{
				labelShiftGrade.color = ResultStatsGearSwitchController.ColorBad;
			}
			else
			if (switchData.grade == Grade.GOOD)
			{
				labelShiftGrade.color = ResultStatsGearSwitchController.ColorGood;
			}
			else
			if (switchData.grade == Grade.PERFECT)
			{
				labelShiftGrade.color = ResultStatsGearSwitchController.ColorPerfect;
			}
		}
		
		if(labelRPM != null)
		{
			labelRPM.text = switchData.rpm + " " + Localization.instance.Get("labelRPM");
		}
		
		if(labelTime != null)
		{
			// Rounds to hundredths before formatting, e.g. 5.4567 becomes 546/100 = 5.46 and is
			// shown as "5.46" plus the localized seconds suffix.
			float value = Mathf.Round(switchData.time*100)/100f; 
			labelTime.text = value.ToString("#0.00") + " " + Localization.instance.Get("labelSEC");
		}
		
		if(labelSpeed != null)
		{
			float value = Mathf.Round(switchData.speed*100)/100f;
			labelSpeed.text = value.ToString("#0.00") + " " + (Options.IsMetric ? Localization.instance.Get("labelKMH") : Localization.instance.Get("labelMPH"));
		}

		return gameObject;
	}
}
