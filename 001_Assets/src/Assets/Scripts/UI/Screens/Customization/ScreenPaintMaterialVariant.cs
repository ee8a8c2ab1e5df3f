/*
 * A selectable paint finish option: pressing it selects its finish in the paint screen, and
 * SetSelection cross-fades its normal and selected backgrounds and its effect texture.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenPaintMaterialVariant : MonoBehaviour {
    public PaintFinishType paintType;
    public UIWidget[] backgroundsNormal;
    public UIWidget[] backgroundsSelected;
    public UITexture textureFX;

    private ScreenPaintMaterialsList _list;
    private bool? _selected;
    private float? _duration;

    // getters, setters
    public bool selected {
        // False until the first SetSelection sets a value.
        get { return _selected ?? false; }
    }
    private float duration {
        get {
            if (_duration == null) {
                _duration = GetComponent<UIButtonAnimationColorScaleList>().Duration;
            }
            return _duration.Value;
        }
    }

    private void Start() {
        // The list comes from the parent, so the variant must sit directly under a
        // ScreenPaintMaterialsList.
        _list = transform.parent.GetComponent<ScreenPaintMaterialsList>();
    }

    private void OnPress(bool isPressed) {
        _list.controller.SelectPaintType(paintType);
    }

    public void SetSelection(bool value) {
        if (value == _selected) {
            return;
        }

        _selected = value;
        foreach (var normalBg in backgroundsNormal) {
            // Selecting fades normal backgrounds from 1 to 0 and selected ones from 0 to 1;
            // deselecting does the reverse.
            normalBg.alpha = value ? 1f : 0f;
            TweenAlpha.Begin(normalBg.gameObject, duration, value ? 0f : 1f);
        }
        foreach (var selectedBg in backgroundsSelected) {
            selectedBg.alpha = value ? 0f : 1f;
            TweenAlpha.Begin(selectedBg.gameObject, duration, value ? 1f : 0f);
        }
        textureFX.alpha = value ? 0f : 1f;
        TweenAlpha.Begin(textureFX.gameObject, duration, value ? 1f : 0f);
    }
}
