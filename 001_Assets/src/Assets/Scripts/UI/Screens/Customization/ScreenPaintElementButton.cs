/*
 * A scrollable part button. A press with no real drag selects its part in the paint screen and
 * plays the press animation. A horizontal drag moves the whole list through
 * ScreenPaintElementsList, and the list snaps back into range on release. SetSelection fades the
 * selected backgrounds and the effect texture.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenPaintElementButton : MonoBehaviour {
    public PaintDetail paintDetail;

    [SerializeField] private Transform backgroundSelectedContainer;
    private UIWidget[] _backgroundsSelected;

    [SerializeField] private GameObject[] detailsIconsAndLabels;
    [SerializeField] private UITexture textureFX;

    private ScreenPaintElementsList _list;
    /// <summary>
    /// Null until the first SetSelection, so that first call always applies.
    /// </summary>
    private bool? _selected;
    private float? _duration;
    private Transform _cachedTransform;

    private UIButtonAnimationColorScaleList _anim;

    private bool _pressed;
    private bool _movedWhilePressed;
    private float _treshold;

    private UIWidget[] backgroundsSelected {
        get {
            if (_backgroundsSelected == null) {
                _backgroundsSelected = backgroundSelectedContainer.GetComponentsInChildren<UIWidget>();
            }
            return _backgroundsSelected;
        }
    }
    private float duration {
        get {
            if (_duration == null) {
                // Read once from the press animation component and reused for every fade.
                _duration = GetComponent<UIButtonAnimationColorScaleList>().Duration;
            }
            return _duration.Value;
        }
    }
    public Transform cachedTransform {
        get {
            if (_cachedTransform == null) {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    public void Init(PaintDetail detail) {
        paintDetail = detail;
        
        foreach (var iconOrLabel in detailsIconsAndLabels) {
            iconOrLabel.SetActive(iconOrLabel.name.Equals("Detail-" + paintDetail.ToString()));
        }

        gameObject.name = "Detail-" + paintDetail;
        // The list is taken from the parent, so the button must sit directly under a
        // ScreenPaintElementsList.
        _list = transform.parent.GetComponent<ScreenPaintElementsList>();
        _anim = GetComponent<UIButtonAnimationColorScaleList>();
        // Kept off so the animation runs only for a press.
        _anim.enabled = false;
    }

    // We have to implement moving action this way cause ScrollView breaks animating for buttons if it was dragged
    private void OnPress(bool isPressed) {
        if (isPressed) {
            _movedWhilePressed = false;
            _pressed = true;
            _treshold = 0f;
            return;
        }
        _pressed = false;
        if (_movedWhilePressed) {
            // A release after dragging only snaps the list back; no part is selected.
            _list.ArrangeElements();
        } else if(!_movedWhilePressed) {
            _anim.enabled = true;
            _anim.StartAnim();
            _list.controller.SelectDetail(paintDetail);
        }
    }
    private void OnPressAnimated() { // play from receive message in anim
        _anim.enabled = false;
    }

    private void OnDrag(Vector2 delta) {
        if (!_pressed) {
            return;
        }
        // Drag distance adds up until it reaches 20 units; from then on it stays at 20 and each
        // drag event moves the list. Events of 8, 7 and 6 reach 21, so only the 6 moves the list.
        _treshold += Mathf.Abs(delta.x);
        if (_treshold >= 20f) {
            _treshold = 20f;
            _movedWhilePressed = true;
            _list.Move(delta.x);
        }
    }

    public void SetSelection(bool value) {
        if (value == _selected) {
            return;
        }
        _selected = value;
        foreach (var selectedBg in backgroundsSelected) {
            // Each fade starts from the opposite alpha: selecting sets the selected backgrounds to
            // 0, then fades them to 1 over the animation duration.
            selectedBg.alpha = value ? 0f : 1f;
            TweenAlpha.Begin(selectedBg.gameObject, duration, value ? 1f : 0f);
        }
        textureFX.alpha = value ? 0f : 1f;
        TweenAlpha.Begin(textureFX.gameObject, duration, value ? 1f : 0f);
    }
}
