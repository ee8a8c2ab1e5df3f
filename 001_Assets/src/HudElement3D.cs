/*
 * Places a 3D HUD element at a screen anchor in front of the camera named "HudCamera" and turns a
 * helper mesh into a touch rectangle. The validate steps run in order: find the camera, fix the
 * depth, move to the anchor, then project the helper mesh, so the rectangle follows the final
 * position. Touch queries combine that rectangle with two-finger input and one-shot fake touches,
 * and Blocked overrides them all.
 */
using System;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class HudElement3D : MonoBehaviour
{
	#region HudElement3DToucher
	public bool Blocked { get; set; }
	public bool IsTouchDown(InputWrapper input) 
	{
		if (Blocked)
			return false;
		// Fake touches are tested first and win even when the input misses the rectangle.
		return IsFakeTouchDown() || (enabled && ((input.inputStart1 && _rectForTouch.Contains(input.Finger1)) || (input.inputStart2 && _rectForTouch.Contains(input.Finger2))));
	}
	
	/// <summary>
	/// The next enabled IsTouchDown consumes fakeTouch. While fakeHold is true, touching is
	/// reported; once it is set false, one IsTouchUp returns true and resets it to null.
	/// </summary>
	public bool fakeTouch;
	public bool? fakeHold;
	
	private bool IsFakeTouchUp()
	{
		if (enabled)
		{
			if (fakeHold.HasValue && !fakeHold.Value)
			{
				fakeHold = null;
				return true;
			}
		}
		return false;
	}
	
	private bool IsFakeTouchDown()
	{
		if (enabled && fakeTouch)
		{
			fakeTouch = false;
			return true;
		}
		return false;
	}
	
	private bool IsFakeTouching()
	{
		if (enabled)
		{
			if (fakeHold.HasValue)
				return fakeHold.Value;
		}
		return false;
	}
	
	public bool IsTouchUp(InputWrapper input) 
	{
		if (Blocked)
			return false;
		return IsFakeTouchUp() || (enabled && ((input.inputEnd1 && _rectForTouch.Contains(input.Finger1)) || (input.inputEnd2 && _rectForTouch.Contains(input.Finger2))));
	}
	
	public bool IsTouching(InputWrapper input) 
	{
		if (Blocked)
			return false;
		return IsFakeTouching() || (enabled && input.inputOccured && (_rectForTouch.Contains(input.Finger1) ||_rectForTouch.Contains(input.Finger2)));
	}
	#endregion
	
    [SerializeField] private MeshRenderer _rectForTouchMesh;
    /// <summary>
    /// Each of the pairs _U/_D and _L/_R is kept summing to 1, and together they describe one
    /// anchor point, with _L and _D as fractions from the left and bottom.
    /// </summary>
    [SerializeField] private float _U;
    [SerializeField] private float _D;
    [SerializeField] private float _L;
    [SerializeField] private float _R;
    /// <summary>
    /// Serialized, but validateNear overwrites it before use.
    /// </summary>
    [SerializeField] private float _near;
    private Camera _camera;
	private Rect _rectForTouch;
	private float _bx;
	private float _by;
    /// <summary>
    /// The last seen _U and _L, used to tell which side of each pair was edited.
    /// </summary>
    private float _oldU;
    private float _oldL;
    private bool _isVisible = true;
	
    public bool isVisible
    {
        get { return _isVisible; }
    }

    public void show()
    {
        if (_isVisible)
        {
            return;
        }
        _isVisible = true;
        MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            // The helper mesh is skipped, so showing the element never reveals it.
            if (mesh != _rectForTouchMesh)
            {
                mesh.enabled = true;
            }
        }
    }

    public void hide()
    {
        if (!_isVisible)
        {
            return;
        }
        _isVisible = false;
        MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            if (mesh != _rectForTouchMesh)
            {
                mesh.enabled = false;
            }
        }
    }


    private void validateCamera()
    {
        if (_camera == null) {
            GameObject hudCamera = GameObject.Find("HudCamera");
            _camera = hudCamera.GetComponent<Camera>();
        }
    }

    private void validateRectInScreenSpace()
    {	
        // The value that changed since the last call wins and its partner is derived: if _U moves
        // from 0.2 to 0.3 while _D is 0.8, _D becomes 0.7.
        if (_U + _D != 1)
        {
            if (_oldU != _U)
            {
                _D = 1 - _U;
            }
            else
            {
                _U = 1 - _D;
            }
        }
        if (_L + _R != 1)
        {
            if (_oldL != _L)
            {
                _R = 1 - _L;
            }
            else
            {
                _L = 1 - _R;
            }
        }
        _oldL = _L;
        _oldU = _U;

		Vector3 leftDownFarCenter, rightTopNearCenter;
		if (_rectForTouchMesh != null)
		{
			// The helper mesh's local corners at ±0.5 in x and z are projected to pixels; without
			// a mesh both corners sit at the world origin and the rectangle has zero size.
			leftDownFarCenter = _rectForTouchMesh.transform.TransformPoint(new Vector3(-0.5f, 0, -0.5f));
			rightTopNearCenter = _rectForTouchMesh.transform.TransformPoint(new Vector3(0.5f, 0, 0.5f));
		}
		else
		{
			leftDownFarCenter = Vector3.zero;
			rightTopNearCenter = Vector3.zero;
		}
		leftDownFarCenter = _camera.WorldToScreenPoint(leftDownFarCenter);
		rightTopNearCenter = _camera.WorldToScreenPoint(rightTopNearCenter);
        _rectForTouch = new Rect(leftDownFarCenter.x, leftDownFarCenter.y, rightTopNearCenter.x - leftDownFarCenter.x, rightTopNearCenter.y - leftDownFarCenter.y);
	}

    private void validateNear()
    {
        _near = _camera.nearClipPlane + 0.1f;
    }

    private void validateTransform()
    {
        // _L = 0.25 gives x = -0.5 * _near / projectionMatrix[0, 0], a quarter of the way across
        // the view at that depth.
        _bx = (2 * _L - 1) * _near / _camera.projectionMatrix[0, 0];
        _by = (2 * _D - 1) * _near / _camera.projectionMatrix[1, 1];
        gameObject.transform.localPosition = new Vector3(_bx, _by, _near);
    }

    public void SetAnimationTime(float animationTime)
    {
        // A 2 s clip asked to last 0.5 s plays at speed 4.
        animationElement["action"].speed = animationElement["action"].length / animationTime;
    }

    public float GetAnimationRelativeTime()
    {
        return animationElement["action"].enabled ? animationElement["action"].normalizedTime : -1;
    }

    public Animation animationElement;
    
	// Use this for initialization
	private void Start () 
	{
	    if (Application.isPlaying)
	    {
	        validateCamera();
	        validateNear();
		    validateTransform();
            validateRectInScreenSpace();

			// The helper mesh only supplies the touch area, so it is hidden while playing and
			// shown in the editor.
			if (_rectForTouchMesh != null)
				_rectForTouchMesh.enabled = false;

            if (animationElement != null)
            {
                animationElement.Rewind();
                animationElement.CrossFade("idle");
            }
	    }
        else if (_rectForTouchMesh != null)
        {
        		_rectForTouchMesh.enabled = true;
        }
    }
	// Update is called once per frame
	private void Update () 
	{
	    if (! Application.isPlaying)
	    {
	        validateCamera();
	        validateNear();
		    validateTransform();
            validateRectInScreenSpace();
	    }
	}
}
