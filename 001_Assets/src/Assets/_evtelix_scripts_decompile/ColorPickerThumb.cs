/*
 * Keeps a slider thumb on a circular arc. Whenever its local position changes, x is recomputed
 * from y so the thumb lies on a circle of radius radius centred at (-radius, yOffset).
 */
using UnityEngine;

public class ColorPickerThumb : MonoBehaviour
{
	private Vector3 previousPos;

	public float radius = 900f;

	public float yOffset = 380f;

	private void OnDrag()
	{
		// Stops any running spring so an animation started from code does not fight the drag.
		SpringPosition component = base.GetComponent<SpringPosition>();
		if (component != null)
		{
			component.enabled = false;
		}
	}

	private void LateUpdate()
	{
		if (base.transform.localPosition != this.previousPos)
		{
			this.AdjustHorizontally();
		}
	}

	public void AdjustHorizontally()
	{
		float num = this.radius * this.radius;
		float num2 = Mathf.Pow(base.transform.localPosition.y - this.yOffset, 2f);
		// For example, at y equal to yOffset x is 0, the rightmost point of the arc.
		base.transform.localPosition = new Vector3(Mathf.Sqrt(num - num2) - this.radius, base.transform.localPosition.y, 0f);
		this.previousPos = base.transform.localPosition;
	}
}
