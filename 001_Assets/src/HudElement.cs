/*
 * Lays out a mesh-based HUD widget in front of the main camera from screen-fraction margins. It
 * measures the bounding box of the object's and its children's MeshRenderers with the transform
 * reset. It then resolves the margins and size into a rectangle on screen and picks a depth from
 * the layer. Last, it solves a scale and local position so the box fills that rectangle under the
 * camera's perspective projection. In play mode this runs once in Start, and in the editor it
 * reruns every Update so inspector edits show at once.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class HudElement : MonoBehaviour
{
    public enum Layer
    {
        Layer0,
        Layer1,
        Layer2,
        Layer3,
        Layer4,
    }

    /// <summary>
    /// Lower layers sit deeper: validateNear adds 0.1 for each step below Layer4, so Layer4 is
    /// drawn in front of Layer0.
    /// </summary>
    [SerializeField] private Layer _layer;
    [SerializeField] private Texture[] _textures;
    private Camera _camera;
	private Rect _rectInScreenSpace;
	private Rect _rectForTouch;
	private float _bx;
	private float _by;
    private float _near;
    /// <summary>
    /// Size and margins are fractions of the screen, and a negative value means unset, to be
    /// derived in validateRectInScreenSpace. _U and _L are measured from the top and left edges, _D
    /// and _R from the bottom and right.
    /// </summary>
    [SerializeField] private float _width = -1;
    [SerializeField] private float _height = -1;
    [SerializeField] private float _U = -1;
    [SerializeField] private float _D = -1;
    [SerializeField] private float _L = -1;
    [SerializeField] private float _R = -1;
	private Bounds _bounds = new Bounds(Vector3.zero, Vector3.zero);
	private float _kx = 1;
	private float _ky = 1;
	private int _currentTextureIndex = -1;
    private bool _isVisible = true;
	

    /// <summary>
    /// Pixel rectangle with its origin at the bottom-left and a positive width and height, built at
    /// the end of validateRectInScreenSpace.
    /// </summary>
    public Rect rect
    {
        get { return _rectForTouch; }
    }

    public bool isVisible
    {
        get { return _isVisible; }
    }

    /// <summary>
    /// Recomputes the rectangle and transform from the cached bounds, camera and depth, so it
    /// relies on Start having filled them.
    /// </summary>
    public void setL(float val) {
      _L = val;
      validateRectInScreenSpace();
      validateTransform();
    }

    public void show()
    {
        // Repeated show or hide calls return early, so the child renderers are touched only on a
        // real change.
        if (_isVisible)
        {
            return;
        }
        _isVisible = true;
        MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            mesh.enabled = true;
        }
    }

    public void hide()
    {
        if (! _isVisible)
        {
            return;
        }
        _isVisible = false;
        MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            mesh.enabled = false;
        }
    }

    public void selectTexture(int index)
    {
        // _currentTextureIndex starts at -1, so the first call with a valid index applies; the
        // texture goes into the _MainTex slot of every material on every child renderer.
        if (index == _currentTextureIndex)
        {
            return;
        }
        _currentTextureIndex = index;
        MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            foreach (Material material in mesh.materials)
            {
                material.SetTexture("_MainTex", _textures[index]);
            }
        }
    }

    private void validateCamera()
    {
        // The camera is looked up once by the GameObject name "MainCamera" and cached.
        if (_camera == null) {
            _camera = GameObject.Find("MainCamera").GetComponent<Camera>();
        }
    }

    private void validateBounds()
    {
        // Resetting scale, rotation and position first keeps the measured bounds independent of
        // any layout applied earlier.
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        transform.position = Vector3.zero;

        // Starting at opposite infinities lets the first renderer found set both corners.
        Vector3 min = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);
        Vector3 max = new Vector3(Mathf.NegativeInfinity, Mathf.NegativeInfinity, Mathf.NegativeInfinity);
        Traverse(transform, ref min, ref max);
        min = transform.worldToLocalMatrix.MultiplyPoint(min);
        max = transform.worldToLocalMatrix.MultiplyPoint(max);
        _bounds.SetMinMax(min, max);

    }

	private void validateRectInScreenSpace()
	{		
		// Margins become edge coordinates in a 0..1 frame whose y grows downward, with -1 marking
		// an unknown edge; for example, _R = 0.2 gives a right edge at 0.8.
		float L = _L < 0 ? -1 : _L;
		float U = _U < 0 ? -1 : _U;
		float R = _R < 0 ? -1 : 1 - _R;
		float D = _D < 0 ? -1 : 1 - _D;
		float W = _width;
		float H = _height;
		if (L >= 0 && R >= 0)
		{
			W = R - L;
		}
		if (U >= 0 && D >= 0)
		{
			H = D - U;
		}
		// With one dimension known, the other keeps the mesh's aspect in pixels: on 1920x1080 with
		// 2x1 bounds, W = 0.7 gives H = 0.7 * 1920 / 1080 / 2 ≈ 0.622.
		if (W >= 0 && H < 0)
		{
			H = W * Screen.width / Screen.height * _bounds.size.y / _bounds.size.x;
		}
		if (H >= 0 && W < 0)
		{
			W = H * Screen.height / Screen.width * _bounds.size.x / _bounds.size.y;
		}
		// With no horizontal edge set, the element is centred horizontally, but only when some
		// vertical edge is set.
		if (L < 0 && R < 0)
		{
            if (U >= 0 || D >= 0)
            {
			    L = 0.5f - W * 0.5f;
			    R = 0.5f + W * 0.5f;
            }
		}
		if (U < 0 && D < 0)
		{
            if (L >= 0 || R >= 0)
            {
			    U = 0.5f - H * 0.5f;
			    D = 0.5f + H * 0.5f;
            }
		}
		// A known size plus one known edge fixes the opposite edge, e.g. U = 0.1 and H = 0.622
		// give D ≈ 0.722.
		if (L < 0 && R >= 0 && W >= 0)
		{
			L = R - W;
		}
		if (R < 0 && L >= 0 && W >= 0)
		{
			R = L + W;
		}
		if (U < 0 && D >= 0 && H >= 0)
		{
			U = D - H;
		}
		if (D < 0 && U >= 0 && H >= 0)
		{
			D = U + H;
		}
        // _rectInScreenSpace keeps the downward frame, starting at the bottom edge with a negative
        // height that validateTransform flips back; _rectForTouch converts to Unity's bottom-up
        // pixel space.
        _rectInScreenSpace = new Rect(L * Screen.width, D * Screen.height, (R - L) * Screen.width, (U - D) * Screen.height);
        _rectForTouch = new Rect(L * Screen.width, (1 - D) * Screen.height, (R - L) * Screen.width, (D - U) * Screen.height);

		// Draws the front and back faces of the measured bounds in the Scene view.
		Debug.DrawLine(new Vector3(_bounds.min.x, _bounds.min.y, _bounds.min.z), new Vector3(_bounds.max.x, _bounds.min.y, _bounds.min.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.max.x, _bounds.min.y, _bounds.min.z), new Vector3(_bounds.max.x, _bounds.max.y, _bounds.min.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.max.x, _bounds.max.y, _bounds.min.z), new Vector3(_bounds.min.x, _bounds.max.y, _bounds.min.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.min.x, _bounds.max.y, _bounds.min.z), new Vector3(_bounds.min.x, _bounds.min.y, _bounds.min.z), Color.white);

		Debug.DrawLine(new Vector3(_bounds.min.x, _bounds.min.y, _bounds.max.z), new Vector3(_bounds.max.x, _bounds.min.y, _bounds.max.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.max.x, _bounds.min.y, _bounds.max.z), new Vector3(_bounds.max.x, _bounds.max.y, _bounds.max.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.max.x, _bounds.max.y, _bounds.max.z), new Vector3(_bounds.min.x, _bounds.max.y, _bounds.max.z), Color.white);
		Debug.DrawLine(new Vector3(_bounds.min.x, _bounds.max.y, _bounds.max.z), new Vector3(_bounds.min.x, _bounds.min.y, _bounds.max.z), Color.white);

	}


    private void validateNear()
    {
        // Example: a near clip plane of 0.3 and Layer1 give 0.3 + 0.1 + 3 * 0.1 = 0.7.
        _near = _camera.nearClipPlane + 0.1f + (4 - (int)_layer) * 0.1f;
    }

    private void validateTransform()
    {
        // At depth _near a view-space x maps to the screen through projectionMatrix[0, 0]. So _kx
        // stretches the bounds width to the rectangle width, and _bx moves bounds.min.x onto the
        // left edge. The y terms do the same with the sign flipped for the downward frame.
        _kx = 2 * _near * _rectInScreenSpace.width / (_camera.projectionMatrix[0, 0] * Screen.width * _bounds.size.x);
        _bx = ((2 * _rectInScreenSpace.x / Screen.width - 1) * _near / _camera.projectionMatrix[0, 0]) - _kx * _bounds.min.x;
        _ky = -2 * _near * _rectInScreenSpace.height / (_camera.projectionMatrix[1, 1] * Screen.height * _bounds.size.y);
        _by = -((2 * _rectInScreenSpace.y / Screen.height - 1) * _near / _camera.projectionMatrix[1, 1]) - _ky * _bounds.min.y;
		
		transform.localScale = new Vector3(_kx, _ky, 1);
		// Z is offset by bounds.min.z so the nearest face of the mesh lands exactly at _near.
		transform.localPosition = new Vector3(_bx, _by, _near - _bounds.min.z);
    }

    private void Traverse(Transform transform, ref Vector3 min, ref Vector3 max)
    {
        MeshRenderer mesh = transform.GetComponent<MeshRenderer>();
        if (mesh != null)
        {
            // Renderer bounds are in world space, and children are walked depth-first, so nested
            // meshes count too.
            min = Vector3.Min(min, mesh.bounds.min);
            max = Vector3.Max(max, mesh.bounds.max);
        }
        foreach (Transform childTransform in transform)
        {
            Traverse(childTransform, ref min, ref max);
        }
    }

	// Use this for initialization
	private void Start () 
	{
	    // Layout is computed once at runtime; the calls run in this order because each reads what
	    // the previous one set.
	    if (Application.isPlaying)
	    {
	        validateCamera();
	        validateBounds();
            validateRectInScreenSpace();
	        validateNear();
		    validateTransform();
	    }
    }
	
	// Update is called once per frame
	private void Update () 
	{
	    // Edit mode only, so changing fields in the inspector lays the element out again every
	    // frame.
	    if (! Application.isPlaying)
	    {
	        validateCamera();
	        validateBounds();
            validateRectInScreenSpace();
	        validateNear();
		    validateTransform();
	    }
	}

}
