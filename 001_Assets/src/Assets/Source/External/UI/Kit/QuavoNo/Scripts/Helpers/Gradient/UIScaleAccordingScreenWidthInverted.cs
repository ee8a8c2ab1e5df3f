/*
 * Scales this object against the screen's aspect ratio, inverted: wider screens shrink it and
 * taller screens grow it. The scale is recomputed from cachedOriginalScale only when the screen
 * size or that public scale differs from the cached copies. It runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaleAccordingScreenWidthInverted : MonoBehaviour {
	
	private Transform _cachedTransform;
	public Vector3 cachedOriginalScale = Vector3.one;
	
	private Vector3 _cachedOriginalScale = Vector3.one;
	private Vector3 _tempScale = Vector3.one;
	/// <summary>
	/// Starts at zero so the first check always counts as a size change.
	/// </summary>
	private Vector2 _cachedScreenSize = Vector2.zero;
	
	public Vector2 originalAspectRatio = new Vector2( 16, 9 );
	
	private Transform cachedTransform { 
		get
		{
			if ( _cachedTransform == null )
			{ 
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	
	void Start(){
		_cachedOriginalScale = cachedOriginalScale;
		CheckAndChangeScale();
	}
	
	void Update(){
		CheckAndChangeScale();
	}
	
	void CheckAndChangeScale(){
		
		if( MathfUtils.Equal( _cachedScreenSize.x, Screen.width ) == false ||
		    MathfUtils.Equal( _cachedScreenSize.y, Screen.height ) == false ||
		    _cachedOriginalScale.Equals( cachedOriginalScale ) == false )
		{
			_cachedScreenSize.x = Screen.width;
			_cachedScreenSize.y = Screen.height;
			
			_tempScale = cachedTransform.localScale;
			
			// Reference height/width over screen height/width, mirrored around 1. With 16:9, a
			// 1920x1080 screen gives 1 and keeps the scale; 2560x1080 gives 2-1.333=0.667;
			// 1440x1080 gives 2-0.75=1.25.
			float ratio = ( originalAspectRatio.y / originalAspectRatio.x ) / ( _cachedScreenSize.y / _cachedScreenSize.x ) ;
			ratio = 2 - ratio;
			_tempScale = cachedOriginalScale * ratio;
			
			cachedTransform.localScale = _tempScale;
		}
	}
}
