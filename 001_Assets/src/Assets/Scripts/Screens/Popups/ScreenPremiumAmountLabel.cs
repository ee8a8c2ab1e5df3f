/*
 * Shows a premium amount as an icon followed by digit prefabs, aligned left, right or centred on x
 * = 0. Init destroys the previous children, instantiates the icon copy first and then one prefab
 * per digit in reading order, and records them in _actualSymbols. Align then lays them out left to
 * right, using each transform's x scale as its width.
 */
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class ScreenPremiumAmountLabel : MonoBehaviour {

    public Transform labelContainer;
    public Transform icon;
    public GameObject[] prefabsDigits;

    public UIAnchor.Side side = UIAnchor.Side.Center;

    /// <summary>
    /// Index 0 is always the icon, because Init adds it before any digit.
    /// </summary>
    readonly List<Transform> _actualSymbols = new List<Transform>();

    public void Init(int amount)
    {
        _actualSymbols.Clear();

        foreach (Transform tr in labelContainer)
        {
            tr.gameObject.SetActive(false);
            // Destroy is deferred to later in the frame, so the old symbols are hidden now to keep
            // them from overlapping the new ones.
            Destroy(tr.gameObject);
        }

        string str = amount.ToString("#0");

        var go = icon.gameObject.Instantiate(labelContainer);
        go.SetActive(true);
        go.transform.localScale = icon.localScale;
        _actualSymbols.Add(go.transform);

        for (int i = 0; i < str.Length; i++)
        {
            // Each character of the "#0" string indexes the digit prefab array, so the array is
            // expected to hold the digits 0 to 9 in order.
            go = prefabsDigits[int.Parse(str[i].ToString(CultureInfo.InvariantCulture))].Instantiate(labelContainer);
            go.SetActive(true);
            go.transform.localScale = prefabsDigits[int.Parse(str[i].ToString(CultureInfo.InvariantCulture))].transform.localScale;
            _actualSymbols.Add(go.transform);
        }

        Align();
    }

    private void Align()
    {
        Vector3 pos = Vector3.zero;

        switch (side)
        {
            case UIAnchor.Side.Left:
                pos.x = 0f;
                break;
            case UIAnchor.Side.Right:
                // Leave space for margin to the right
                pos.x = -20f;
                // The starting point is -20 minus the total width, so after the 20 gap inserted
                // after the icon the row ends exactly at x = 0.
                foreach (Transform tr in _actualSymbols)
                {
                    pos.x -= tr.localScale.x;
                }
                break;
            default:
                // Leave space for margin
                float width = 20f;
                // Example: an icon 40 wide and two digits 30 wide give width 120, so the row
                // starts at -60, the first digit sits at 0 and the row ends at 60.
                foreach (Transform tr in _actualSymbols)
                {
                    width += tr.localScale.x;
                }
                // Move to scene center (if 0.5, 0.5 is middle which is 0, 0)
                pos.x = -(width / 2f);
                break;
        }

        _actualSymbols[0].localPosition = pos;
        // Leave space for margin between icon and first number
        pos.x += _actualSymbols[0].localScale.x;
        // The 20 gap is the same margin counted in the Right and Center totals above.
        pos.x += 20f;
        for (int i = 1; i < _actualSymbols.Count; i++)
        {
            _actualSymbols[i].localPosition = pos;
            pos.x += _actualSymbols[i].localScale.x;
        }
    }
}
