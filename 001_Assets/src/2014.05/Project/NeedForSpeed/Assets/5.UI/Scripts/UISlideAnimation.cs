/*
 * Toggles an object between two local positions on each press. Awake snaps it to position1. A
 * press tweens it to position2 if it sits exactly at position1, and otherwise back to position1.
 * _animState blocks new presses while a tween runs and returns to Default when the tween finishes.
 */
using UnityEngine;

public class UISlideAnimation : MonoBehaviour
{
    private Transform _cachedTransform;
    private UIScreen.ScreenAnimation _animState;
    public Vector3 position1;
    public Vector3 position2;
    public float duration = 0.2f;
    
    private Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    private void Awake()
    {
        cachedTransform.localPosition = position1;
        _animState = UIScreen.ScreenAnimation.Default;
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
            return;
        
        // Presses that arrive while a tween is still running are ignored.
        if (_animState != UIScreen.ScreenAnimation.Default)
            return; 
        
        // Vector3.Equals compares components exactly, so any position other than exactly position1
        // slides back to position1.
        if (cachedTransform.localPosition.Equals(position1))
        {
               _animState = UIScreen.ScreenAnimation.ShowAnim;
            TweenPosition.Begin(gameObject, duration, position2).onFinished = delegate(UITweener tweener) {
                // The finished tweener component is removed from the object before the state is
                // reset, re-enabling presses.
                Destroy(tweener);
                _animState = UIScreen.ScreenAnimation.Default;
            };
        } 
        else 
        {
            _animState = UIScreen.ScreenAnimation.ShowAnim;
            TweenPosition.Begin(gameObject, duration, position1).onFinished = delegate(UITweener tweener) {
                Destroy(tweener);
                _animState = UIScreen.ScreenAnimation.Default;
            };        
        }
    }
}
