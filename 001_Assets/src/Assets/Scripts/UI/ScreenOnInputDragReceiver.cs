/*
 * Makes a text input on a tuning slider share its touch with vertical list scrolling. A tap
 * without a drag plays the button animation and turns on editing. A vertical drag scrolls the
 * parent slider's list instead, once it passes 10 units. Editing turns itself off when the input
 * loses focus.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
[RequireComponent(typeof(UIButtonAnimationColorScaleList))]
[RequireComponent(typeof(BoxCollider))]
public class ScreenOnInputDragReceiver : MonoBehaviour {
	
	private UIInput _input;
	private UIButtonAnimationColorScaleList _anim;
	private BoxCollider _collider;

	private ScreenTuningSlider _slider;

	private bool _pressed;
	private bool _dragged;

	private float _treshold;
	private static float MAX_TRESHOLD = 10f;
	
	void Awake()
	{
		_slider = transform.parent.GetComponent<ScreenTuningSlider>();
		_input = GetComponent<UIInput>();
		_anim = GetComponent<UIButtonAnimationColorScaleList>();
		_collider = GetComponent<BoxCollider>();
		// Input and animation start disabled so a press alone does not begin editing; the collider
		// must stay on to receive touches.
		_input.enabled = false;
		_anim.enabled = false;
		_collider.enabled = true;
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
    		
    		// Only a release that did not scroll the list counts as a tap that opens the field for
    		// typing.
    		if(!_dragged)
	    	{
	    	    _anim.enabled = true;
	    		_anim.StartAnim();
	    		_input.enabled = true;
	    	}
	    	_dragged = false;
	    	
	    	// Release always clears the list's moving flag, whichever receiver started the scroll.
	    	_slider.list.moving = false;
    	}
    }
    
    void OnPressAnimated()
    {
    	_anim.enabled = false;
    }
    
    void Update()
    {
    	if(_input.enabled && !_input.selected)
    	{
    		// On losing focus, the caret character is stripped from the text before editing is
    		// switched off.
    		_input.text = _input.text.Replace(_input.caratChar, string.Empty);
    		_input.enabled = false;
    	}
    }
    
    void OnDrag(Vector2 delta)
    {
    	if(!_pressed) return;
    	
    	// Vertical movement accumulates until it reaches 10. With deltas of 4, 4 and 3, the third
    	// brings it to 11; it is capped at 10, and that delta and every later one move the list.
    	_treshold += Mathf.Abs(delta.y);
    	if(_treshold >= MAX_TRESHOLD)
    	{
    		_treshold = MAX_TRESHOLD;
    		_slider.list.Move(delta.y);
    		_dragged = true;
    	}
    }
}
