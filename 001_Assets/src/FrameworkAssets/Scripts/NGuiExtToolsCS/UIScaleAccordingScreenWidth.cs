/*
 * Sets the local scale to cachedOriginalScale times the ratio of originalAspectRatio's
 * height-to-width to the screen's. It is rechecked every frame, in edit mode too, and recomputed
 * only when the screen size or the configured scale differs from the cached copies.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaleAccordingScreenWidth : MonoBehaviour
{
    public Vector3 cachedOriginalScale = Vector3.one;
    public Vector2 originalAspectRatio = new Vector2( 16f, 9f );
    
    private Transform _cachedTransform;
    private Transform cachedTransform
    {
        get
        {
            if( _cachedTransform == null )
            {
                _cachedTransform = transform;
            }

            return _cachedTransform;
        }
    }
    
    private Vector3 _cachedOriginalScale = Vector3.one;
    private Vector3 _tempScale = Vector3.one;
    private Vector2 _cachedScreenSize = Vector2.zero;

    void Start()
    {
        _cachedOriginalScale = cachedOriginalScale;

        CheckAndChangeScale();
    }

    void Update()
    {
        CheckAndChangeScale();
    }
    
    private void CheckAndChangeScale()
    {
        if( ( _cachedScreenSize.x != Screen.width ) || ( _cachedScreenSize.y != Screen.height ) || ( _cachedOriginalScale != cachedOriginalScale ) )
        {
            _cachedScreenSize.x = Screen.width;
            _cachedScreenSize.y = Screen.height;
            
            _tempScale = cachedTransform.localScale;
			
			// For example, a 16:9 design shown at 1024 by 768 gives 0.5625 / 0.75 = 0.75, so a
			// stored scale of 1 becomes 0.75 on every axis.
			float scaleMultiplyer = ( originalAspectRatio.y / originalAspectRatio.x ) / ( _cachedScreenSize.y / _cachedScreenSize.x );
			
			_tempScale = cachedOriginalScale * scaleMultiplyer;
            
            cachedTransform.localScale = _tempScale;
        }
    }
}
