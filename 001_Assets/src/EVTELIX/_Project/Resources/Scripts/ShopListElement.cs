/*
 * Base for shop tiles: setting NotDownloaded tints every listed widget dark grey, or back to white
 * when set to false.
 */
using UnityEngine;

public class ShopListElement : MonoBehaviour
{
	[SerializeField]
	private UIWidget[] grayedWidgets;

	private bool notDownloaded;

	public bool NotDownloaded
	{
		get
		{
			return notDownloaded;
		}
		set
		{
			notDownloaded = value;
			UIWidget[] array = grayedWidgets;
			foreach (UIWidget uIWidget in array)
			{
				uIWidget.color = ((!notDownloaded) ? Color.white : new Color(0.33f, 0.33f, 0.33f));
			}
		}
	}
}
