/*
 * Makes a wheel jitter vertically as the car moves forward. The distance travelled is cut into
 * segments of length period, and each segment is seeded by its integer start, so a given road
 * position always gives the same result. The wheel's signed offset along the car shifts its
 * distance, so front and rear wheels reach a bump at different times.
 */
using UnityEngine;

public class WheelTrill : MonoBehaviour
{
	public float period = 3;
	public float probability = 85;
	public float maxAmplitude = 0.03f;
	public float velocityKoef = 0.007f;

	private Transform _root;
	private Vector3 _offsetFromRoot;
	private float _distance;
	private float _distanceToRoot;
	private bool _lastSegmentResult;

	public void Start()
	{
		_root = transform.root;
		_offsetFromRoot = transform.position - _root.transform.position;
		Vector3 proj = Vector3.Project(_offsetFromRoot, _root.transform.forward);
		// A positive value means the wheel lies ahead of the root, a negative one behind it.
		if (Vector3.Angle(proj, _root.forward) == 0)
		{
			_distanceToRoot = proj.magnitude;
		}
		else
		{
			_distanceToRoot = -proj.magnitude;
		}
	}

	public void LateUpdate()
	{
		Vector3 forwardProj = Vector3.Project(_root.rigidbody.velocity, _root.forward);
		_distance += forwardProj.magnitude * Time.deltaTime;
		transform.Translate(getOffsetByDistance((_distance + _distanceToRoot)));
	}

	Vector3 getOffsetByDistance(float distance)
	{
		int segment = (int)(distance - distance % period);
		if (segment != 0)
		{
			System.Random rand = new System.Random(segment);
			// A true result means no jitter; with probability 85, 86 of the 100 values 0..99 pass,
			// so bumps are rare, and segment 0 keeps the previous result.
			_lastSegmentResult = rand.Next(0, 100) <= probability;
		}
		if (_lastSegmentResult)
		{
			return Vector3.zero;
		}
		float playerVelocity = _root.rigidbody.velocity.magnitude;
		float velocityFactor = Mathf.Min(1, playerVelocity * velocityKoef);
		float amplitude = Mathf.Clamp(Mathf.Tan(distance), 0, maxAmplitude * velocityFactor);
		return new Vector3(0, amplitude, 0);
	}
}
