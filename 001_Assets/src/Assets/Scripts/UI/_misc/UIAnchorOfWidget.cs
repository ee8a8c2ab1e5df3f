/*
 * Keeps this object pinned to a side or corner of the target widget and scaled along with it. Each
 * frame it compares the target's local scale with the last one handled. Only when the scale has
 * changed does it rescale this object by the target's X scale relative to originalTargetScale. It
 * then moves this object to half the target's scale on the chosen axes.
 */
using UnityEngine;

public class UIAnchorOfWidget : MonoBehaviour
{
    public UIWidget target;
    public UIAnchor.Side side = UIAnchor.Side.Center;
    public Vector3 originalTargetScale = Vector3.one;
    public Vector3 originalScale = Vector3.one;
    
    private Transform _cachedTransform;
    private Transform _cachedTargetTransform;
    /// <summary>
    /// Null until the first layout, which forces a layout on the first frame that has a target.
    /// </summary>
    private Vector3? _cachedTargetScale;

    private Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
                _cachedTransform = transform;

            return _cachedTransform;
        }
    }

    private Transform cachedTargetTransform
    {
        get
        {
            if (_cachedTargetTransform == null && target != null)
                _cachedTargetTransform = target.transform;

            return _cachedTargetTransform;
        }
    }

    private void Update()
    {
        if (cachedTargetTransform == null)
            return;
        
        if (_cachedTargetScale == null || !_cachedTargetScale.Equals(cachedTargetTransform.localScale))
        {
            // For example, originalTargetScale.x 100 and a target X scale of 200 give scale 2, so
            // an originalScale of (1,1) becomes (2,2,1). Only the X ratio is used, for both axes.
            float scale = cachedTargetTransform.localScale.x / originalTargetScale.x;
            
            cachedTransform.localScale = new Vector3(originalScale.x * scale, originalScale.y * scale, 1f);
            
            // The offset is half the target's local scale: with a target scale of (200,100),
            // TopRight places this object at (100,50,0) and Left at (-100,0,0).
            switch (side)
            {
                    case UIAnchor.Side.Right:
                        cachedTransform.localPosition = new Vector3(cachedTargetTransform.localScale.x / 2f, 0f, 0f);
                        break;
                    
                    case UIAnchor.Side.Left:
                        cachedTransform.localPosition = new Vector3(-cachedTargetTransform.localScale.x / 2f, 0f, 0f);
                        break;
                    
                    case UIAnchor.Side.Top:
                        cachedTransform.localPosition = new Vector3(0f, cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    case UIAnchor.Side.Bottom:
                        cachedTransform.localPosition = new Vector3(0f, -cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    case UIAnchor.Side.BottomLeft:
                        cachedTransform.localPosition = new Vector3(-cachedTargetTransform.localScale.x / 2f, -cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    case UIAnchor.Side.BottomRight:
                        cachedTransform.localPosition = new Vector3(cachedTargetTransform.localScale.x / 2f, -cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    case UIAnchor.Side.TopLeft:
                        cachedTransform.localPosition = new Vector3(-cachedTargetTransform.localScale.x / 2f, cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    case UIAnchor.Side.TopRight:
                        cachedTransform.localPosition = new Vector3(cachedTargetTransform.localScale.x / 2f, cachedTargetTransform.localScale.y / 2f, 0f);
                        break;
                    
                    // Center, and any side not listed above, keep this object at the local origin.
                    default:
                        cachedTransform.localPosition = Vector3.zero;
                        break;
            }

            _cachedTargetScale = cachedTargetTransform.localScale;
        }
        
    }
}
