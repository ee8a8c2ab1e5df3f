/*
 * Marks a child of UIScrollingPanel as one movable piece. It forwards its own non-zero drag events
 * to the panel on its direct parent, and the panel then moves every piece through Move. Its local
 * Y is exposed for the panel's ordering, reset and visibility checks.
 */
using UnityEngine;

public class UIScrollingPanelContent : MonoBehaviour
{
    private UIScrollingPanel _panel;
    private Transform _cachedTransform;
    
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
        // The panel is looked up on the direct parent only.
        _panel = transform.parent.GetComponent<UIScrollingPanel>();
        _cachedTransform = transform;
    }

    public float Y
    {
        // Reports 0 when the transform is no longer available.
        get { return cachedTransform == null ? 0f : cachedTransform.localPosition.y;}
    }

    private void OnDrag(Vector2 delta)
    {
        if (MathfUtils.IsZero(delta.x) && MathfUtils.IsZero(delta.y))
        {
            return;
        }
        // The panel moves all pieces, this one included, so a single piece's drag scrolls the
        // whole strip.
        _panel.Drag(delta);
    }
    
    public void Move(Vector2 delta)
    {
        if (cachedTransform == null)
        {
            return;
        }

        // Only x and y change; local z is kept.
        Vector3 position = cachedTransform.localPosition;
        position.x += delta.x;
        position.y += delta.y;
        cachedTransform.localPosition = position;
    }
}
