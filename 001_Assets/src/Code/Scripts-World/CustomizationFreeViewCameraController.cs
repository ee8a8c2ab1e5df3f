/*
 * Lets the player orbit and zoom the customization camera with drag, pinch and device tilt. Start
 * turns off the automatic view controller so that only this script drives the camera mover, and it
 * starts from the mover's current azimuth so the view does not jump. Update turns input into angle
 * and distance changes, clamps them and sends the result every frame.
 */
using UnityEngine;

public class CustomizationFreeViewCameraController : MonoBehaviour
{
	[Inject]
	private EnvironmentManager garageManager;
	private CustomizationEnvironment env;
	public float polarInitial;
	public float polarMin;
	public float polarMax;
	public float distanceInitial = 5f;
	public float distanceMin = 2f;
	public float distanceRubber = 1f;
	public float distanceMax = 12f;
	public float distanceSpeed = 1f;
	public float polarSpeed = 10f;
	public float azimuthSpeed = 10f;
	private InputWrapper _inputWrapper;
	private float _distance;
	private float _polar;
	private float _azimuth;
	
	private void Start()
	{
		DependencyInjector.Inject(this);
		env = garageManager.GetEnvironment<CustomizationEnvironment>();
		env.viewController.enabled = false;
		_inputWrapper = new InputWrapper(new Rect(0f, 0f, Screen.width, Screen.height), false);
		_distance = distanceInitial;
		_polar = polarInitial;
		_azimuth = env.cameraMover.azimuth;
	}
	
	private void Update()
	{
		_inputWrapper.Update();
		float deltaAzimuth = _inputWrapper.dx / Screen.width - _inputWrapper.gyro.x / 5f;
		float deltaPolar = _inputWrapper.dy / Screen.height + _inputWrapper.gyro.y;
		// Drag is scaled by screen size, so a full-width swipe counts as 1; pinch is scaled by the
		// screen diagonal, which is about 2203 pixels on 1920x1080.
		float deltaDistance = _inputWrapper.dz / Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) + _inputWrapper.gyro.z;
		_polar -= deltaPolar * polarSpeed;
		_azimuth += deltaAzimuth * azimuthSpeed;
		_distance -= deltaDistance * distanceSpeed;
		float distanceGestureOffset = 0f;
		if (_inputWrapper != null && _inputWrapper.isZoomGesture())
		{
			distanceGestureOffset = distanceRubber;
		}
		// While a pinch is in progress the limits widen by distanceRubber, giving 1..13 instead of
		// 2..12 with the defaults, and they return to the normal range on the first frame after
		// the gesture ends.
		_distance = Mathf.Clamp(_distance, distanceMin - distanceGestureOffset, distanceMax + distanceGestureOffset);
		_polar = Mathf.Clamp(_polar, polarMin, polarMax);
		env.cameraMover.SetDesired(env.pointOfInterest.position, _distance, _polar, _azimuth);
	}
}
