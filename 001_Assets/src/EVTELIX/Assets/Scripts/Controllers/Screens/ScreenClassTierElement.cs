/*
 * Shows a car's class and tier as localized labels and tints a widget with a color looked up by
 * class number, falling back to white.
 */
using UnityEngine;
using System.Collections.Generic;
using static EVTELIX.Cars;
using EVTELIX.Network.Thrift.Model;

public class ScreenClassTierElement : MonoBehaviour
{
    /// <summary>
    /// Class numbers 0 to 14 map to tints, and several of them are plain white; GetClassColor
    /// returns white for any number not listed.
    /// </summary>
    private static readonly Dictionary<int, Color> _classColorDict = new Dictionary<int, Color>()
    {
        {0, Color.white},
        {1, new Color(110f / 255f, 110f / 255f, 110f / 255f, 1)},
        {2, new Color(1, 1, 1)},
        {3, new Color(85f / 255f, 250f / 255f, 97f / 255f, 1)},
        {4, new Color(18f / 255f, 94f / 255f, 16f / 255f, 1)},
        {5, new Color(3f / 255f, 233f / 255f, 254f / 255f, 1)},
        {6, new Color(0f / 255f, 18f / 255f, 1)},
        {7, new Color(82f / 255f, 12f / 255f, 5f / 255f, 1)},
        {8, new Color(141f / 255f, 103f / 255f, 11f / 255f, 1)},

        {9, new Color(1f, 1f, 1f, 1)},
        {10, new Color(1f, 1f, 1f, 1)},
        {11, new Color(1f, 1f, 1f, 1)},
        {12, new Color(1f, 1f, 1f, 1)},
        {13, new Color(1f, 1f, 1f, 1)},
        {14, new Color(1f, 1f, 1f, 1)}
    };

    [SerializeField]
    private UILabel labelClass;
    [SerializeField]
    private UILabel labelTier;
    [SerializeField]
    private UIWidget coloredWidget;

    /// <summary>
    /// Placeholder state with dashes and a white tint, for when no car is shown.
    /// </summary>
    public void InitEmpty()
    {
        labelClass.text = "-";
        labelTier.text = "-";
        coloredWidget.color = Color.white;
    }

    /// <summary>
    /// The enum is cast to its number so that both overloads share the same localization key and
    /// color lookup.
    /// </summary>
    public void Init(CarClass carClass, Tier tier)
    {
        Init((int)carClass, tier);
    }

    public void Init(int classID, Tier tier)
    {
        // Keys are "CarClass_" plus the number and "CarTier_" plus the tier enum name.
        labelClass.text = Localization.instance.Get("CarClass_" + classID);
        labelTier.text = Localization.instance.Get("CarTier_" + tier);
        coloredWidget.color = GetClassColor(classID);
    }

    public static Color GetClassColor(int classID)
    {
        return _classColorDict.ContainsKey(classID) ? _classColorDict[classID] : Color.white;
    }
}
