/*
 * Each frame, in the editor as well as in play, scales this object so that one side matches a
 * reference rectangle and the other side follows the proportions of originalSize. The rectangle
 * comes, in order of preference, from panelContainer (the whole screen or its clip range), from
 * widgetContainer (its scaled bounds), or from the camera's pixel rectangle adjusted by the parent
 * UIRoot. With none of these, nothing changes. The result is then multiplied by relativeScale.
 * Updates pause while the object's own animation plays, so an animated scale is not overwritten.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIStretchAdvanced : MonoBehaviour
{
    /// <summary>
    /// Chooses which side of the rectangle drives the scale. None disables stretching.
    /// </summary>
    public enum Style 
    { 
        None, 
        Horizontal, 
        Vertical
    }
    public Camera uiCamera;
    public UIWidget widgetContainer;
    public UIPanel panelContainer;
    public Style style = Style.None;
    /// <summary>
    /// Reference size whose ratio is preserved. It is divided by, so a zero on the driving axis
    /// makes the factor infinite.
    /// </summary>
    public Vector2 originalSize = Vector2.one;
    /// <summary>
    /// Final per-axis multiplier, applied after the proportional stretch.
    /// </summary>
    public Vector2 relativeScale = Vector2.one;
    
    private Transform _cachedTransform;
    private UIRoot _cachedRoot;

    private UIRoot cachedRoot
    {
        // The UIRoot is searched for on each access until one is found, then reused.
        get { return _cachedRoot ?? (_cachedRoot = NGUITools.FindInParents<UIRoot>(gameObject)); }
    }

    Animation _cachedAnimation;
    Rect mRect;
    
    private void Awake()
    {
        _cachedAnimation = animation;
        mRect = new Rect();
        _cachedTransform = transform;
    }

    private void Start()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
    }
    
    private void Update()
    {
        // Skips the whole update while the attached animation plays.
        if (_cachedAnimation != null && _cachedAnimation.isPlaying)
            return;
        if (style != Style.None)
        {
            float adjustedSize = 1.0f;
            if (panelContainer != null)
            {
                // Without clipping, the panel spans the whole screen centred on the origin.
                // Example: a 1024x768 screen gives -512..512 by -384..384.
                if (panelContainer.clipping == UIDrawCall.Clipping.None)
                {
                    mRect.xMin = -Screen.width * 0.5f;
                    mRect.yMin = -Screen.height * 0.5f;
                    mRect.xMax = -mRect.xMin;
                    mRect.yMax = -mRect.yMin;
                }
                else
                {
                    // clipRange holds centre x, y and size z, w. Example: (0, 0, 400, 300) gives x
                    // -200, y -150, width 400 and height 300.
                    Vector4 range = panelContainer.clipRange;
                    mRect.x = range.x - (range.z * 0.5f);
                    mRect.y = range.y - (range.w * 0.5f);
                    mRect.width = range.z;
                    mRect.height = range.w;
                }
            }
            else if (widgetContainer != null)
            {
                Transform myTrans = widgetContainer.cachedTransform;
                Vector3 containerScale = myTrans.localScale;
                Vector3 containerPosition = myTrans.localPosition;
                Vector3 containerSize = widgetContainer.relativeSize;
                Vector3 containerPivotOffset = widgetContainer.pivotOffset;
                // The pivot offset is shifted down by one on y, and both axes are then multiplied
                // by the widget's scaled size. Example: pivot offset (0, 0), size 100x50 at scale
                // 1 and position (10, 20) give a rect at (10, -30) of 100x50.
                containerPivotOffset.y -= 1.0f;
                containerPivotOffset.x *= widgetContainer.relativeSize.x * containerScale.x;
                containerPivotOffset.y *= widgetContainer.relativeSize.y * containerScale.y;
                mRect.x = containerPosition.x + containerPivotOffset.x;
                mRect.y = containerPosition.y + containerPivotOffset.y;
                mRect.width = containerSize.x * containerScale.x;
                mRect.height = containerSize.y * containerScale.y;
           }
            else if (uiCamera != null)
            {
                // Only this branch sets adjustedSize, so the rescale below applies to the camera
                // rectangle alone.
                mRect = uiCamera.pixelRect;
                if (cachedRoot != null)
                {
                    adjustedSize = cachedRoot.pixelSizeAdjustment;
                }
            }
            else
            {
                return;
            }
            
            var relW = mRect.width;
            var relH = mRect.height;
            // Rescales so the height equals the root's activeHeight. Example: 2048x1536 with
            // activeHeight 768 gives a factor of 0.5 and a rect of 1024x768. Heights of 1 or less
            // are left untouched.
            if (adjustedSize != 1.0f && relH > 1.0f)
            {
                float rootHeight = cachedRoot != null ? (float)cachedRoot.activeHeight / relH : 1.0f;
                relW *= rootHeight;
                relH *= rootHeight;
            }
            Vector3 theScale = _cachedTransform.localScale;
            float factor = 1.0f;
            // Example: relW 1024 and originalSize (512, 256) give factor 2 and a scale of (1024,
            // 512).
            if (style == Style.Horizontal)
            {
                theScale.x = relW;
                factor = theScale.x / originalSize.x;
                theScale.y = originalSize.y * factor; // keep the original proportions
            }
            else if (style == Style.Vertical)
            {
                theScale.y = relH;
                factor = theScale.y / originalSize.y;
                theScale.x = originalSize.x * factor; // keep the original proportions
            }
            // Example: relativeScale (0.5, 1) turns (1024, 512) into (512, 512).
            theScale.x *= relativeScale.x;
            theScale.y *= relativeScale.y;
            _cachedTransform.localScale = theScale;
        }
    }
}
