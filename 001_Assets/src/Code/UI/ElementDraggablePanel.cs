/*
 * Runs a clipped UI panel whose children are laid out on a grid under one generated content
 * transform and scrolled by drag, momentum and button-driven tweens. Reset builds the content
 * transform and reads the clip area into rectBounds. AddPanelMember places each new member in the
 * grid cell after the previous one. Move applies drags directly and records the last delta. Per
 * frame, Update decays that delta as momentum and asks CheckForSpring whether the members'
 * bounding rect has left the clip area, in which case UpdateMomentumAndSpring tweens it back;
 * every position change reruns CheckVisibility to toggle member objects.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class ElementDraggablePanel : MonoBehaviour
{
	public enum DraggablePanelScrollType
	{
		Both,
		Horizontal,
		Vertical
	}

	[SerializeField]
	private DraggablePanelScrollType panelScrollType;

	[SerializeField]
	private int columnsRestrict;

	[SerializeField]
	private int rowsRestrict;

	[SerializeField]
	private float placingPadding;

	private Transform panelContentTransform;

	/// <summary>
	/// Clip area in panel-local space, stored by its bottom-left corner rather than its centre; set
	/// only in Reset.
	/// </summary>
	private Rect rectBounds;

	/// <summary>
	/// Bounding rect of all members, offset by the content transform's current position; refreshed
	/// by RecalculateMembersRect.
	/// </summary>
	private Rect rectMembers = default(Rect);

	private readonly List<ElementdraggablePanelMember> members = new List<ElementdraggablePanelMember>();

	/// <summary>
	/// Total length of a momentum glide; momentumLerpLeft counts down from it in seconds.
	/// </summary>
	private float momentumDuration = 1f;

	private bool animationInProgress;

	private bool updateMomentum;

	private float momentumLerpLeft;

	private Vector2 lastMoveDelta;

	private bool movementEnabled = true;

	private UIPanel uiPanel;

	private UIPanel UIPanel
	{
		get
		{
			if (uiPanel == null)
			{
				uiPanel = GetComponent<UIPanel>();
			}
			return uiPanel;
		}
	}

	private void Awake()
	{
		// Negative inspector values are treated as their magnitude. If both limits are zero, a
		// default grid is chosen: Horizontal gets one row, Vertical gets one column, and Both gets
		// 5x5.
		columnsRestrict = Mathf.Abs(columnsRestrict);
		rowsRestrict = Mathf.Abs(rowsRestrict);
		if (columnsRestrict == 0 && rowsRestrict == 0)
		{
			if (panelScrollType == DraggablePanelScrollType.Horizontal)
			{
				rowsRestrict = 1;
			}
			else if (panelScrollType == DraggablePanelScrollType.Vertical)
			{
				columnsRestrict = 1;
			}
			else
			{
				columnsRestrict = 5;
				rowsRestrict = 5;
			}
		}
		Reset();
	}

	public void Reset()
	{
		// Clear destroys every child, including an earlier PanelContent, so the content object is
		// always rebuilt here.
		Clear();
		GameObject gameObject = new GameObject
		{
			name = "PanelContent"
		};
		panelContentTransform = gameObject.transform;
		panelContentTransform.parent = base.transform;
		panelContentTransform.localPosition = Vector3.zero;
		panelContentTransform.localScale = Vector3.one;
		panelContentTransform.localRotation = Quaternion.identity;
		// clipRange holds centre x, y and size z, w; for example (0, 0, 400, 200) gives Rect(-200,
		// -100, 400, 200).
		rectBounds = new Rect(UIPanel.clipRange.x - UIPanel.clipRange.z / 2f, UIPanel.clipRange.y - UIPanel.clipRange.w / 2f, UIPanel.clipRange.z, UIPanel.clipRange.w);
		movementEnabled = true;
		updateMomentum = false;
		animationInProgress = false;
	}

	public void SetMovementEnabled(bool value)
	{
		movementEnabled = value;
	}

	public void Clear()
	{
		members.Clear();
		foreach (Transform item in base.transform)
		{
			// Destroy only takes effect at the end of the frame, so each child is deactivated
			// first to hide it at once.
			item.gameObject.SetActive(value: false);
			Object.Destroy(item.gameObject);
		}
		panelContentTransform = null;
	}

	public T AddPanelMember<T>(GameObject memberPrefab) where T : MonoBehaviour
	{
		// The first member sits at the origin. Each later one takes the cell after the last member
		// added, so placement depends on insertion order.
		GameObject gameObject = memberPrefab.Instantiate(panelContentTransform);
		ElementdraggablePanelMember component = gameObject.GetComponent<ElementdraggablePanelMember>();
		Vector3 zero = Vector3.zero;
		if (members.Count > 0)
		{
			ElementdraggablePanelMember elementdraggablePanelMember = members[members.Count - 1];
			int num = elementdraggablePanelMember.Row;
			int num2 = elementdraggablePanelMember.Column + 1;
			// A column limit fills rows left to right and wraps at the limit; with columnsRestrict
			// 3, a last member at row 0, column 2 puts the new one at row 1, column 0. Otherwise a
			// row limit fills columns top to bottom; with rowsRestrict 1 and a last member at row
			// 0, column 0, the row goes to 1 and the column stays 0, then wraps back to row 0,
			// column 1.
			if (columnsRestrict > 0)
			{
				if (num2 >= columnsRestrict)
				{
					num++;
					num2 = 0;
				}
			}
			else if (rowsRestrict > 0)
			{
				num++;
				num2--;
				if (num >= rowsRestrict)
				{
					num2++;
					num = 0;
				}
			}
			component.Row = num;
			component.Column = num2;
			// Cell offset uses the new member's own size, so this grid spacing assumes every
			// member is the same size.
			zero.x = component.RectRelative.width * (float)component.Column + (float)component.Column * placingPadding;
			zero.y = component.RectRelative.height * (float)component.Row + (float)component.Row * placingPadding;
		}
		component.CachedTransform.localPosition = zero;
		members.Add(component);
		gameObject.name = "PanelMember [" + (members.Count - 1) + "]{" + memberPrefab.name + "}";
		// A zero move cancels momentum and refreshes visibility for the new member.
		Move(Vector2.zero);
		RecalculateMembersRect();
		return gameObject.GetComponent<T>();
	}

	public void Move(Vector2 delta)
	{
		if (movementEnabled && !animationInProgress)
		{
			// A direct drag stops any glide, and its delta becomes the starting speed for the next
			// momentum phase.
			updateMomentum = false;
			lastMoveDelta = delta;
			MoveUnsafe(lastMoveDelta);
		}
	}

	public void UpdateMomentumAndSpring()
	{
		if (!movementEnabled || animationInProgress || updateMomentum)
		{
			return;
		}
		RecalculateMembersRect();
		if (panelScrollType == DraggablePanelScrollType.Horizontal)
		{
			// Only the horizontal mode is handled. Gaps under 1 unit are ignored. For example,
			// with bounds x -200 and width 400, members at x -150 and width 300 fit inside, so the
			// content shifts 50 left to align their left edges.
			bool flag = rectMembers.width <= rectBounds.width;
			float num = rectMembers.x - rectBounds.x;
			bool flag2 = num > 1f;
			float num2 = rectBounds.x + rectBounds.width - (rectMembers.x + rectMembers.width);
			bool flag3 = num2 > 1f;
			if (flag || (flag2 && flag3))
			{
				Vector3 localPosition = panelContentTransform.localPosition;
				localPosition.x -= num;
				animationInProgress = true;
				TweenPosition.Begin(panelContentTransform.gameObject, 0.2f, localPosition);
			}
			else if (flag2)
			{
				Vector3 localPosition2 = panelContentTransform.localPosition;
				localPosition2.x -= num;
				animationInProgress = true;
				TweenPosition.Begin(panelContentTransform.gameObject, 0.2f, localPosition2).onFinished = OnAnimationFinished;
			}
			else if (flag3)
			{
				Vector3 localPosition3 = panelContentTransform.localPosition;
				localPosition3.x += num2;
				animationInProgress = true;
				TweenPosition.Begin(panelContentTransform.gameObject, 0.2f, localPosition3).onFinished = OnAnimationFinished;
			}
			else
			{
				// With the members inside the bounds, a one-second glide starts from
				// lastMoveDelta.
				momentumDuration = (momentumLerpLeft = 1f);
				updateMomentum = true;
			}
		}
	}

	public void AlignLeft()
	{
		float x = rectMembers.x - rectBounds.x;
		panelContentTransform.AdjustLocalXPos(0f - x);
		CheckVisibility();
	}

	public void AlignRight()
	{
	}

	public void AlignTop()
	{
	}

	public void AlignBottom()
	{
	}

	/// <summary>
	/// While a tween runs, spring checks continue each frame; an out-of-bounds result clears the
	/// flags and UpdateMomentumAndSpring starts a new spring tween from the current position.
	/// </summary>
	private void Update()
	{
		if (!movementEnabled)
		{
			return;
		}
		if (animationInProgress)
		{
			CheckVisibility();
			if (CheckForSpring())
			{
				updateMomentum = false;
				animationInProgress = false;
				UpdateMomentumAndSpring();
				return;
			}
		}
		if (updateMomentum)
		{
			CheckVisibility();
			// Lerp factor is 1 minus the fraction of time left, so the per-frame step shrinks
			// linearly; halfway through a one-second glide, half of lastMoveDelta is applied.
			Vector2 delta = Vector2.Lerp(lastMoveDelta, Vector2.zero, 1f - momentumLerpLeft / momentumDuration);
			MoveUnsafe(delta);
			momentumLerpLeft -= Time.deltaTime;
			if (momentumLerpLeft <= 0f)
			{
				momentumLerpLeft = 0f;
				lastMoveDelta = Vector2.zero;
				updateMomentum = false;
			}
			// Hitting an edge during a glide stops it at once and hands over to the spring.
			if (CheckForSpring())
			{
				momentumLerpLeft = 0f;
				lastMoveDelta = Vector2.zero;
				updateMomentum = false;
				UpdateMomentumAndSpring();
			}
		}
	}

	private void OnLeftPressed()
	{
		if (movementEnabled && !animationInProgress && !updateMomentum)
		{
			// Steps by the first member's width, so at least one member must exist.
			TweenUnsafe(new Vector2(0f - members[0].RectLocal.width, 0f));
		}
	}

	private void OnRightPressed()
	{
		if (movementEnabled && !animationInProgress && !updateMomentum)
		{
			TweenUnsafe(new Vector2(members[0].RectLocal.width, 0f));
		}
	}

	private void MoveUnsafe(Vector2 delta)
	{
		if (!movementEnabled)
		{
			return;
		}
		if (panelScrollType == DraggablePanelScrollType.Horizontal)
		{
			delta.y = 0f;
		}
		else if (panelScrollType == DraggablePanelScrollType.Vertical)
		{
			delta.x = 0f;
		}
		// Axis locking happens before the zero checks, so a drag across the scroll axis results in
		// no movement.
		if (!MathfUtils.IsZero(delta.x))
		{
			panelContentTransform.AdjustLocalXPos(delta.x);
		}
		if (!MathfUtils.IsZero(delta.y))
		{
			panelContentTransform.AdjustLocalYPos(delta.y);
		}
		CheckVisibility();
	}

	private void TweenUnsafe(Vector2 delta)
	{
		if (!movementEnabled)
		{
			return;
		}
		if (panelScrollType == DraggablePanelScrollType.Horizontal)
		{
			delta.y = 0f;
		}
		else if (panelScrollType == DraggablePanelScrollType.Vertical)
		{
			delta.x = 0f;
		}
		Vector3 localPosition = panelContentTransform.localPosition;
		localPosition.x += delta.x;
		localPosition.y += delta.y;
		animationInProgress = true;
		TweenPosition.Begin(panelContentTransform.gameObject, 0.2f, localPosition).onFinished = OnAnimationFinished;
	}

	private void OnAnimationFinished(UITweener tweener)
	{
		animationInProgress = false;
		Move(Vector2.zero);
		RecalculateMembersRect();
	}

	/// <summary>
	/// Minimums and maximums start at 0, so the content origin is always inside the rect even if
	/// every member lies to one side of it.
	/// </summary>
	private void RecalculateMembersRect()
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		foreach (ElementdraggablePanelMember member in members)
		{
			Rect rectLocal = member.RectLocal;
			if (rectLocal.x < num)
			{
				num = rectLocal.x;
			}
			if (rectLocal.x + rectLocal.width > num3)
			{
				num3 = rectLocal.x + rectLocal.width;
			}
			if (rectLocal.y < num2)
			{
				num2 = rectLocal.y;
			}
			if (rectLocal.y + rectLocal.height > num4)
			{
				num4 = rectLocal.y + rectLocal.height;
			}
		}
		// The local member bounds are shifted into panel space so they can be compared with
		// rectBounds.
		rectMembers.x = num + panelContentTransform.localPosition.x;
		rectMembers.y = num2 + panelContentTransform.localPosition.y;
		rectMembers.width = num3 - num;
		rectMembers.height = num4 - num2;
	}

	private void CheckVisibility()
	{
		foreach (ElementdraggablePanelMember member in members)
		{
			float num = member.RectLocal.x + panelContentTransform.localPosition.x;
			float num2 = member.RectLocal.x + panelContentTransform.localPosition.x + member.RectLocal.width;
			float num3 = member.RectLocal.y + panelContentTransform.localPosition.y;
			float num4 = member.RectLocal.y + panelContentTransform.localPosition.y + member.RectLocal.height;
			if (panelScrollType == DraggablePanelScrollType.Horizontal)
			{
				// A member stays active when at least one of its edges lies strictly inside the
				// clip area on the scroll axis.
				bool flag = num > rectBounds.x && num < rectBounds.x + rectBounds.width;
				bool flag2 = num2 > rectBounds.x && num2 < rectBounds.x + rectBounds.width;
				member.gameObject.SetActive(flag || flag2);
				continue;
			}
			if (panelScrollType == DraggablePanelScrollType.Vertical)
			{
				bool flag3 = num3 > rectBounds.y && num3 < rectBounds.y + rectBounds.height;
				bool flag4 = num4 > rectBounds.y && num4 < rectBounds.y + rectBounds.height;
				member.gameObject.SetActive(flag3 || flag4);
				continue;
			}
			bool flag5 = num > rectBounds.x && num < rectBounds.x + rectBounds.width;
			bool flag6 = num2 > rectBounds.x && num2 < rectBounds.x + rectBounds.width;
			bool flag7 = num3 > rectBounds.y && num3 < rectBounds.y + rectBounds.height;
			bool flag8 = num4 > rectBounds.y && num4 < rectBounds.y + rectBounds.height;
			// In Both mode, any one edge inside on either axis keeps the member active.
			member.gameObject.SetActive(flag5 || flag6 || flag7 || flag8);
		}
	}

	private bool CheckForSpring()
	{
		if (!movementEnabled)
		{
			return false;
		}
		RecalculateMembersRect();
		if (panelScrollType == DraggablePanelScrollType.Horizontal)
		{
			// Same edge tests as UpdateMomentumAndSpring, so a true result here means that method
			// will start a spring tween.
			bool flag = rectMembers.width <= rectBounds.width;
			float num = rectMembers.x - rectBounds.x;
			bool flag2 = num > 1f;
			float num2 = rectBounds.x + rectBounds.width - (rectMembers.x + rectMembers.width);
			bool flag3 = num2 > 1f;
			if (flag || (flag2 && flag3))
			{
				return true;
			}
			if (flag2)
			{
				return true;
			}
			if (flag3)
			{
				return true;
			}
		}
		return false;
	}
}
