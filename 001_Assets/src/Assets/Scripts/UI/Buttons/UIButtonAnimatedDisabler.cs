/*
 * Greys out and blocks a button. Turning it off saves each widget's current color, disables the
 * BoxCollider and the color-scale animation, and tints the widgets with ColorDisabled while
 * keeping their alpha. Turning it back on restores the saved colors. The components are fetched
 * lazily and cached.
 */
using UnityEngine;

public class UIButtonAnimatedDisabler : MonoBehaviour
{
    private UIButtonAnimationColorScaleList _anim;

    private UIButtonAnimationColorScaleList anim
    {
        get { return _anim ?? (_anim = GetComponent<UIButtonAnimationColorScaleList>()); }
    }
    
    
    private BoxCollider _boxCollider;
    private BoxCollider boxCollider
    {
        get
        {
            // The this != null check skips the lookup once the Unity object is destroyed, and null
            // is returned.
            if (_boxCollider == null && this != null)
                _boxCollider = GetComponent<BoxCollider>();
            
            return _boxCollider;
        }
    }

    [SerializeField] private UIWidget[] widgets;
    private Color[] _widgetsStartColors;
    
    /// <summary>
    /// When set, the widgets are collected again from all children each time the button is
    /// disabled.
    /// </summary>
    [SerializeField] private bool automitacSearchWidgets;

    [SerializeField] private Color ColorDisabled = new Color(0.5f, 0.5f, 0.5f);
    
    [SerializeField] private bool disableOnStart;

    public bool enabled
    {
        get { return _enabled; }
    }
    
    private bool _enabled = true;

    private void Start()
    {
        if (disableOnStart)
            SetEnabled(false);
    }

    private void RememberColors()
    {
        if (automitacSearchWidgets)
        {
            widgets = gameObject.GetAllChildrenByType<UIWidget>().ToArray();
            _widgetsStartColors = null;
        }
        
        if (_widgetsStartColors == null || _widgetsStartColors.Length != widgets.Length)
            _widgetsStartColors = new Color[widgets.Length];

        for (int i = 0; i < widgets.Length; i++)
            _widgetsStartColors[i] = widgets[i].color;
    }
    
    public void SetEnabled(bool value)
    {
        // Repeat calls with the same state do nothing, so the saved colors are never overwritten
        // by the disabled tint.
        if (value == _enabled)
            return;
        
        _enabled = value;

        if (!_enabled)
            RememberColors();
        
        if (boxCollider != null)
            boxCollider.enabled = _enabled;

        if (anim != null)
        {
            if (_enabled)
                anim.Enable();
            else
                anim.Disable();
        }

        for (int i = 0; i < widgets.Length; i++)
            widgets[i].color = _enabled ? _widgetsStartColors[i] : new Color(ColorDisabled.r, ColorDisabled.g, ColorDisabled.b, _widgetsStartColors[i].a);
    }
}
