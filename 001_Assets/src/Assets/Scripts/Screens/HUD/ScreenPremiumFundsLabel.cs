/*
 * Shows the profile's premium funds as a row of digit prefabs followed by an icon. Update polls
 * the injected settings every frame and calls Refresh only when the funds differ from the cached
 * value. Refresh rebuilds the digits right to left from x = 0, puts the icon after them, and
 * scales the whole label so it fits within MaxWidth.
 */
using EVTELIX;
using UnityEngine;

public class ScreenPremiumFundsLabel : MonoBehaviour
{
    [Inject]
    private Settings _settings;

    [SerializeField]
    private Transform labelContainer;

    [SerializeField]
    private Transform icon;

    [SerializeField]
    private GameObject[] prefabsDigits;

    [SerializeField]
    private float MaxWidth;

    /// <summary>
    /// -1 makes the first Update that sees a profile run Refresh, as long as the funds are not -1
    /// themselves.
    /// </summary>
    private int _cachedFunds = -1;

    [SerializeField]
    private float MaxScale = 0.75f;

    private Vector3 CurrentScale = Vector3.one;

    void Awake()
    {
        DependencyInjector.Inject(this);
    }

    void Start()
    {
        // Keeps the authored z scale, because Refresh only overwrites x and y.
        CurrentScale = transform.localScale;
    }

    void Update()
    {
        if (_settings.Profile != null && _settings.Profile.PremiumFunds != _cachedFunds)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        _cachedFunds = _settings.Profile.PremiumFunds;

        foreach (Transform tr in labelContainer)
        {
            // Destroy only takes effect later in the frame, so the old digit is hidden now to keep
            // it from overlapping the new ones.
            tr.gameObject.SetActive(false);
            Destroy(tr.gameObject);
        }

        string str = _cachedFunds.ToString("#0");

        int posX = 0;
        for (int i = str.Length - 1; i >= 0; i--)
        {
            var go = prefabsDigits[int.Parse(str[i].ToString())].Instantiate(labelContainer);
            go.SetActive(true);
            go.transform.localScale = prefabsDigits[int.Parse(str[i].ToString())].transform.localScale;
            go.transform.localPosition = new Vector3(posX, 0, 0);
            posX -= Mathf.RoundToInt(go.transform.localScale.x);
        }

        posX -= 20;
        icon.localPosition = new Vector3(posX, 0, 0);

        if (MaxWidth > 0)
        {
            // The width runs from x = 0 to the icon's far edge. For 345 with digits 30 wide, posX
            // ends at -90 and the icon goes to -110, so an icon 40 wide gives 150. With MaxWidth
            // 100 the factor is 100 / 150 ≈ 0.67. The factor never exceeds MaxScale, which is also
            // used when the label already fits.
            var currentWidth = Mathf.Abs(icon.localPosition.x - icon.localScale.x);
            var currentFactor = MaxScale;

            if (currentWidth > MaxWidth)
            {
                currentFactor = MaxWidth / currentWidth;
            }

            if (currentFactor > MaxScale)
            {
                currentFactor = MaxScale;
            }

            CurrentScale.x = CurrentScale.y = currentFactor;

            transform.localScale = CurrentScale;
        }
    }

    /// <summary>
    /// The new width is only applied at the next Refresh, which runs only when the funds change.
    /// </summary>
    public void SetMaxWidth(int maxWidth)
    {
        MaxWidth = maxWidth;
    }
}
