/*
 * Pulses a child UITexture between transparent and a tint while highlighting is enabled. Enabling
 * starts a self-repeating TweenColor chain in which each finished tween starts the opposite one.
 * The chain ends at its next step after highlighting is turned off, either through the property or
 * by a press.
 */
using UnityEngine;

public class ButtonHighlighter : MonoBehaviour
{
    [SerializeField]
    private float duration = 0.5f;
    
    private bool _highlightingEnabled;
    private UITexture _textureFX;

    public Color? ColorForTween;

    private UITexture TextureFX
    {
        get
        {
            if (_textureFX == null)
            {
                _textureFX = GetComponentInChildren<UITexture>();
            }
            return _textureFX;
        }
    }

    public bool HighlightingEnabled
    {
        get
        {
            return _highlightingEnabled;
        }
        set
        {
            _highlightingEnabled = value;
            if (_highlightingEnabled)
            {
                ReStartAnim();
            }
        }
    }

    private static readonly Color HidedColor = new Color(1, 1, 1, 0);
    private static readonly Color WhiteColor = new Color(1, 1, 1, 1);

    private void ReStartAnim()
    {
        TextureFX.color = HidedColor;
        Tween(false);
    }

    private void Tween(bool full)
    {
        if (!HighlightingEnabled)
        {
            TextureFX.color = HidedColor;
            return;
        }

        // With ColorForTween unset the pulse goes to opaque white; full=false tweens toward the
        // tint, full=true back to transparent.
        var tColor = ColorForTween.HasValue ? ColorForTween.Value : WhiteColor;
        var tTween = TweenColor.Begin(TextureFX.gameObject, duration, full ? HidedColor : tColor);

        // The callback flips full, so the sequence runs visible, hidden, visible for as long as
        // HighlightingEnabled stays true.
        tTween.onFinished = t => Tween(!full);
        tTween.enabled = true;
    }

    private void OnPress(bool isPressed)
    {
        if (!HighlightingEnabled)
        {
            return;
        }

        if (!isPressed)
        {
            return;
        }

        TextureFX.color = HidedColor;
        HighlightingEnabled = false;
    }
}
