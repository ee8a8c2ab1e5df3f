/*
 * Smooths the engine RPM shown to the rest of the game after the drag race starts, restarting the
 * smoothing at each gear shift.
 */
using UnityEngine;
using PelvaLix;

public class CarRpmInterpolator : MonoBehaviour
{
	#region Fields

	private Car                 _car;
	private CarDragRace			_carDragRace;
	private float				_currentSpeed;

	[SerializeField]
	private float               _speed = 10.0f;

	#endregion

	#region Properties

	public float RPM { get; private set; }
	public float RedLineRpm { get; set; }

	/// <summary>
	/// Below RedLineRpm the smoothed value is returned; at or above it the raw engine RPM is
	/// returned.
	/// </summary>
	public float TahometerRPM
	{
		get
		{
			float result = _car.rpm;
			return result < RedLineRpm ? RPM : result;
		}
	}

	#endregion

	#region Unity Methods

	void Start()
	{
		_car = GetComponent<Car>();
		_carDragRace = GetComponent<CarDragRace>();

		RPM = _car.engineIdleRPM;
		_currentSpeed = _speed;
	}


	/// <summary>
	/// Smoothly moves the displayed RPM towards the engine RPM each frame
	/// </summary>
	void Update()
	{
		if (!_carDragRace.CarStarted())
		{
			RPM = _car.rpm;
		}
		else
		{
			if (_car.isShifting)
				_currentSpeed = _speed;

			// With _speed 10 and a 0.016 s frame, RPM closes 16% of the gap. The rate grows by 0.2
			// each frame until frameDelta reaches 1, and from then on RPM matches the engine
			// exactly.
			var frameDelta = _currentSpeed*Time.deltaTime;
			if (frameDelta < 1.0f)
			{
				RPM = RPM + (_car.rpm - RPM)*frameDelta;
				_currentSpeed += 0.2f;
			}
			else
				RPM = RPM + (_car.rpm - RPM);
		}
	}

	#endregion
}
