/*
 * Handles touches on a slider's background. A release while the list is not moving jumps the thumb
 * to the touched x; a vertical drag past 10 units scrolls the list. It expects the
 * ScreenTuningSlider on its grandparent and the thumb among its parent's children.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ScreenSliderBackgroundDragReceiver : MonoBehaviour {
	
	private ScreenTuningSlider _slider;
	private ScreenSliderCollider _sliderThumb;
	
	private Transform _cachedTransform;
	private bool _pressed;
	
	private float _treshold;
	private static float MAX_TRESHOLD = 10f;
	
	Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
					_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	void Awake()
	{
		_slider = transform.parent.parent.GetComponent<ScreenTuningSlider>();
		_sliderThumb = transform.parent.GetComponentInChildren<ScreenSliderCollider>();
    }
    
    void OnPress(bool isPressed)
    {
    	if(isPressed)
    	{
    		_pressed = true;
    		_treshold = 0f;
    	}
    	else
    	{
    		_pressed = false;
    		// A scroll gesture should not also reposition the thumb, so the jump happens only when
    		// the list is not moving at release.
    		if(!_slider.list.moving)
    		{
    			UpdateSlider();
    		}
    		_slider.list.moving = false;
    	}
    }
    
    void OnDrag(Vector2 delta)
    {
    	if(!_pressed) return;
    	
    	_treshold += Mathf.Abs(delta.y);
    	if(_treshold >= MAX_TRESHOLD)
    	{
    		_treshold = MAX_TRESHOLD;
    		_slider.list.Move(delta.y);
    	}
    }
    
    private void UpdateSlider()
    {
    	if(collider == null || UICamera.currentCamera == null || UICamera.currentTouch == null)
		    return;

	    // The click is marked as handled so it does not reach other receivers as a click.
	    UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

	    var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

	    // The touch ray is intersected with the background's own plane. Its normal is the object's
	    // back direction, so the plane follows the object's rotation; a ray parallel to it gives
	    // no hit and no change.
	    var pNormal = cachedTransform.rotation * Vector3.back;
	    var plane = new Plane(pNormal, cachedTransform.position);

	    float dist;
	    if(!plane.Raycast(ray, out dist))
		    return;

	    var pos = cachedTransform.InverseTransformPoint(ray.GetPoint(dist));
	    // The local hit x is multiplied by the object's x scale to turn it into the parent-space
	    // units the thumb's position uses.
	    pos.x *= cachedTransform.localScale.x;
	    
	    _sliderThumb.SetNewPosX(pos.x);
    }
}
