/*
 * Each LateUpdate moves the assigned texture onto this widget's position.
 */
using UnityEngine;

public class MapBackgroundWidget : UIWidget
{
	public Transform texture;

	void LateUpdate()
	{
		texture.position = transform.position;
	}
}
