/*
 * Fakes road vibration for one or two drag-race cars. Init builds a Shaker per car, which gives
 * its front-right and rear-right wheels a WheelTrill and remembers the body's offset from the car
 * root. Each LateUpdate then bobs and tilts the body based on speed and distance travelled.
 * Inspector values are copied into each Shaker and WheelTrill when they are created, so later
 * edits do not reach existing shakers, and DestroyShakers stops the effect by dropping both.
 */
using UnityEngine;

public class CarShaker : MonoBehaviour
{
	[SerializeField]
	public float xMaxRotateAmplitude = 0.05f;
	[SerializeField]
	public float zMaxRotateAmplitude = 0.05f;
	[SerializeField]
	public float yMaxAmplitude = 0.01f;

	[SerializeField]
	public float wheelTrillPeriod = 3;
	[SerializeField]
	public float wheelTrillProbability = 85;
	[SerializeField]
	public float wheelTrillMaxAmplitude = 0.03f;
	[SerializeField]
	public float wheelTrillVelocityKoef = 0.007f;

	/// <summary>
	/// Nothing shakes until Init runs; a null or destroyed rival leaves only the player car shaken,
	/// and calling Init again replaces the shakers but keeps WheelTrill components already on the
	/// wheels.
	/// </summary>
	public void Init(CarDragRace playerCar, CarDragRace rivalCar = null)
	{
		playerShaker = new Shaker(this, playerCar);
		if (rivalCar)
		{
			opponentShaker = new Shaker(this, rivalCar);
		}
	}

	Shaker playerShaker;
	Shaker opponentShaker;

	void LateUpdate()
	{
		if (playerShaker != null)
		{
			playerShaker.LateUpdate();
		}

		if (opponentShaker != null)
		{
			opponentShaker.LateUpdate();
		}
	}

	public void DestroyShakers()
	{
		playerShaker = null;
		opponentShaker = null;
	}

	private class Shaker
	{
		public Shaker(CarShaker parent, CarDragRace car)
		{
			SetupWheel(car.wheelFR, parent);
			SetupWheel(car.wheelRR, parent);
			
			xMaxRotateAmplitude = parent.xMaxRotateAmplitude;
			yMaxAmplitude = parent.yMaxAmplitude;
			
			this.car = car;
			carBody = gfxutil.Util.findRecursively(car.transform, "carbody");
			if (carBody == null)
			{
				Debug.LogWarning("Can't find carbody for " + car.name);
				return;
			}
			// Root-to-body offset, reapplied every frame so the bob sits on top of the root
			// position instead of accumulating.
			firstGeometryPos = carBody.root.transform.position - carBody.position;
		}

		public void SetupWheel(Transform wheel, CarShaker parent)
		{
			// A WheelTrill is added only if none exists, so one already on the wheel keeps its own
			// settings.
			if (!wheel.GetComponent<WheelTrill>())
			{
				wheel.gameObject.AddComponent<WheelTrill>();
				var e = wheel.GetComponent<WheelTrill>();
				e.period = parent.wheelTrillPeriod;
				e.probability = parent.wheelTrillProbability;
				e.maxAmplitude = parent.wheelTrillMaxAmplitude;
				e.velocityKoef = parent.wheelTrillVelocityKoef;
			}
		}

		public void LateUpdate()
		{
			// Cars without a "carbody" child stay still, though their wheels were already given a
			// WheelTrill in the constructor.
			if (!carBody)
			{
				return;
			}
			float v = car.transform.rigidbody.velocity.magnitude;
			distance += v * Time.deltaTime;
			// Vertical bob is a sine over distance travelled, damped by 2^(-0.02·v); at v = 50 the
			// factor is 2^-1 = 0.5, which halves the amplitude.
			float deltaY = Mathf.Pow(2, -(v * velocityKoef)) * Mathf.Sin(distance * distanceKoef) * yMaxAmplitude;
			carBody.position = carBody.root.transform.position - firstGeometryPos + deltaY * Vector3.up;
			// The rotation is reset to the car's each frame so the Rotate below adds a fresh tilt
			// instead of piling up.
			carBody.rotation = car.transform.rotation;

			// Random tilt in degrees scaled by sin of the speed, so it is zero while the car is at
			// rest.
			float deltaX = Mathf.Sin(v) * Random.Range(Mathf.Sin(distance), Mathf.Cos(distance)) * xMaxRotateAmplitude;
			float deltaZ = Mathf.Sin(v) * Random.Range(Mathf.Cos(distance), Mathf.Sin(distance)) * xMaxRotateAmplitude;
			carBody.Rotate(deltaX, 0, deltaZ);
		}

		const float velocityKoef = 0.02f;
		const float distanceKoef = 0.2f;

		CarDragRace car;
		float distance;
		WheelTrill wheelFR;
		WheelTrill wheelRR;
		float xMaxRotateAmplitude;
		float yMaxAmplitude;
		Transform carBody;
		Vector3 firstGeometryPos = Vector3.zero;
	}
}
