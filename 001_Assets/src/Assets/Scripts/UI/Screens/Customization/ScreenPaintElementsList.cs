/*
 * Builds the part buttons for the paint screen, one for each listed part that passes the car
 * applier's CheckParts, laid out 400 units apart, and records those parts as availableDetails. It
 * also keeps the row within bounds: Move drags the buttons freely, and ArrangeElements tweens them
 * back into range.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenPaintElementsList : MonoBehaviour {
    [Inject] private EnvironmentManager _garageManager;
    [Inject] private UIAssetManager _uiAssetManager;
    public ScreenPaintCustomController controller;
    private readonly List<ScreenPaintElementButton> _buttons = new List<ScreenPaintElementButton>();
    private readonly List<PaintDetail> _availableDetails = new List<PaintDetail>();

    public List<PaintDetail> availableDetails {
        get { return _availableDetails; }
    }

    public void InitList() {
        DependencyInjector.Inject(this);
        var carApplier = _garageManager.GetGarageEnvironment().CurrentCar.CustomizationApplier;
        _availableDetails.Clear();
        _buttons.Clear();

        Vector3 position = Vector3.zero;
        var buttonPrefab = _uiAssetManager.GetPrefab("Element-PaintDetailButton");
        // Fixed order of parts; the buttons and availableDetails follow this order, skipping parts
        // that CheckParts rejects.
        var details = new[] {
            PaintDetail.ALL,
            PaintDetail.DOORS,
            PaintDetail.HOOD,
            PaintDetail.FRONT_BUMPER,
            PaintDetail.REAR_BUMPER,
            PaintDetail.MIRRORS,
            PaintDetail.SPOILER,
            PaintDetail.TOP,
            PaintDetail.TRUNK
        };
        foreach (var detail in details) {
            if (carApplier.CheckParts(detail)) {
                _availableDetails.Add(detail);
                var go = buttonPrefab.Instantiate(transform);
                go.transform.localPosition = position;
                position.x += 400f;
                var button = go.GetComponent<ScreenPaintElementButton>();
                button.Init(detail);
                _buttons.Add(button);
            }
        }
        ArrangeElements();
    }

    public void MarkByDetail(PaintDetail paintDetail) {
        foreach (var button in _buttons) {
            button.SetSelection(button.paintDetail == paintDetail);
        }
    }

    public void ArrangeElements() {
        var offsetX = 0f;
        // Needs at least one button. If the first button sits right of -810, the row shifts so
        // that it lands at -810; failing that, if the last sits left of 810, the last lands at
        // 810. Freshly built buttons at 0, 400 and 800 move to -810, -410 and -10.
        var offsetLeft = _buttons[0].cachedTransform.localPosition.x;
        var offsetRight = _buttons[_buttons.Count - 1].cachedTransform.localPosition.x;
        if (offsetLeft > -810f) {
            offsetX = -810f - offsetLeft;
        } else if (offsetRight < 810f) {
            offsetX = 810f - offsetRight;
        } 
        foreach (var button in _buttons) {
            var pos = button.cachedTransform.localPosition;
            pos.x += offsetX;
            TweenPosition.Begin(button.gameObject, 0.15f, pos);
        }
    }

    public void Move(float deltaX) {
        foreach (var button in _buttons) {
            // Inactive buttons are not moved, and positions change at once with no tween.
            if (!button.gameObject.activeSelf) {
                continue;
            }
            var pos = button.cachedTransform.localPosition;
            pos.x += deltaX;
            button.cachedTransform.localPosition = pos;
        }
    }
}
