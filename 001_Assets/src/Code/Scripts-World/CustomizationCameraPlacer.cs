/*
 * Holds one preset camera view (distance, polar, azimuth) at this object's local position. On
 * request it turns off the automatic view controller and sends the garage camera mover toward the
 * preset, optionally with a finish callback.
 */
using UnityEngine;

public class CustomizationCameraPlacer : MonoBehaviour
{
	public float cameraDistance;
	public float cameraPolar;
	public float cameraAzimuth;
	[Inject]
	private EnvironmentManager _garageManager;
	private CustomizationEnvironment _environment;
	
	private void Awake()
	{
		DependencyInjector.Inject(this);
		_environment = _garageManager.GetEnvironment<CustomizationEnvironment>();
	}
	
	public void PlaceCamera(GarageCameraMover.OnMoverFinished callback)
	{
		SetCameraPosition(callback);
	}
	
	public void PlaceCamera()
	{
		SetCameraPosition(null);
	}
	
	private void SetCameraPosition(GarageCameraMover.OnMoverFinished callback)
	{
		_environment.viewController.enabled = false;
		_environment.cameraMover.NormalizeAzimuth();
		if (callback != null)
		{
			// A null callback leaves whatever callback the mover already has in place.
			_environment.cameraMover.onFinished = callback;
		}
		// The azimuth is taken relative to the car's initial angle and wrapped with %, so 300 plus
		// 90 gives 30.
		_environment.cameraMover.SetDesired(transform.localPosition, cameraDistance, cameraPolar, (cameraAzimuth + _environment.initialCarAngle) % 360f);
	}
}
