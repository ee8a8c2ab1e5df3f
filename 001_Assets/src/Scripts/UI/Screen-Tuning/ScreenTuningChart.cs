/*
 * Draws an RPM-versus-speed chart from an array of RpmSpeed points. Each transform in lines is a
 * segment that joins its own pair of points, 2i and 2i+1. Refresh derives the RPM scale from the
 * data, fixes the speed scale, writes the axis labels, then places, stretches and rotates each
 * segment. CalculatePosition maps a point into the rectangle from speedMinX to speedMaxX and from
 * rpmMinY to rpmMaxY.
 */
using UnityEngine;

public class ScreenTuningChart : MonoBehaviour
{
    [SerializeField]
    private float rpmMinY = 10f;
    [SerializeField]
    private float rpmMaxY = 550f;

    [SerializeField]
    private float speedMinX = 10f;
    [SerializeField]
    private float speedMaxX = 550f;

    [SerializeField]
    private Transform[] lines;
    [SerializeField]
    private Transform lineRed;
    [SerializeField]
    private UILabel labelMaxRPM;
    [SerializeField]
    private UILabel labelHalfRPM;
    [SerializeField]
    private UILabel labelMaxSpeed;
    [SerializeField]
    private UILabel labelHalfSpeed;
    [SerializeField]
    private UILabel labelSpeed;

    private UIPanel _uiPanel;
    private UIPanel uiPanel
    {
        get
        {
            if (_uiPanel == null)
            {
                _uiPanel = GetComponent<UIPanel>();
            }
            return _uiPanel;
        }
    }

    /// <summary>
    /// Uses the absolute x scale of the first child, so a flipped child still gives a positive
    /// factor for the clip size.
    /// </summary>
    private float ScalerScale
    {
        get
        {
            return Mathf.Abs(transform.GetChild(0).localScale.x);
        }
    }

    public void Blank(bool value = true)
    {
        for (var i = 0; i < lines.Length; i++)
        {
            lines[i].gameObject.SetActive(!value);
        }

        lineRed.gameObject.SetActive(!value);
    }

    /// <summary>
    /// With empty data, maxRPM stays 0 and every segment is hidden, so CalculatePosition never
    /// divides by zero.
    /// </summary>
    public void Refresh(CarCalculator.RpmSpeed[] data)
    {
        Blank(false);

        labelSpeed.text = Localization.instance.Get(Options.IsMetric ? "labelKMHUpper" : "labelMPHUpper");

        float maxRPM = 0f, maxSpeed = 0f;
        foreach(var d in data)
        {
            if (d.rpm > maxRPM)
            {
                maxRPM = d.rpm;
            }

            if (Options.IsMetric)
            {
                if (d.SpeedKmh > maxSpeed)
                {
                    maxSpeed = d.SpeedKmh;
                }
            }
            else
            {
                if (d.SpeedMph > maxSpeed)
                {
                    maxSpeed = d.SpeedMph;
                }
            }
        }

        // Rounds the RPM scale up to the next hundred, for example 7234 becomes 7300, with a half
        // label of 3650.
        maxRPM = Mathf.Ceil(maxRPM / 100f) * 100f;
        // The speed scale is fixed at 400 in either unit, so the labels read 400 and 200.
        maxSpeed = 400;

        labelMaxRPM.text = maxRPM.ToString();
        labelHalfRPM.text = Mathf.RoundToInt(maxRPM / 2).ToString();

        labelMaxSpeed.text = maxSpeed.ToString();
        labelHalfSpeed.text = Mathf.RoundToInt(maxSpeed / 2).ToString();

        for (var i = 0; i < lines.Length; i++)
        {
            // For example, with 5 points segments 0 and 1 are drawn, and segment 2 onward is
            // hidden because index 5 is out of range.
            int firstIndex = i * 2;
            int secondIndex = firstIndex + 1;

            if (firstIndex >= data.Length || secondIndex >= data.Length)
            {
                lines[i].gameObject.SetActive(false);
            }
            else
            {
                Vector3 firstPosition = CalculatePosition(data[firstIndex], maxRPM, maxSpeed);
                Vector3 secondPosition = CalculatePosition(data[secondIndex], maxRPM, maxSpeed);
                lines[i].localPosition = firstPosition;

                var vector = lines[i].localScale;
                // The x scale is set to the length between the two points, stretching the segment
                // from firstPosition.
                vector.x = Vector3.Distance(firstPosition, secondPosition);
                if (vector.x > float.MaxValue)
                {
                    vector.x = 1f;
                }
                lines[i].localScale = vector;

                // Rotates by minus the arcsine of the normalized direction's y, converted to
                // degrees.
                lines[i].transform.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Asin((firstPosition - secondPosition).normalized.y) * 57.29578f);
            }
        }

        // The red line sits at the top of the RPM range, which the rounded maximum RPM maps to.
        lineRed.localPosition = new Vector3(0f, rpmMaxY, 0f);

        if (uiPanel != null)
        {
            var vec = uiPanel.clipRange;
            vec.z = vec.w = 1030f * ScalerScale;
            uiPanel.clipRange = vec;
        }
    }

    /// <summary>
    /// A linear map of both axes. For example, rpm 3650 with a maximum of 7300 gives a factor of
    /// 0.5 and y = 10 + 0.5 × 540 = 280 with the default fields. Speed uses km/h or mph according
    /// to Options.IsMetric.
    /// </summary>
    private Vector3 CalculatePosition(CarCalculator.RpmSpeed data, float maxRPM, float maxSpeed)
    {
        Vector3 result = new Vector2();

        var rpmFactor = data.rpm / maxRPM;

        var speedFactor = data.SpeedKmh / maxSpeed;
        if (!Options.IsMetric)
        {
            speedFactor = data.SpeedMph / maxSpeed;
        }

        result.x = speedMinX + speedFactor * (speedMaxX - speedMinX);
        result.y = rpmMinY + rpmFactor * (rpmMaxY - rpmMinY);

        if (result.x > float.MaxValue)
        {
            result.x = 1f;
        }

        return result;
    }
}
