/*
 * A checkbox that animates between states. A press fades alphaWidgets to maxAlpha or 0 and shifts
 * the label's effect color, and the checked flag flips only when the fade ends. User presses then
 * send messageName to the receiver, while setting isChecked runs the same animation silently.
 * SetCheckedForce sets the state and visuals at once without tweening.
 */
using UnityEngine;

public class UIAnimatedCheckbox : MonoBehaviour
{
    public delegate void AnimationFinishedCallback();
    
    [SerializeField] private GameObject recieverGO;
    [SerializeField] private string messageName;
    [SerializeField] private bool sendParameter;
    [SerializeField] private bool noDisabling;
    [SerializeField] private UILabel label;
    [SerializeField] private bool _checked = true;
    [SerializeField] private UIWidget[] alphaWidgets;
    [SerializeField] private float maxAlpha = 1f;
    [SerializeField] private float duration = 0.2f;
    
    public AnimationFinishedCallback onAnimationFinishedForcedEvent;
    
    private TweenAlpha _tweenAlpha;

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
            return;

        // With noDisabling, a press on a checked box is ignored, so the user can only turn it on.
        if (noDisabling && isChecked)
            return;

        Animate(false);
    }

    private void Animate(bool silent)
    {
        if (label != null)
        {
            TweenLabelEffectColor.Begin(label.gameObject, duration,
                isChecked
                    ? new Color(0f, 0f, 0f, 0.5f)
                    : new Color(1f, 1f, 1f, 0.5f));
        }
        
        
        // _tweenAlpha ends up as the last widget's tween, and only that tween carries the finish
        // handler.
        foreach (UIWidget widget in alphaWidgets)
        {
            _tweenAlpha =
                TweenAlpha.Begin(widget.gameObject, duration,
                    isChecked
                        ? 0f
                        : maxAlpha);
            
            
        }
        
        if (silent)
            _tweenAlpha.onFinished +=  OnAnimationFinishedSilent;
        else
            _tweenAlpha.onFinished += OnAnimationFinished;
    }

    private void OnAnimationFinishedSilent(UITweener tweener)
    {
        tweener.onFinished = null;
        _tweenAlpha = null;
        
        // The flag flips at the end of the animation, so isChecked still reads the old value while
        // the animation runs.
        _checked = !_checked;
        
        if (onAnimationFinishedForcedEvent != null)
            onAnimationFinishedForcedEvent();
    }

    private void OnAnimationFinished(UITweener tweener)
    {
        tweener.onFinished = null;
        _tweenAlpha = null;
        
        _checked = !_checked;
        
        if (recieverGO != null)
        {
            if (sendParameter)
                recieverGO.SendMessage(messageName, gameObject);
            else
                recieverGO.SendMessage(messageName);
        }

        if (onAnimationFinishedForcedEvent != null)
            onAnimationFinishedForcedEvent();
    }

    public bool isChecked
    {
        get
        {
            return _checked;
        }
        set
        {
            // The setter never assigns _checked directly: it starts a silent animation whose
            // finish handler toggles the value.
            if (_checked != value)
                Animate(true);
        }
    }

    public void SetCheckedForce(bool value)
    {
        _checked = value;

        if (label != null)
            label.effectColor = isChecked ? new Color(1f, 1f, 1f, 0.5f) : new Color(0f, 0f, 0f, 0.5f);

        foreach (UIWidget widget2 in alphaWidgets)
            widget2.alpha = isChecked ? maxAlpha : 0f;
    }
}
