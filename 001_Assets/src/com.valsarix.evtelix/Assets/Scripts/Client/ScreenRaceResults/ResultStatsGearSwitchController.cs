/*
 * Sets up one gear-shift or nitro marker on the race results line and its linked stats panel. Init
 * places the marker at its relative position along a line of LineLength units and shows the
 * matching icon. It fills the time, speed, RPM and grade labels and tints the chosen widgets by
 * grade. It then puts the stats panel in an evenly spaced slot chosen by index and turns the
 * connector line from the marker towards that panel. Child widget depths are raised by the
 * marker's rounded x, so markers further right draw above earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultStatsGearSwitchController : MonoBehaviour
{
	public static Color ColorBad = new Color(1f, 0f, 0f, 1f);// FF0000
	public static Color ColorGood = new Color(1*0.00392156862745098039215686274510f,
		177*0.00392156862745098039215686274510f, 1f, 1);// 01B1FF
	public static Color ColorPerfect = new Color(254*0.00392156862745098039215686274510f,
		221*0.00392156862745098039215686274510f, 1*0.00392156862745098039215686274510f, 1);// FFDD00
	public static Color ColorNitro = new Color(0*0.00392156862745098039215686274510f,
		254*0.00392156862745098039215686274510f, 209*0.00392156862745098039215686274510f, 1);// 00FFD1

	[SerializeField] private UILabel LabelTime;
	[SerializeField] private UILabel LabelSpeed;
	[SerializeField] private UILabel LabelRPM;
	[SerializeField] private UILabel LabelGrade;
	[SerializeField] private GameObject StatsGO;
	[SerializeField] private GameObject[] Icons;
	[SerializeField] private GameObject LineGO;
	[SerializeField] private Transform LineLineTransform;
	[SerializeField] private Transform LineCircleTransform;
	[SerializeField] private GameObject NitroLengthLineGO;
	[SerializeField] private List<UIWidget> WidgetsForRepaint;

	[SerializeField] private int LineLength = 1680;
	[SerializeField] private float SelfWidth = 220f;

	public void Init(SwitchData switchData, uint gearIndex, uint index, uint totalCount)
	{
		bool isNitro = switchData.type == SwitchType.NITRO;
		NitroLengthLineGO.SetActive(isNitro);
		
		ShowIcon(isNitro, gearIndex);
		
		float xPos = LineLength * switchData.relativePosition;
		// This must happen before PlaceStats, which reads transform.localPosition.x to offset the
		// panel slot.
		SetTransformXPos(transform, xPos);

		LabelGrade.text = isNitro ? "NITRO" : switchData.grade.ToString().ToUpper();

		SetTime(switchData);
		SetSpeed(switchData);
		SetRPM(switchData);

		// Depth is added, not set, so a second Init on the same instance raises the depths again.
		AdjustDepthes(xPos);

		Color color = ColorNitro;

		if(!isNitro)
		{	
			// Any grade other than GOOD or PERFECT keeps ColorBad.
			color = ColorBad;

			switch(switchData.grade)
			{
				case Grade.GOOD:
				{
					color = ColorGood;
					break;
				}
				case Grade.PERFECT:
				{
					color = ColorPerfect;
					break;
				}
			}
		}

		PaintWidgets(color);

		if (isNitro)
		{
			ScaleNitroTime(switchData);
		}
		
		PlaceStats(index, totalCount);
	}

	private void PlaceStats(uint index, uint totalCount)
	{		
		float firstStats = SelfWidth; // inital offset from beginning of the line
		float lastStats = LineLength - SelfWidth; // final offset from beginning of the line	
		
		float totalOffset = lastStats - firstStats;
		// With the defaults (220, 1680) the span is 1240; for totalCount 5 the spacing is 310, so
		// index 2 lands at 840. With one or zero switches the spacing is 0 and the panel sits at
		// 220.
		float offsetBetweenStats = totalCount > 1 ? totalOffset / (totalCount - 1) : 0f; // substract one because we need to found relative offset
		
		float initialStatsPos = (firstStats + (offsetBetweenStats * index)); //  initial position of stats
		// Subtracting the marker's own x keeps the panel on its line slot wherever the marker
		// sits.
		initialStatsPos -= transform.localPosition.x;
		SetTransformXPos(StatsGO.transform, initialStatsPos);
		
		SetLineRotation();
	}

	private void ShowIcon(bool isNitro, uint gearIndex)
	{
		// For example, gearIndex 0 gives "Object-Icon-2". Icons are matched by exact GameObject
		// name, and if none match, all are hidden.
		string iconName = "Object-Icon-" + (isNitro ? "Nitro" : (gearIndex + 2).ToString("0"));
		
		foreach(GameObject icon in Icons)
		{
			icon.SetActive(icon.name.Equals(iconName));
		}
	}

	private void SetTime(SwitchData switchData)
	{
		// Rounds to two decimals before formatting, so 1.236 shows as 1.24.
		float value = Mathf.Round(switchData.time * 100) / 100f;
		LabelTime.text = value.ToString("#0.00") + " " + Localization.instance.Get("labelSEC");
	}

	private void SetSpeed(SwitchData switchData)
	{
		float value = Mathf.Round(switchData.speed*100) / 100f;
		string measure = Options.IsMetric ? Localization.instance.Get("labelKMH") : Localization.instance.Get("labelMPH");
		LabelSpeed.text = value.ToString("#0.00") + " " + measure;
	}

	private void SetRPM(SwitchData switchData)
	{
		// RPM is shown as is, without rounding.
		LabelRPM.text = switchData.rpm + " " + Localization.instance.Get("labelRPM");
	}

	private void AdjustDepthes(float xPos)
	{
		List<UIWidget> widgets = gameObject.GetRecoursivelyAllObjectsByType<UIWidget>();

		foreach(UIWidget widget in widgets)
		{
			// A marker at x 840 adds 840 to every child widget's depth.
			widget.depth += Mathf.RoundToInt(xPos);
		}
	}

	private void PaintWidgets(Color color)
	{
		foreach(UIWidget widget in WidgetsForRepaint)
		{
			widget.color = color;
		}
	}

	private void ScaleNitroTime(SwitchData switchData)
	{
		// lengthPercents is a fraction of LineLength, so 0.1 gives 168, then a fixed 76 is added.
		float length = LineLength * switchData.lengthPercents;
		SetTransformXScale(NitroLengthLineGO.transform, length + 38f + 38f);
	}

	private void SetLineRotation()
	{
		Transform lineTransform = LineGO.transform;
		Transform statsTransform = StatsGO.transform;
		
		// The distance from line origin to panel stretches the line sprite and moves its end
		// circle to the tip.
		float distance = Vector3.Distance(lineTransform.localPosition, statsTransform.localPosition);
		SetLineLength(distance);
		
		Vector3 direction = new Vector3(statsTransform.localPosition.x - lineTransform.localPosition.x,
			statsTransform.localPosition.y - lineTransform.localPosition.y, 
			0).normalized;
		
		// Asin only yields -90..90 degrees, so the next two lines map the result into a full turn.
		// For direction (-0.6, 0.8), asin gives 53.13 and the negative x turns it into 126.87.
		float angle = Mathf.Asin(direction.y) * Mathf.Rad2Deg;
		
		angle = direction.x > 0 ? angle : 180 - angle;
		angle = direction.y > 0 ? angle : 360 + angle;
		lineTransform.localRotation = Quaternion.Euler(0, 0, angle);
	}
	
	private void SetLineLength(float length)
	{
		SetTransformXScale(LineLineTransform, length);
		SetTransformXPos(LineCircleTransform, length);
	}

	/// <summary>
	/// Changes only the x axis and keeps y and z.
	/// </summary>
	private void SetTransformXScale(Transform target, float xScale)
	{
		Vector3 scale = target.localScale;
		scale.x = xScale;
		target.localScale = scale;
	}
	
	/// <summary>
	/// Changes only the x axis and keeps y and z.
	/// </summary>
	private void SetTransformXPos(Transform target, float xPos)
	{
		Vector3 position = target.localPosition;
		position.x = xPos;
		target.localPosition = position;
	}
}
