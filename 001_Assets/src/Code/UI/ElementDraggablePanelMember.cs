/*
 * A draggable panel member that caches its transform, collider and parent panel on first use and
 * exposes the collider bounds as rectangles. Drag deltas go to the parent panel. On release, a
 * drag starts the panel's momentum and spring, while a press without a drag sends
 * OnPanelMemberClicked.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ElementdraggablePanelMember : MonoBehaviour
{
	private Transform cachedTransform;

	private BoxCollider boxCollider;

	private Rect? rectRelative;

	private ElementDraggablePanel panel;

	private bool dragging;

	private Rect rectLocal = default(Rect);

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = base.transform;
			}
			return cachedTransform;
		}
	}

	public BoxCollider BoxCollider
	{
		get
		{
			if (boxCollider == null)
			{
				boxCollider = GetComponent<BoxCollider>();
			}
			return boxCollider;
		}
	}

	public Rect RectRelative
	{
		get
		{
			if (!rectRelative.HasValue)
			{
				// Computed once, so later collider changes are not reflected. A center of (0,0)
				// and a size of (100,50) give x -50 and y -25.
				rectRelative = new Rect(BoxCollider.center.x - BoxCollider.size.x / 2f, BoxCollider.center.y - BoxCollider.size.y / 2f, BoxCollider.size.x, BoxCollider.size.y);
			}
			return rectRelative.Value;
		}
	}

	public Rect RectLocal
	{
		get
		{
			// Recomputed on every call from the current local position.
			rectLocal.x = base.transform.localPosition.x + RectRelative.x;
			rectLocal.y = base.transform.localPosition.y + RectRelative.y;
			rectLocal.width = RectRelative.width;
			rectLocal.height = RectRelative.height;
			return rectLocal;
		}
	}

	public int Row { get; set; }

	public int Column { get; set; }

	public ElementDraggablePanel Panel
	{
		get
		{
			if (panel == null)
			{
				panel = gameObject.GetFirstParentByType<ElementDraggablePanel>();
			}
			return panel;
		}
	}

	private void OnDrag(Vector2 delta)
	{
		dragging = true;
		Panel.Move(delta);
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			dragging = false;
		}
		else if (dragging)
		{
			Panel.UpdateMomentumAndSpring();
		}
		else
		{
			// SendMessage reaches only this game object's own components.
			base.gameObject.SendMessage("OnPanelMemberClicked", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
