/*
 * One entry in a scrolled list of profiles. An entry is either empty, which the parameterless Init
 * dims and makes unclickable, or bound to a profile id and name. Clicking an unmarked bound entry
 * tweens it to the blue look. When the texture fade ends, each bound sibling is marked or unmarked
 * by id and the controller gets the selected id. Marking an entry also scrolls its panel so the
 * entry lies inside the clip area.
 */
using UnityEngine;

public class ScreenProfileElement : MonoBehaviour {
	public UIWidget background;
	public UIWidget border;
	public UILabel labelName;
	public UITexture textureFX;
	public UIWidget[] selectionMark;
	public float duration = 0.2f;
	/// <summary>
	/// Null means the entry holds no profile, and clicks and re-marking skip it.
	/// </summary>
	public long? ID { get; private set; }

	private bool _marked;
	private ScreenProfilesController _controller;
	private readonly Color _blueColor = new Color (0.0980392173f, 0.4196078479f, 1);
	private TweenAlpha _tweenAlpha;
	private ScreenProfileElement[] _allElements;
	
	public void Init() {
		ID = null;
		collider.enabled = false;
		background.alpha = 0.25f;
		border.alpha = 0.25f;
		textureFX.alpha = 0;
		foreach (var widget in selectionMark) {
			widget.alpha = 0;
		}
		labelName.text = string.Empty;
	}
	
	public void Init(ScreenProfilesController controller, string profileName, long profileID) {
		_controller = controller;
		ID = profileID;
		background.color = Color.white;
		border.color = Color.white;
		textureFX.alpha = 0;
		foreach (var widget in selectionMark) {
			widget.alpha = 0;
		}
		labelName.text = profileName;
	}

	private void Start() {
		// A mark set before Start is scrolled into view again here.
		if (_marked) {
			EnsureVisible();
		}
	}

	private void EnsureVisible() {
		var scrollView = GetComponent<UIDragPanelContents>().draggablePanel;
		if (scrollView == null) {
			scrollView = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
		
		var coldBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollView.transform, transform);
		var vec = scrollView.panel.clipRange;
		// The clip range holds the centre in x,y and the size in z,w. ConstrainRect returns the
		// offset that brings the entry's bounds inside that rectangle, and the panel moves by that
		// offset.
		var vclipBounds = new Bounds((Vector2)vec, new Vector2(vec.z, vec.w));
		var corner = NGUIMath.ConstrainRect(coldBounds.min, coldBounds.max, vclipBounds.min, vclipBounds.max);
		scrollView.MoveRelative(corner);
	}

	public void SetMarkCurrent(bool value) {
		_marked = value;
		background.color = value ? _blueColor : Color.white;
		border.color = value ? _blueColor : Color.white;
		textureFX.alpha = value ? 1 : 0;
		foreach (var widget in selectionMark) {
			widget.alpha = value ? 1 : 0.01f;
		}

		if (value) {
			EnsureVisible();
		}
	}

	private void OnClick() {
		if (_marked) return;
		if (!ID.HasValue)
			return;

		TweenColor.Begin(background.gameObject, duration, _blueColor);
		TweenColor.Begin(border.gameObject, duration, _blueColor);
		foreach (var widget in selectionMark) {
			TweenAlpha.Begin(widget.gameObject, duration, 1);
		}
		_tweenAlpha = TweenAlpha.Begin(textureFX.gameObject, duration, 1);
		_tweenAlpha.onFinished += OnMarkAnimationFinished;
	}

	private void OnMarkAnimationFinished(UITweener tweener) {
		// Clearing all callbacks stops this handler from running again on the same tweener.
		tweener.onFinished = null;
		_tweenAlpha = null;

        foreach (var element in GetAllElements()) {
            if (element.ID != null) {
                element.SetMarkCurrent(element.ID == ID);
            }
        }
		if (ID != null) {
		    _controller.SelectProfile(ID.Value);
		}
	}

	private ScreenProfileElement[] GetAllElements() {
		// The sibling array is cached on first use, so entries added to the parent later are not
		// included.
		return _allElements ?? (_allElements = transform.parent.GetComponentsInChildren<ScreenProfileElement>());
	}
}
