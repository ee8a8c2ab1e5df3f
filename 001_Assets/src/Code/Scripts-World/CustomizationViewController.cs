/*
 * Orbits the customization camera on its own. Start places the mover at the point of interest with
 * the initial distance and polar angle. On each frame the azimuth drifts by cameraRotationSpeed
 * per second plus any sideways tilt, and forward or back tilt moves the polar angle within its
 * limits.
 */
using UnityEngine;

public class CustomizationViewController : MonoBehaviour
{
	public Transform pointOfInterest;
	public GarageCameraMover cameraMover;
	public float initialDistance = 8f;
	public float initialPolar = 10f;
	public float polarMin = 5f;
	public float polarMax = 15f;
	public float polarSpeed = 10f;
	public float azimuthSpeed = 10f;
	public float cameraRotationSpeed = -2f;
	private InputWrapper input;
	private float polar;
	
	private void Start()
	{
		cameraMover.Init(pointOfInterest.position, initialDistance, initialPolar, cameraMover.azimuth);
		input = new InputWrapper(new Rect(0f, 0f, Screen.width, Screen.height), false);
	}
	
	private void Update()
	{
		input.Update();
		polar = Mathf.Clamp(polar - input.gyro.y * polarSpeed, polarMin, polarMax);
		cameraMover.azimuth += cameraRotationSpeed * Time.smoothDeltaTime - input.gyro.x * azimuthSpeed;
		cameraMover.SetDesired(pointOfInterest.localPosition, initialDistance, polar, cameraMover.azimuth);
	}
}
