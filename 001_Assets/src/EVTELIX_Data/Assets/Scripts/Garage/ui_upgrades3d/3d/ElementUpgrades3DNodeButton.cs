/*
 * A node button in a horizontally dragged list of upgrade nodes. It tells taps from drags:
 * horizontal movement is added up until it passes `TRESHOLD`, and from then on drag deltas go to
 * the parent list's `Move`. On release, a drag ends with `StopMove`, while a tap on an unselected
 * node calls `SelectNode`. `Blank` greys the node and disables its collider, and `Init` restores
 * the collider.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ElementUpgrades3DNodeButton : MonoBehaviour {
	private const float TRESHOLD = 10f;

	[SerializeField] private UIWidget BackgroundWidget;
	[SerializeField] private UISprite IconSprite;
	[SerializeField] private GameObject FxGO;

	private bool _selected;
	private bool _dragged;
	private float _dragDelta;

	private Transform _cachedTransform;

	public Transform CachedTransform {
		get {
			if (_cachedTransform == null) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	private ElementUpgrades3DNodesList _list;

	private ElementUpgrades3DNodesList List {
		get {
			if (_list == null) {
				// The list is read from the direct parent, so the button must be a child of the
				// object holding the list component.
				_list = CachedTransform.parent.GetComponent<ElementUpgrades3DNodesList>();
			}
			return _list;
		}
	}

	public UpgradeCategory Category { get; private set; }

	public UpgradeUnit Unit { get; private set; }

	public void Blank() {
		IconSprite.gameObject.SetActive(false);

		BackgroundWidget.color = Color.gray;	
		collider.enabled = false;
	}

	public void Init(UpgradeCategory category, UpgradeUnit unit) {
		Category = category;
		Unit = unit;

		// The sprite name is built from the string forms of the category and the unit.
		string iconSpriteName = "Node-" + Category + "-" + Unit;

		IconSprite.gameObject.SetActive(true);
		IconSprite.spriteName = iconSpriteName;

		BackgroundWidget.color = new Color(0.2745098f, 0.2745098f, 0.8235294f);
		collider.enabled = true;
	}

	public void SetSelection(bool flag) {
		if (_selected != flag) {
			_selected = flag;

			TweenAlpha.Begin(FxGO, 0.2f, _selected ? 1f : 0f).onFinished = Object.Destroy;
		}
	}

	private void OnPress(bool isPressed) {
		if (isPressed) {
			_dragged = false;
			_dragDelta = 0f;
			return;
		}

		if (_dragged) {
			List.StopMove();
		}

		// A release after a drag, or on a node that is already selected, does not select.
		if (!_dragged && !_selected) {
			List.SelectNode(this);
		}
	}

	private void OnDrag(Vector2 delta) {
		// Movement before the threshold is never passed to `Move`. With steps of 4, 4 and 4 the
		// total reaches 12, and only the fourth step moves the list.
		if (_dragDelta > TRESHOLD) {
			List.Move(delta.x);
			_dragged = true;
		} else {
			_dragDelta += Mathf.Abs(delta.x);
		}
	}

	public void UpdateFX() {
		// The effect object is shown only while the node's local x lies between -450 and 450,
		// inclusive.
		if (CachedTransform.localPosition.x < -450f || CachedTransform.localPosition.x > 450f) {
			FxGO.SetActive(false);
		} else {
			FxGO.SetActive(true);
		}
	}
}
