/*
 * Holds the scene references that one clan column needs for drawing.
 */
using UnityEngine;

public class ClanStatistics : MonoBehaviour
{
    public Transform column;
    public UILabel labelPercent;
    public UILabel labelClanPointsCoefficient;
    public GameObject selectionFX;
}
