/*
 * Rescales the local position from cachedOriginalPosition by comparing the screen's
 * height-to-width ratio with originalAspectRatio. It is checked every frame, in edit mode too, and
 * recomputed only when the screen size or the configured position differs from the cached values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPositionAccordingScreenWidth : MonoBehaviour
{
    public Vector3 cachedOriginalPosition = Vector3.one;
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
    
    private Vector3 _cachedOriginalPosition = Vector3.one;
    private Vector3 _tempPosition = Vector3.one;
    private Vector2 _cachedScreenSize = Vector2.zero;

    void Start()
    {
        _cachedOriginalPosition = cachedOriginalPosition;

        CheckAndChangeScale();
    }

    void Update()
    {
        CheckAndChangeScale();
    }
    
    private void CheckAndChangeScale()
    {
        // When screen size and configured position match the cached values, the frame does no
        // work.
        if( ( _cachedScreenSize.x != Screen.width ) || ( _cachedScreenSize.y != Screen.height ) || ( _cachedOriginalPosition != cachedOriginalPosition ) )
        {
            _cachedScreenSize.x = Screen.width;
            _cachedScreenSize.y = Screen.height;
            
            _tempPosition = cachedTransform.localPosition;
			
			// For example, a 16:9 design (0.5625) on a 1024 by 768 screen (0.75) gives a
			// multiplier of 0.75, so a stored x of 100 becomes 75.
			float scaleMultiplyer = ( originalAspectRatio.y / originalAspectRatio.x ) / ( _cachedScreenSize.y / _cachedScreenSize.x );
			
			_tempPosition.x = cachedOriginalPosition.x * scaleMultiplyer;
			_tempPosition.y = cachedOriginalPosition.y * scaleMultiplyer;
			_tempPosition.z = cachedOriginalPosition.z * scaleMultiplyer;
            
            cachedTransform.localPosition = _tempPosition;
        }
    }
}
