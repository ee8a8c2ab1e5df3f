/*
 * A screen component that fades every UIPanel under it in and out with alpha tweens. Activation
 * and showing requested before Start are queued in flags that Start consumes, so a freshly
 * instantiated screen activates and fades in on its first frame. Each lifecycle step is reported
 * by SendMessage to this object and to extra receivers, and through the onActivated/onDeactivated
 * delegates. Deactivate runs the hide fade, fires the notifications and then destroys the object.
 * currentAnimState is Default except while a fade is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public class UIScreen : MonoBehaviour
{
    /// <summary>
    /// Read by IsAnimating and by UIScreenSounds; ShowAnim and HideAnim last only while a fade
    /// runs.
    /// </summary>
    public enum ScreenAnimation
    {
        Default,
        ShowAnim,
        HideAnim
    }

    /// <summary>
    /// While this screen is visible and hosts the main UI camera, Escape sends it an OnPress
    /// true/false pair, which simulates a click.
    /// </summary>
    public GameObject backButton;

    [SerializeField]
    private List<UIPanel> UIPanelsToIgnore;

    protected Action showingCallback;
    protected Action hidingCallback;

    protected bool _activated;
    protected bool _visible;
    /// <summary>
    /// _showCalled and _activateCalled hold requests made before Start, which clears them after
    /// acting on them.
    /// </summary>
    private bool _showCalled;
    private bool _activateCalled;
    /// <summary>
    /// Kept until a show animation starts; it then becomes showingCallback and is cleared here.
    /// </summary>
    private Action _activateCallback;

    private List<UIPanel> _panels;
    /// <summary>
    /// Set by SwitchToFast; fades then skip tweens and complete within the same call.
    /// </summary>
    private bool _fastScreen;
    public UIScreen.ScreenAnimation currentAnimState { get; internal set; }


    public UIScreenStaticManager.DelegateCallback onDeactivated;
    public UIScreenStaticManager.DelegateCallback onActivated;

    public float duration = 0.3f;
    public bool activateOnInstantiation = true;

    public List<GameObject> additionalMessageRecievers = new List<GameObject>();

    /// <summary>
    /// The caller's callback, onDeactivated, the deactivated message and Destroy run in that order,
    /// and only after the hide fade ends.
    /// </summary>
    public virtual void Deactivate(Action callback = null)
    {
        StartHideAnimation(() =>
        {
            if (callback != null)
                callback();

            if (onDeactivated != null)
                onDeactivated(this);

            SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_DEACTIVATED);

            Destroy(gameObject);
        });
    }

    public virtual void Activate()
    {
        Activate(null);
    }

    /// <summary>
    /// Only sets flags, and those flags are read only in Start, so this takes effect when called
    /// before the screen's first frame; InstantiateScreen calls it right after instantiating.
    /// </summary>
    public virtual void Activate(Action callback)
    {
        _activateCallback = callback;
        _activateCalled = true;
        _showCalled = true;
    }

    /// <summary>
    /// Once activated, this re-sends the activation notifications; before that it queues activation
    /// for Start without queuing a show, so no fade-in happens.
    /// </summary>
    public virtual void ActivateWithoutShow()
    {
        if (_activated)
        {
            if (onActivated != null)
                onActivated(this);

            SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_ACTIVATED);
        }
        else
            _activateCalled = true;
    }

    /// <summary>
    /// Once activated, this starts the fade-in with any stored activate callback; before that it
    /// defers the fade to Start.
    /// </summary>
    public virtual void ShowUIScreen()
    {
        if (_activated)
        {
            StartShowAnimation(_activateCallback);
            _activateCallback = null;
        }
        else
            _showCalled = true;
    }

    public void AnimateShow(Action callback = null)
    {
        StartShowAnimation(callback);
    }

    public void AnimateHide(Action callback)
    {
        StartHideAnimation(callback);
    }

    public bool IsAnimating()
    {
        return currentAnimState != ScreenAnimation.Default;
    }

    public bool activated
    {
        get { return _activated; }
    }

    public bool visible
    {
        get { return _visible; }
    }

    public void SwitchToFast()
    {
        _fastScreen = true;
    }

    public void ResetPanels()
    {
        _panels = null;
    }
    
    /// <summary>
    /// The activation notifications fire before the show fade starts, so handlers run while the
    /// panels are still at their current alpha.
    /// </summary>
    void Start()
    {
        if (_activateCalled)
        {
            _activated = true;

            if (onActivated != null)
                onActivated(this);

            SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_ACTIVATED);

            _activateCalled = false;
        }

        if (_showCalled)
        {
            StartShowAnimation(_activateCallback);
            _activateCallback = null;

            _showCalled = false;
        }
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Limits the back key to the screen whose transform is the direct parent of the main
            // UI camera.
            if (visible && UICamera.mainCamera != null && UICamera.mainCamera.transform.parent == transform)
            {
                if (backButton != null)
                {
                    backButton.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    backButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                }

                SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_HARDWARE_BACK_PRESSED);
            }
        }
    }
        
    /// <summary>
    /// Each panel is set to alpha 0 and tweened to 1 over duration. Only the first panel's tween
    /// reports completion; the rest start together with the same duration. With no panels,
    /// completion runs at once.
    /// </summary>
    protected virtual void StartShowAnimation(Action callback)
    {
        currentAnimState = ScreenAnimation.ShowAnim;
        showingCallback = callback;

        SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_START_SHOWING);

        if (_fastScreen)
        {
            OnShowAnimated();
            return;
        }

        // Becomes true once the first tween carries the completion hook.
        var needWait = false;

        foreach (var panel in panels)
        {
            panel.alpha = 0f;

            if (needWait)
                TweenAlpha.Begin(panel.gameObject, duration, 1f);
            else
            {
                TweenAlpha.Begin(panel.gameObject, duration, 1f).onFinished = OnShowTweenFinished;
                needWait = true;
            }
        }

        if (!needWait)
            OnShowAnimated();
    }

    protected virtual void OnShowTweenFinished(UITweener tweener)
    {
        // Unhooks so that a later tween reusing this tweener does not call OnShowAnimated again.
        tweener.onFinished = null;
        OnShowAnimated();
    }

    protected virtual void OnShowAnimated()
    {
        currentAnimState = ScreenAnimation.Default;
        _visible = true;

        if (showingCallback != null)
            showingCallback();

        SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_SHOWN);
    }

    /// <summary>
    /// DontRequireReceiver means a missing handler is not an error; null entries in the extra list
    /// are skipped.
    /// </summary>
    void SendMessageToReceivers(string message)
    {
        gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);

        foreach (var _gameObject in additionalMessageRecievers)
        {
            if (_gameObject != null)
                _gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// _visible is cleared at the start of the fade, so Escape stops reaching this screen at once;
    /// _activated stays set until OnHideAnimated.
    /// </summary>
    protected virtual void StartHideAnimation(Action callback)
    {
        currentAnimState = ScreenAnimation.HideAnim;
        _visible = false;
        hidingCallback = callback;

        SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_START_HIDING);

        if (_fastScreen)
        {
            OnHideAnimated();
            return;
        }

        var needWait = false;

        foreach (var panel in panels)
        {
            panel.alpha = 1f;

            if (needWait)
                TweenAlpha.Begin(panel.gameObject, duration, 0f);
            else
            {
                TweenAlpha.Begin(panel.gameObject, duration, 0f).onFinished = OnHideTweenFinished;
                needWait = true;
            }
        }

        if (!needWait)
            OnHideAnimated();
    }

    protected virtual void OnHideTweenFinished(UITweener tweener)
    {
        tweener.onFinished = null;
        OnHideAnimated();
    }

    protected virtual void OnHideAnimated()
    {
        currentAnimState = ScreenAnimation.Default;

        _activated = false;

        if (hidingCallback != null)
            hidingCallback();

        SendMessageToReceivers(UIScreenStaticManager.MESSAGE_NAME_HIDDEN);
    }
    
    /// <summary>
    /// Scanned once and cached until ResetPanels clears the cache; the ignore list is applied again
    /// on every read.
    /// </summary>
    protected List<UIPanel> panels
    {
        get
        {
            if (_panels == null)
                _panels = gameObject.GetRecoursivelyAllObjectsByType<UIPanel>();

            if (_panels != null && UIPanelsToIgnore != null)
            {
                foreach (var panel in UIPanelsToIgnore)
                    if (_panels.Contains(panel))
                        _panels.Remove(panel);
            }

            return _panels;
        }
    }

}
