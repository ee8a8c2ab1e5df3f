// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): scroll views (UIDraggablePanel, UIDragPanelContents)
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;
	bool mPressed;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// Bounds of the contents in the panel's local space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// Moves the contents by `relative`, keeping the clipping area where it was on screen.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}

	/// Scrolls to a point of the contents: (0, 0) shows the top-left corner, (1, 1) the bottom-right.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 shift = Vector3.zero;
		if (scale.x != 0f) shift.x = cr.x - ox;
		if (scale.y != 0f) shift.y = cr.y - oy;
		MoveRelative(shift);
	}

	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		SetDragAmount(0f, 0f, false);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (constraint.magnitude > 0.001f)
		{
			MoveRelative(constraint);
			currentMomentum = Vector3.zero;
			return true;
		}
		return false;
	}

	/// Press state from the contents (UIDragPanelContents forwards OnPress).
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (pressed) currentMomentum = Vector3.zero;
		else if (currentMomentum.magnitude < 0.0001f) Finished();
	}

	/// A drag of the contents by `delta` (UIDragPanelContents forwards OnDrag).
	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
		MoveRelative(offset);
		currentMomentum = Vector3.Lerp(currentMomentum, currentMomentum + offset * 0.35f, 0.67f);
	}

	void Update()
	{
		if (mPressed || currentMomentum == Vector3.zero) return;
		float delta = Time.deltaTime;
		Vector3 step = currentMomentum * NGUIMath.SpringLerp(9f, delta);
		currentMomentum -= step;
		MoveRelative(step);
		if (currentMomentum.magnitude < 0.0001f)
		{
			currentMomentum = Vector3.zero;
			Finished();
		}
	}

	void Finished() { RestrictWithinBounds(false); }
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); }
	void OnPress(bool pressed) { if (enabled && draggablePanel != null) draggablePanel.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}
