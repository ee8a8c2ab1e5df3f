/*
 * Frames the shop's car for the camera. Start places cameraMover at an initial orbit around
 * pointOfInterest, and SetInitial later hands it the same pose through SetDesired. An off-center
 * projection matrix shifts where the view axis falls on screen, so the car can be centered in a
 * region other than the screen middle. The podium spins each frame, but only in play mode, even
 * though the component also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShopViewController : MonoBehaviour 
{
	public float initialAzimuth = 0;
	public float initialDistance = 8;
	public float initialPolar = 10;
	public float podiumRotationSpeed = 5;
	
	public float fov = 0.8f;
	public Vector2 fovCenter = new Vector2(0.5f, 0.5f);
	
	public Transform podium;
	public Transform pointOfInterest;
	public GarageCameraMover cameraMover;
	
	public Camera mainCamera;
	
	private void Start()
	{
		SetCameraFieldOfView();
		
		cameraMover.Init (pointOfInterest.position, initialDistance, initialPolar, initialAzimuth);
	}
	
	public void SetInitial()
	{
		SetCameraFieldOfView();
		
		cameraMover.SetDesired(pointOfInterest.position,
			initialDistance, initialPolar, initialAzimuth);
	}
	
	private void Update()
	{
		if ( Application.isPlaying ) 
		{
			// smoothDeltaTime makes the rotation rate podiumRotationSpeed degrees per second, with
			// frame-time spikes smoothed.
			podium.Rotate(Vector3.up, podiumRotationSpeed * Time.smoothDeltaTime);
		}
	}
	
	/// <summary>
	/// The near-plane window has width fov and is split by fovCenter. Its height is scaled by
	/// height over width to keep the aspect ratio. With fov 0.8 and center x 0.4, left is -0.32 and
	/// right 0.48, so the view axis lands at 40% of the screen width. With center 0.5 on 1920x1080,
	/// bottom and top are ±0.225.
	/// </summary>
	public void SetCameraFieldOfView()
	{
		float left = -fov * (fovCenter.x);
		float right = fov * (1.0f - fovCenter.x);
		float bottom = -fov * fovCenter.y * Screen.height / Screen.width;
		float top = fov * (1.0f - fovCenter.y) * Screen.height / Screen.width;
		
		float n = mainCamera.nearClipPlane;
		float f = mainCamera.farClipPlane;
		
		mainCamera.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, n, f);
	}
	
	/// <summary>
	/// Builds the standard OpenGL-style off-center frustum. Row three with -1 makes w equal minus
	/// the view-space z, because the camera looks down negative z. The terms a and b shift the
	/// frustum center when left and right, or bottom and top, are not symmetric.
	/// </summary>
	private static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
	{
		float x =  2.0F * near / (right - left);
		float y =  2.0F * near / (top - bottom);
		float a = (right + left) / (right - left);
		float b = (top + bottom) / (top - bottom);
		float c = -(far + near) / (far - near);
		float d = -(2.0F * far * near) / (far - near);
		float e = -1.0F;
		Matrix4x4 m = new Matrix4x4();
		m[0,0] = x;   m[0,1] = 0.0f;   m[0,2] = a;   m[0,3] = 0.0f;
		m[1,0] = 0.0f;   m[1,1] = y;   m[1,2] = b;   m[1,3] = 0.0f;
		m[2,0] = 0.0f;   m[2,1] = 0.0f;   m[2,2] = c;   m[2,3] = d;
		m[3,0] = 0.0f;   m[3,1] = 0.0f;   m[3,2] = e;   m[3,3] = 0.0f;
		return m;
	}
}
