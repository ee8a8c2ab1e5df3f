/*
 * Eases a camera toward a target orbit around a point of interest, given as a distance plus polar
 * and azimuth angles in degrees. Init sets the current and target values together, and SetDesired
 * changes only the target. Each Update moves the current values part of the way, places the camera
 * and aims it at the point. It fires onFinished once when the camera comes within 0.1 units of the
 * last SetDesired position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GarageCameraMover : MonoBehaviour
{
    public delegate void OnMoverFinished();
	
    public Camera _camera;
    public float _positionFadeTime = 0.5f;
    public float _rotationFadeTime = 0.5f;
	
    private Vector3 _desiredPoi;
    private float _desiredDistance;
    private float _desiredPolar;
    private float _desiredAzimuth;
    private Vector3 _desiredPosition;

    Vector3 _poi;
    float _distance;
    float _polar;
    public float azimuth;

    public OnMoverFinished onFinished;
    public void SetDesired(Vector3 poi, float distance, float polar, float azimuthInp)
    {
        _desiredPoi = poi;
        _desiredDistance = distance;
        _desiredPolar = polar;
        _desiredAzimuth = azimuthInp;

        // The +X axis is turned by -polar about Z, then by azimuth about Y. For polar 0 and
        // azimuth 0 the camera sits distance units toward -X from the point, and a positive polar
        // lifts it above the point.
        Vector3 currentDirection = Quaternion.AngleAxis(_desiredAzimuth, Vector3.up) * Quaternion.AngleAxis(-_desiredPolar, Vector3.forward) * Vector3.right;
        _desiredPosition = _desiredPoi - currentDirection * _desiredDistance;
    }
    public void NormalizeAzimuth()
    {
        // C# % keeps the sign of the dividend, so -30 % 360 is -30, and adding 360 brings it into
        // [0, 360).
        azimuth = azimuth % 360;
        if(azimuth < 0)
        {
            azimuth = azimuth + 360;
        }
    }
    public void Init(Vector3 poi, float distance, float polar, float azimuthInp)
    {
        _desiredPoi = _poi = poi;
        _desiredDistance = _distance = distance;
        _desiredPolar = _polar = polar;
        _desiredAzimuth = azimuth = azimuthInp;

    }
	void Update ()
    {
        // This is the share of the remaining gap closed this frame. At 60 fps with a 0.5 s fade it
        // is about 0.033, so values approach their targets gradually and never land exactly. A
        // frame longer than the fade time gives a value above 1, which overshoots.
        float lambda = Time.deltaTime / _positionFadeTime;
        _poi += (_desiredPoi - _poi) * lambda;
        _distance += (_desiredDistance - _distance) * lambda;
        _polar += (_desiredPolar - _polar) * lambda;
        // The difference is not wrapped, so easing from 350 to 10 sweeps back through 180 instead
        // of crossing 0.
        float delta = _desiredAzimuth - azimuth;
        azimuth += delta * lambda;
        
        
        float angle = azimuth;
        Vector3 currentDirection = Quaternion.AngleAxis(angle, Vector3.up) * Quaternion.AngleAxis(-_polar, Vector3.forward) * Vector3.right;
		_camera.transform.position = _poi - currentDirection * _distance;
		
		_camera.transform.LookAt(_poi);

        // onFinished is cleared before the call, so it fires once, and a new handler set inside
        // the callback is kept.
        if (Vector3.Distance(_camera.transform.position, _desiredPosition) < 0.1f && onFinished != null)
        {
            OnMoverFinished moverFinished = onFinished;
            onFinished = null;
            moverFinished();
        }
	}
}
