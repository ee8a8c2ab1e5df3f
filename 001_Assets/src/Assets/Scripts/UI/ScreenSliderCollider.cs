/*
 * Moves a slider's thumb. Horizontal drags past 2 units move it within sliderMinX and sliderMaxX,
 * and vertical drags past 20 units scroll the list until a horizontal drag has begun. After each
 * move, slider.UpdateValueFromPos converts the position into the slider's value. SetNewPosX lets
 * the background jump the thumb to a tapped point.
 */
using UnityEngine;

public class ScreenSliderCollider : MonoBehaviour {
	
	public ScreenTuningSlider slider;
	
	private Transform _cachedTransform;
	private Vector3 _pos;
	
	private bool _dragging = false;
	
	private float _tresholdList;
	private float _tresholdDrag;
	
	private static float MAX_TRESHOLD_DRAG = 2f;
	private static float MAX_TRESHOLD_LIST = 20f;
	
	Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
					_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	/// <summary>
	/// Writes go through _pos, captured in Awake, so only x changes and y and z keep their starting
	/// values.
	/// </summary>
	float posX
	{
		get {return cachedTransform.localPosition.x;}
		set
		{
			_pos.x = value;
			cachedTransform.localPosition = _pos;
		}
	}
	
	void Awake()
	{
		_pos = cachedTransform.localPosition;
	}
	
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			_tresholdList = 0f;
			_tresholdDrag = 0f;
		}else
		{
			_dragging = false;
			slider.list.moving = false;
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// Once the thumb is being dragged, vertical motion no longer scrolls the list until
		// release.
		if(!_dragging)
		{
			_tresholdList += Mathf.Abs(delta.y);
			if(_tresholdList >= MAX_TRESHOLD_LIST)
			{
				_tresholdList = MAX_TRESHOLD_LIST;
				slider.list.Move(delta.y);
			}
		}

		if(!slider.list.moving)
		{
			// Horizontal movement is ignored while the list is moving. After 2 units the thumb
			// follows each delta.x, is clamped to the slider's range, and the value is updated.
			_tresholdDrag += Mathf.Abs(delta.x);
			if(_tresholdDrag >= MAX_TRESHOLD_DRAG)
			{
				_tresholdDrag = MAX_TRESHOLD_DRAG;
				
				_dragging = true;
				posX += delta.x;
				
				if(posX < slider.sliderMinX) posX = slider.sliderMinX;
				if(posX > slider.sliderMaxX) posX = slider.sliderMaxX;
				
				slider.UpdateValueFromPos();
			}
		}
	}
	
	public void SetNewPosX(float newPosX)
	{		
		// The target is offset by half the thumb's x scale: a tap at 150 with scale 40 gives 130,
		// which is then clamped to the slider's range.
		posX = newPosX - (cachedTransform.localScale.x / 2f);
		
		if(posX < slider.sliderMinX) posX = slider.sliderMinX;
		if(posX > slider.sliderMaxX) posX = slider.sliderMaxX;
		
		slider.UpdateValueFromPos();
	}
}
