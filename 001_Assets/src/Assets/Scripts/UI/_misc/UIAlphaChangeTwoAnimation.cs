/*
 * Cross-fades two widgets back and forth while its screen is shown. Showing the screen fades
 * widget2 in quickly. After that, each finished tween reverses the fade direction over duration
 * and hooks the next handler. Hiding the screen stops the chain and fades both widgets out.
 */
using UnityEngine;

public class UIAlphaChangeTwoAnimation : MonoBehaviour
{
    public UIWidget widget1;
    public UIWidget widget2;
    public float duration = 4f;
    public float startEndDuration = 0.1f;
    
    private TweenAlpha _tweenAlpha;
    private bool _continueAnimation;

    private void Start()
    {
        widget1.alpha = 0f;
        widget2.alpha = 0f;
    }

    private void OnScreenStartShowing()
    {
        _continueAnimation = true;

        widget1.alpha = 0f;
        widget2.alpha = 0f;

        _tweenAlpha = TweenAlpha.Begin(widget2.gameObject, startEndDuration, 1f);
        _tweenAlpha.onFinished += OnShownWidget2;
    }

    private void OnScreenStartHiding()
    {
        _continueAnimation = false;
        TweenAlpha.Begin(widget1.gameObject, startEndDuration, 0f);
        TweenAlpha.Begin(widget2.gameObject, startEndDuration, 0f);
    }

    /// <summary>
    /// Clearing onFinished removes this handler before the next fade on the same object is hooked.
    /// </summary>
    private void OnShownWidget2(UITweener tweener)
    {
        tweener.onFinished  = null;
        _tweenAlpha = null;
        
        widget1.alpha = 0f;
        widget2.alpha = 1f;
        
        TweenAlpha.Begin(widget1.gameObject, duration, 1f);
        _tweenAlpha = TweenAlpha.Begin(widget2.gameObject, duration, 0f);

        // Once hiding has begun, no handler is attached, so the chain ends with this fade.
        if (_continueAnimation)
            _tweenAlpha.onFinished += OnShownWidget1;
    }
    
    private void OnShownWidget1(UITweener tweener)
    {
        tweener.onFinished  = null;
        _tweenAlpha = null;
        
        widget1.alpha = 1f;
        widget2.alpha = 0f;
        
        TweenAlpha.Begin(widget1.gameObject, duration, 0f);
        _tweenAlpha = TweenAlpha.Begin(widget2.gameObject, duration, 1f);

        if (_continueAnimation)
            _tweenAlpha.onFinished += OnShownWidget2;
    }
}
