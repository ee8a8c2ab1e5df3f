/*
 * Drives the idle car view. Start places the camera mover on the initial orbit at once. Each
 * Update turns the podium at a constant rate and tilts the camera by gyro within the clamped polar
 * and azimuth ranges. It then sets the mover's target at a fixed distance.
 */
using UnityEngine;

public class ViewCarController : MonoBehaviour
{
	public Transform podium;
	
	public Transform pointOfInterest;
	
	public float initialDistance = 8;
	public float initialPolar = 10;
	public float initialAzimuth;
	
	public float polarMin = 5;
	public float polarMax = 15;
	public float polarSpeed = 10;
	
	public float azimuthMin = -10;
	public float azimuthMax = 10;
	public float azimuthSpeed = 10;
	
	public float podiumRotationSpeed = 5;
	public float cameraFloatSpeed = 0.1f;
	public float cameraFloatAmplitude = 2;
	
	public GarageCameraMover cameraMover;
	
	private	InputWrapper	input;
	private float	polar;
	private float	azimuth;
	
	void Start()
	{
		cameraMover.Init(pointOfInterest.position, initialDistance, initialPolar, initialAzimuth);
		polar = initialPolar;
		azimuth = initialAzimuth;
		
		input = new InputWrapper(new Rect(0, 0, Screen.width, Screen.height));
	}
	void Update()
	{
		input.Update();
		podium.Rotate(Vector3.up, podiumRotationSpeed * Time.smoothDeltaTime);
		polar = Mathf.Clamp(polar - input.gyro.y * polarSpeed, polarMin, polarMax);
		azimuth = Mathf.Clamp(azimuth - input.gyro.x * azimuthSpeed, azimuthMin, azimuthMax);
		
		// A slow sine sway is added after clamping, so the target azimuth can pass azimuthMax by
		// up to cameraFloatAmplitude, for example 10 + 2 = 12 degrees with the defaults.
		cameraMover.SetDesired(pointOfInterest.position, initialDistance, polar, azimuth + cameraFloatAmplitude * Mathf.Sin(Time.time * cameraFloatSpeed));
	}
}
