/*
 * Places one switch marker along a horizontal track and draws a leader line from it to a stats box
 * laid out in a centered row. Init positions the marker from the switch's relative position and
 * stretches a length bar. It fills the time, speed and RPM labels and gives later indices higher
 * widget depths, so later switches draw above earlier ones. It then sets the line's length and
 * angle from the marker to its stats box.
 */
using UnityEngine;

public class ResultStatsNitroSwitchController : MonoBehaviour
{
	public UIWidget[] widgetsForLayering;
	public UILabel labelTime;
	public UILabel labelSpeed;
	public UILabel labelRPM;
	public GameObject statsGO;
	public GameObject lineGO;
	public GameObject lengthGO;

	/// <summary>
	/// The track spans local x from -847 to 847, which is 1694 units wide.
	/// </summary>
	private static float minPos = -847f;
	private static float maxPos = 847f;

	public void Init(SwitchData switchData, int index, int totalCount)
	{		
		// E.g. relativePosition 0.5 gives -847 + 1694 * 0.5 = 0, the track's center.
		float xPos = minPos + (Mathf.Abs(maxPos - minPos) * switchData.relativePosition);
		
		transform.localPosition = new Vector3(xPos, 0, 0);
				
		float length = Mathf.Abs(maxPos - minPos) * switchData.lengthPercents;
		// The bar gets a fixed 38 added twice on top of the scaled length, e.g. lengthPercents 0.1
		// gives 169.4 + 76.
		lengthGO.transform.localScale = new Vector3(length + 38 + 38, lengthGO.transform.localScale.y, lengthGO.transform.localScale.z);

		// Rounding keeps four decimals, but the "#0.00" format then shows only two.
		float timeValue = Mathf.Round(switchData.time * 10000) / 10000f;
		
		labelTime.text = timeValue.ToString("#0.00") + " " + Localization.instance.Get("labelSEC");

		float speedValue = Mathf.Round(switchData.speed * 100) / 100f;
		labelSpeed.text = speedValue.ToString("#0.00") + " " + (Options.IsMetric ? Localization.instance.Get("labelKMH") : Localization.instance.Get("labelMPH"));

		labelRPM.text = switchData.rpm + " " + Localization.instance.Get("labelRPM");
		
		int i = 0;
		
		foreach(UIWidget widget in widgetsForLayering)
		{
			// Each switch gets its own block of 100 depths, e.g. index 2 gives 300, 301 and so on;
			// more than 100 widgets would run into the next block.
			widget.depth = (index + 1) * 100 + i;
			i++;
		}
		
		// Stats boxes are spaced 220 apart and centered on zero, e.g. with 3 switches index 0 sits
		// at -220 and index 2 at 220. The box x is then made relative to the marker by subtracting
		// xPos.
		float firstStats = (totalCount - 1) / 2f * -220;
		float statsPos = firstStats + (index * 220); //  initial position of stats
		
		float statsY = statsGO.transform.localPosition.y;
		statsGO.transform.localPosition = new Vector3(statsPos - xPos, statsY, 0);
		
		// A non-positive y is raised by 175 for the line target only; the box keeps its original
		// y.
		statsY = statsY > 0 ? statsY : statsY + 175;
		Vector2 angle = new Vector2(statsPos - xPos, statsY);
		
		float length2 = Vector2.Distance(Vector2.zero, angle);
		SetLineLength(length2);
		
		// Asin of the normalized y gives -90 to 90 degrees. The next two lines mirror the angle
		// for leftward targets and shift negative results into the 0 to 360 range. E.g. target
		// (-100, 100) gives 45, then 180 - 45 = 135.
		float finalAngle = Mathf.Asin(angle.normalized.y) * Mathf.Rad2Deg;
		
		finalAngle = angle.x > 0 ? finalAngle : 180 - finalAngle;
		finalAngle = angle.y > 0 ? finalAngle : 360 + finalAngle;
		lineGO.transform.localRotation = Quaternion.Euler(0, 0, finalAngle);
	}

	private void SetLineLength(float length)
	{
		// Both named children must exist under lineGO: the line is stretched to the length, and
		// the circle is moved to its far end.
		SetTransformXScale(lineGO.GetFirstChildByName("0-1-line").transform, length);
		SetTransformXPos(lineGO.GetFirstChildByName("0-2-circle").transform, length);
	}
	
	private void SetTransformXScale(Transform target, float xScale)
	{
		Vector3 scale = target.localScale;
		scale.x = xScale;
		target.localScale = scale;
	}
	
	private void SetTransformXPos(Transform target, float xPos)
	{
		Vector3 position = target.localPosition;
		position.x = xPos;
		target.localPosition = position;
	}
}
