/*
 * Stretches this transform across the top or bottom edge of a background, also in edit mode. Each
 * frame it re-runs the layout if recalculate is set, z has drifted, or the background was
 * reassigned or rescaled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundBorderPositioner : MonoBehaviour
{
	public Transform background;

	private Transform _backgroundCached;

	private Vector3 _backgroundScaleCached;

	private Transform _cachedTransform;

	public bool negative;

	public bool recalculate;

	public float zPos = 15f;

	private void Awake()
	{
		_cachedTransform = base.transform;
		_backgroundCached = background;
		// Awake needs background to be assigned.
		_backgroundScaleCached = _backgroundCached.localScale;
		Adjust();
	}

	private void Update()
	{
		if (recalculate || _cachedTransform.localPosition.z != zPos || _backgroundCached != background || _backgroundCached.localScale.x != _backgroundScaleCached.x || _backgroundCached.localScale.y != _backgroundScaleCached.y)
		{
			_backgroundCached = background;
			_backgroundScaleCached = _backgroundCached.localScale;
			Adjust();
			recalculate = false;
		}
	}

	private void Adjust()
	{
		Vector3 localScale = _cachedTransform.localScale;
		localScale.x = _backgroundScaleCached.x;
		localScale.y = ((!negative) ? (-128) : 128);
		localScale.z = 1f;
		_cachedTransform.localScale = localScale;
		localScale = _cachedTransform.localPosition;
		localScale.x = 0f;
		localScale.z = zPos;
		// With a background y scale of 640 and negative false, y is 320 and the y scale is -128;
		// with negative true they are -320 and 128.
		localScale.y = _backgroundScaleCached.y / 2f * (float)((!negative) ? 1 : (-1));
		_cachedTransform.localPosition = localScale;
	}
}
