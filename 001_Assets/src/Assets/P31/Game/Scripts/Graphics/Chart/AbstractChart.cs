/*
 * Draws a chart as a chain of line-prefab segments under a container, one for each pair of
 * neighbouring samples, sized to the background's local scale. Subclasses pick the plotted value
 * through GetValue. Refresh first clears the segments it made last time, which are tracked in a
 * list, so it can be called again and again.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public abstract class AbstractChart : MonoBehaviour
{
    public const float DEFAULT_MAX_VALUE = 500f;

    [SerializeField]
    private UnityEngine.Transform BackgroundTransform;

    [SerializeField]
    private GameObject LinePrefab;

    [SerializeField]
    private Transform LinesContainer;

    [SerializeField]
    private GameObject LegendGO;

    [SerializeField]
    private Color LinesColor = Color.white;

    private List<Transform> lines = new List<Transform>();

    public abstract float GetValue(TorqueCurveSample data);

    public Color GetColor()
    {
        return LinesColor;
    }

    /// <summary>
    /// Draws chart lines from the data sequence of torque curve
    /// </summary>
    /// <param name="data">tachometer data by rpm</param>
    /// <param name="maxRpm">max Rpm (x)</param>
    /// <param name="maxValue">max value (y)</param>
    public void Refresh(List<TorqueCurveSample> data, float maxRpm, float maxValue, Color color)
    {
        Clear();

        if (data == null || data.Count <= 0)
        {
            return;
        }

        var size = (Vector2) BackgroundTransform.localScale;
        var offset = Vector2.zero;

        // Y gives each segment a fixed thickness of 3. X is set for each segment to its length.
        var scale = new Vector3(0, 3, 1);

        // start point 
        var prevPoint = new Vector3();
        // Maps rpm onto the width, so 3500 rpm with maxRpm 7000 and width 400 lands at x 200.
        prevPoint.x = offset.x + size.x * (data[0].Rpm / maxRpm);
        prevPoint.y = offset.y + size.y * (GetValue(data[0]) / maxValue);
        prevPoint.z = 0;

        for (int i = 1; i < data.Count; i++)
        {
			var point = new Vector3(0, 0, 0);
            point.x = offset.x + size.x * (data[i].Rpm / maxRpm);
			point.y = offset.y + size.y * (GetValue(data[i]) / maxValue);
            point.z = 0;

            scale.x = Vector2.Distance(prevPoint, point);

			var go = ObjectExtensions.Instantiate(LinePrefab, LinesContainer);
            var trans = go.transform;

	        go.SetActive(true);
            // Passing white means no override, so the serialized LinesColor is used instead.
            go.GetComponent<UISprite>().color = color != Color.white ? color : LinesColor;
            trans.localPosition = prevPoint;
            trans.localScale = scale;
			// Turns the segment by the asin of its unit direction's y, which gives -90 to 90
			// degrees. For example, direction (0.6, 0.8) gives about 53.13 degrees.
			trans.localRotation = Quaternion.AngleAxis((180/Mathf.PI)*Mathf.Asin((point - prevPoint).normalized.y), Vector3.forward);

            lines.Add(trans);

            prevPoint = point;
        }
    }

    /// <summary>
    /// Clears charts lines
    /// </summary>
    public void Clear()
    {
        foreach (var trans in lines)
        {
			// Deactivated first because Destroy only takes effect at the end of the frame, so the
			// line disappears at once.
			trans.gameObject.SetActive(false);
            Destroy(trans.gameObject);
        }
        lines.Clear();
    }
}
