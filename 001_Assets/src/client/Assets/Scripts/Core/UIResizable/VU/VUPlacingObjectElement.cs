/*
 * Forwards drags on a placed object to the parent progress bar when one exists. A release without
 * dragging calls OnObjectPressed, which subclasses override.
 */
using UnityEngine;

public class ElementScrollableHorizontalProgressBarPlacingObject : MonoBehaviour
{
	private ElementScrollableHorizontalProgressBar progressBar = null;

	private bool isDragged = false;


	private ElementScrollableHorizontalProgressBar ProgressBar { get { if (progressBar == null) progressBar = gameObject.GetFirstParentByType<ElementScrollableHorizontalProgressBar>(); return progressBar; } }


	private void OnPress(bool isPressed)
	{
		if (isPressed)
			isDragged = false;

		else if (isDragged)
		{
			// isDragged stays set until the next press clears it.
			if (ProgressBar != null)
				ProgressBar.StartUpdateMomentum();
		}
		else
			OnObjectPressed();
	}

	private void OnDrag(Vector2 delta)
	{
		isDragged = true;

		if (ProgressBar != null)
			ProgressBar.MoveHorizontal(delta.x);
	}

	protected virtual void OnObjectPressed()
	{
	}
}
