/*
 * Shows the clan points count as "x" followed by the number in the first UILabel found among the
 * children.
 */
using UnityEngine;

public class ScreenElementRaceResultsClanPoints : MonoBehaviour
{
	public void Init(int clanPointsCount)
	{
		gameObject.GetFirstChildrenByType<UILabel>().text = "x" + clanPointsCount;
	}
}
