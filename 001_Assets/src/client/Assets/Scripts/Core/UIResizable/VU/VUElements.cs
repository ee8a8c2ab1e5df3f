/*
 * Scrollable content of a horizontal progress bar. Its foreground fill is either the x scale or
 * the x position of its foreground transforms, bounded by ForegroundsValueBounds. InitWidth sets
 * the width, stretches the backgrounds and the collider, and sets the upper bound to the lower
 * bound plus that width. The percentage setters map 0 to 1 into those bounds. Drags are forwarded
 * to the parent ElementScrollableHorizontalProgressBar, and releasing after a drag starts its
 * momentum.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ElementScrollableHorizontalProgressBarContent : MonoBehaviour
{
	/// <summary>
	/// x is the empty value of the foreground and y the full value; InitWidth overwrites y.
	/// </summary>
	[SerializeField] private Vector2 ForegroundsValueBounds = Vector2.zero;
	[SerializeField] private Transform[] Backgrounds;
	
	[SerializeField] private Transform[] ForegroundsScalable;
	[SerializeField] private Transform[] ForegroundsPositionable;

	private Transform cachedTransform = null;

	private TweenPositionAndScaleList foregroundsTweener = null;

	private ElementScrollableHorizontalProgressBar progressBar = null;

	private bool isDragged = false;


	public float CurrentProgress
	{
		get
		{
			float currentProgress = 0f;
			
			// Progress comes from the first scalable foreground, falling back to the first
			// positionable one, and is 0 when both arrays are empty. With a lower bound of 10 and
			// Width 300, an x of 160 gives 0.5.
			if (ForegroundsScalable.Length > 0)
				currentProgress = (ForegroundsScalable[0].localScale.x - ForegroundsValueBounds.x) / Width;
			
			else if (ForegroundsPositionable.Length > 0)
				currentProgress = (ForegroundsPositionable[0].localPosition.x - ForegroundsValueBounds.x) / Width;

			return currentProgress;
		}
	}

	public Transform CachedTransform { get { if (cachedTransform == null) cachedTransform = transform; return cachedTransform; } }

	private TweenPositionAndScaleList ForegroundsTweener { get { if (foregroundsTweener == null) foregroundsTweener = GetComponent<TweenPositionAndScaleList>(); return foregroundsTweener; } }

	private ElementScrollableHorizontalProgressBar ProgressBar { get { if (progressBar == null) progressBar = gameObject.GetFirstParentByType<ElementScrollableHorizontalProgressBar>(); return progressBar; } }


	public float PosX { get { return CachedTransform.localPosition.x; } }

	public float Width { get; private set; }


	void Start()
	{
		// Init foreground value to be the lowest possible value.
		foreach (Transform t in ForegroundsScalable)
			t.SetLocalXScale(ForegroundsValueBounds.x);

		foreach (Transform t in ForegroundsPositionable)
			t.SetLocalXPos(ForegroundsValueBounds.x);

		ForegroundsTweener.onFinished = OnForegroundsTweenFinished;
	}

	public void InitWidth(float contentWidth, float additionalWidth)
	{
		Width = Mathf.Abs(contentWidth);

		foreach (Transform t in Backgrounds)
			t.SetLocalXScale(Width + additionalWidth);

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// The collider starts at local x 0 and spans the full width, so its centre sits at half of
		// it. contentWidth -300 with additionalWidth 20 gives Width 300, size 320 and centre 160,
		// and the upper bound becomes the lower bound plus 300.
		boxCollider.center = new Vector3((Width + additionalWidth) / 2f, boxCollider.center.y, boxCollider.center.z);
		boxCollider.size = new Vector3(Width + additionalWidth, boxCollider.size.y, boxCollider.size.z);

		ForegroundsValueBounds.y = Width + ForegroundsValueBounds.x;
	}

	public void SetForegroundPercentage(float percentage)
	{
		percentage = Mathf.Clamp01(percentage);

		float valueRange = ForegroundsValueBounds.y - ForegroundsValueBounds.x;
		// With bounds (10, 310), 0.5 maps to 160. The percentage is clamped first, so 1.4 maps to
		// 310.
		float exactValue = ForegroundsValueBounds.x + valueRange * percentage;
		SetForegroundExactValue(exactValue);
	}

	public void SetForegroundExactValue(float exactValue)
	{
		exactValue = Mathf.Clamp(exactValue, ForegroundsValueBounds.x, ForegroundsValueBounds.y);

		foreach (Transform t in ForegroundsScalable)
			t.SetLocalXScale(exactValue);

		foreach (Transform t in ForegroundsPositionable)
			t.SetLocalXPos(exactValue);
	}


	public void TweenForegroundPercentage(float percentage, System.Action<float, bool> onTweenUpdate)
	{
		percentage = Mathf.Clamp01(percentage);
		
		float valueRange = ForegroundsValueBounds.y - ForegroundsValueBounds.x;
		float exactValue = ForegroundsValueBounds.x + valueRange * percentage;
		TweenForegroundExactValue(exactValue, onTweenUpdate);
	}

	public void TweenForegroundExactValue(float exactValue, System.Action<float, bool> onTweenUpdate)
	{
		exactValue = Mathf.Clamp(exactValue, ForegroundsValueBounds.x, ForegroundsValueBounds.y);

		ForegroundsTweener.TweenX(exactValue, exactValue, 0.5f, onTweenUpdate);
	}

	private void OnForegroundsTweenFinished(UITweener tweener)
	{
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
			isDragged = false;
		
		else if (isDragged)
		{
			// Momentum starts only on a release that followed a drag; a plain tap does nothing
			// here.
			ProgressBar.StartUpdateMomentum();
			isDragged = false;
		}
	}

	private void OnDrag(Vector2 delta)
	{
		isDragged = true;
		ProgressBar.MoveHorizontal(delta.x);
	}

	public void TweenToPos(float xPos)
	{
		// Moves only along x over 0.2 seconds, keeping the current y and z.
		TweenPosition.Begin(gameObject, 0.2f, new Vector3(xPos, CachedTransform.localPosition.y, CachedTransform.localPosition.z));
	}

	public void SetToPos(float xPos)
	{
		CachedTransform.SetLocalXPos(xPos);
	}
}
