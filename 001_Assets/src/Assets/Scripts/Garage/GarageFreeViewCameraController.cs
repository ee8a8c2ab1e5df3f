/*
 * Turns drag, pinch and gyro input into an orbit around the garage environment's point of
 * interest. Start injects dependencies, turns off the environment's automatic car view, and seeds
 * the distance and angles. Each Update adds the input deltas, clamps the results and hands them to
 * the environment's camera mover as its new target; the mover does the easing.
 */
using UnityEngine;

public class GarageFreeViewCameraController : MonoBehaviour
{
    [Inject]
    private EnvironmentManager garageManager;

	protected	AbstractGarageEnvironment env;
	
	public		float distanceInitial = 5;
	public		float distanceMin = 2;
	public		float distanceRubber = 1;
	public		float distanceMax = 12;

    public float polarInitial;
    public float polarMin;
    public float polarMax;
	
    public float azimuthInitial;
    public float azimuthMin;
    public float azimuthMax;
	
	public		float distanceSpeed = 1;
	public		float polarSpeed = 10;
	public		float azimuthSpeed = 10;
	
	private		InputWrapper	_inputWrapper;
	private		float			_distance;
    private float _polar;
    private float _azimuth;
	
	void Start()
	{
        DependencyInjector.Inject(this);

		env = garageManager.GetGarageEnvironment();
		DisableViewController();
		_inputWrapper = new InputWrapper(new Rect(0, 0, Screen.width, Screen.height));
		_distance = distanceInitial;
		_polar   = polarInitial;
		_azimuth   = azimuthInitial;
  	}
	
	/// <summary>
	/// Virtual so a subclass can change how the automatic view is turned off. This version expects
	/// the environment to be a GarageEnvironment.
	/// </summary>
	protected virtual void DisableViewController()
	{
		(env as GarageEnvironment).viewCarController.enabled = false;
	}
	
	void Update()
	{
		_inputWrapper.Update();
        // Drag is divided by the screen size, so a full-width swipe counts as 1. With azimuthSpeed
        // 10 that swipe turns the view 10 degrees. Gyro values are added without scaling.
        float dHorz = _inputWrapper.dx / Screen.width + _inputWrapper.gyro.x;
        float dVert = _inputWrapper.dy / Screen.height + _inputWrapper.gyro.y;
        // Pinch is divided by the screen diagonal, which is about 2203 pixels on a 1920x1080
        // screen.
        float dZoom = _inputWrapper.dz / Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height)) + _inputWrapper.gyro.z;
		
		_polar   	-= dVert * polarSpeed;
		_azimuth 	-= dHorz * azimuthSpeed;
		_distance 	-= dZoom * distanceSpeed;
		
        // During a zoom gesture the distance may pass its limits by distanceRubber: 1 to 13 with
        // the defaults. On the first frame without the gesture it is clamped hard back to 2 to 12.
        float distanceRubberOrZero = 0;
        if (_inputWrapper != null && _inputWrapper.isZoomGesture())
        {
            distanceRubberOrZero = distanceRubber;
        }
        _distance = Mathf.Clamp(_distance, distanceMin - distanceRubberOrZero, distanceMax + distanceRubberOrZero);
        _polar = Mathf.Clamp(_polar, polarMin, polarMax);
        _azimuth = Mathf.Clamp(_azimuth, azimuthMin, azimuthMax);
		
		env.cameraMover.SetDesired(env.pointOfInterest.position, _distance, _polar, _azimuth);
	}	
}
