/*
 * Horizontal progress bar whose content can be dragged sideways and keeps drifting with momentum
 * after release. The content child is found lazily, and its width sets where markers land:
 * PlaceObject puts each marker at a fraction of that width. SetProgress and TweenProgress compare
 * each marker's x with width * progress to report it through the matching callback. Drag input
 * calls MoveHorizontal, and StartUpdateMomentum lets Update keep gliding and snap the content back
 * inside the limits.
 */
using System;
using UnityEngine;

public class ElementScrollableHorizontalProgressBar : MonoBehaviour
{
	[SerializeField]
	private Transform objectsContainerTransform;
	[SerializeField]
	private float limitXLeft = -650f;
	[SerializeField]
	private float limitXRight = 650f;
	[SerializeField]
	private float additionalWidth = 0f;

	/// <summary>
	/// The last drag step, reused as velocity by the momentum in Update.
	/// </summary>
	private float lastMovementDeltaX = 0f;
	private bool updateMomentum = false;

	public Action<GameObject> OnObjectPassed;
	public Action<GameObject> OnObjectPassThroughTween;
	public Action<GameObject> OnObjectNotPassed;

	private ElementScrollableHorizontalProgressBarContent content;

	private ElementScrollableHorizontalProgressBarContent Content
	{
		get
		{
			// Looked up once and cached; every other member depends on this child existing.
			if (content == null)
				content = gameObject.GetFirstChildrenByType<ElementScrollableHorizontalProgressBarContent>();

			return content;
		}
	}

	public void Init(float contentWidth)
	{
		this.Content.InitWidth(contentWidth, additionalWidth);
		// A fresh bar starts with its content's left edge on the left limit.
		this.Content.SetToPos(limitXLeft);
	}
	public GameObject PlaceObject(GameObject objectPrefab, float positionPercent)
	{
		var star = objectPrefab.Instantiate(objectsContainerTransform);
		// x = width * fraction: with width 1000, 0.25 puts the marker at 250. The marker starts
		// out reported as not passed.
		star.transform.localPosition = new Vector3(this.Content.Width * positionPercent, 0f, -50f);
		star.SetActive(true);
		if (OnObjectNotPassed != null)
		{
			OnObjectNotPassed.Invoke(star);
		}
		return star;
	}

	public void StartUpdateMomentum()
	{
		updateMomentum = true;
	}

	public void SetProgress(float progress)
	{
		this.Content.SetForegroundPercentage(progress);
		float progressPosX = this.Content.Width * progress;

		foreach (Transform star in this.objectsContainerTransform)
		{
			// With width 1000 and progress 0.3, a marker at 250 counts as passed and one at 400 as
			// not passed.
			if (star.localPosition.x < progressPosX)
			{
				if (OnObjectPassed != null)
				{
					OnObjectPassed.Invoke(star.gameObject);
				}
			}
			else if (OnObjectNotPassed != null)
			{
				OnObjectNotPassed.Invoke(star.gameObject);
			}
		}
	}

	public void TweenProgress(float progress, Action<float, bool> onTweenUpdate)
	{
		this.Content.TweenForegroundPercentage(progress, (factor, finished) =>
		{
			// Uses the content's current animated progress, so markers fire as the bar reaches
			// them. Passed markers are reported again on every tween update.
			float progressPosX = this.Content.Width * this.Content.CurrentProgress;

			foreach (Transform star in this.objectsContainerTransform)
			{
				if (star.localPosition.x < progressPosX)
				{
					if (OnObjectPassThroughTween != null)
					{
						OnObjectPassThroughTween.Invoke(star.gameObject);
					}
				}
			}

			if (onTweenUpdate != null)
			{
				onTweenUpdate(factor, finished);
			}
		});
	}

	public void MoveHorizontal(float deltaX)
	{
		this.lastMovementDeltaX = deltaX;
		var content = Content.CachedTransform;
		// Moves the content directly; limits are only enforced later by the momentum in Update.
		content.SetLocalXPos(Content.PosX + deltaX);
	}

	private void Update()
	{
		if (updateMomentum)
		{
			// Content dragged right of the left limit tweens back to it and momentum stops.
			if (Content.PosX > limitXLeft)
			{
				Content.TweenToPos(limitXLeft);
				this.lastMovementDeltaX = 0f;
				updateMomentum = false;

			}
			else if (Content.PosX + Content.Width + additionalWidth < limitXRight)
			{
				// If the right end, including additionalWidth, is left of the right limit, the
				// content tweens so that the end lines up with the limit.
				Content.TweenToPos(limitXRight - (Content.Width + additionalWidth));
				this.lastMovementDeltaX = 0f;
				updateMomentum = false;
			}
			else
			{
				var content = Content.CachedTransform;
				content.SetLocalXPos(Content.PosX + this.lastMovementDeltaX);
				// The velocity decays each frame by a lerp with t = deltaTime * 5: a step of 10 at
				// 0.02 s becomes 9. It stops once below 0.1.
				this.lastMovementDeltaX = Mathf.Lerp(this.lastMovementDeltaX, 0f, Time.deltaTime * 5f);

				if (Mathf.Abs(this.lastMovementDeltaX) < 0.1f)
				{
					this.lastMovementDeltaX = 0f;
					updateMomentum = false;
				}
			}
		}
	}
}
