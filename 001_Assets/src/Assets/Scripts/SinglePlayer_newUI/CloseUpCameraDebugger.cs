/*
 * Runs in edit mode to simulate a drag-race finish for the SplineDrivenCameraController on the
 * same object. Ticking play resets the simulation, places the controller's two front points on x,
 * and requests the close-up camera. Each Update then moves both points forward under constant
 * acceleration, using a real-time clock scaled by a factor the camera can change. After
 * timeBeforeFinish plus timeAfterFinish of simulated time it stops, and it restarts if loop is
 * set. The camera reads the simulated timing and speeds through the data bridge.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CloseUpCameraDebugger : MonoBehaviour
{
	private enum State {
		Playing,
		Disabled
	}

	[SerializeField] private bool play;
	[SerializeField] private bool loop;
	[SerializeField] private float car1_StartSpeed;
	[SerializeField] private float car1_Accel;
	[SerializeField] private float car2_StartSpeed;
	[SerializeField] private float car2_Accel;
	[SerializeField] private float cars_DeltaPosition;
	[SerializeField] private float timeBeforeFinish;
	[SerializeField] private float timeAfterFinish;

	/// <summary>
	/// Starts Disabled so the first Update with play set runs the initialization branch.
	/// </summary>
	private State _state = State.Disabled;
	private float _time;
	private float _deltaTime;
	private float _deltaTimeReal;

	private SplineDrivenCameraController _cameraController;
	private float _car1_Speed;
	private float _car2_Speed;
	private float _prevTimeStamp;
	private float _timeScale = 1f;

	/// <summary>
	/// Returns a new bridge bound to this debugger; the camera reads the simulated values through
	/// it and writes its time scale back.
	/// </summary>
	public SplineDrivenCameraController.ICloseUpCameraDataBridge DebuggerCloseUpCameraDataBridge() {
		return new CloseUpCameraDataBridge(this);
	}
	
	public bool isPlaying { get { return play; } }
	
	private class CloseUpCameraDataBridge : SplineDrivenCameraController.ICloseUpCameraDataBridge {
		private CloseUpCameraDebugger _parent;
		
		public CloseUpCameraDataBridge(CloseUpCameraDebugger parent) {
			_parent = parent;
		}
		
		/// <summary>
		/// Counts down to zero at the simulated finish and goes negative during timeAfterFinish.
		/// </summary>
		public float timeBeforeFinish { get { return _parent.timeBeforeFinish - _parent._time; } }
		public float deltaTime { get { return _parent._deltaTime; } }
		/// <summary>
		/// Lets the camera slow or speed the simulation; it takes effect on the next Playing frame
		/// and is reset to 1 when playback starts or ends.
		/// </summary>
		public float timeScale { set { _parent._timeScale = value; } }
		public float deltaTimeReal { get { return _parent._deltaTimeReal; } }
		public float car1_speedKMH { get { return _parent._car1_Speed; } }
		public Vector3 car1_frontPointPosition { get { return _parent._cameraController.frontPoint1.position; } }
		
		public void Update() {
		}
	}

	void Awake() {
		_cameraController = GetComponent<SplineDrivenCameraController>();
	}

	void Update () {
		if (!play) {
			_state = State.Disabled;
			return;
		}

		if (_state == State.Disabled) {
			// initialize
			_state = State.Playing;
			_time = 0f;
			_deltaTime = 0f;
			_timeScale = 1f;
			// Deltas come from realtimeSinceStartup rather than Time.deltaTime, measured against
			// this stamp.
			_prevTimeStamp = Time.realtimeSinceStartup;
			// Car 1 starts offset from car 2 by cars_DeltaPosition; with 5 it starts at x = -295
			// while car 2 starts at -300.
			_cameraController.frontPoint1.position = SetVectorX(_cameraController.frontPoint1.position, -300f + cars_DeltaPosition);
			_cameraController.frontPoint2.position = SetVectorX(_cameraController.frontPoint2.position, -300f);
			_car1_Speed = car1_StartSpeed;
			_car2_Speed = car2_StartSpeed;
			// Passes null because the simulation has no finish checker object.
			_cameraController.NotifyCloseUpCameraRequested(null);
		}
		else if (_state == State.Playing) {
			float timeStamp = Time.realtimeSinceStartup;
			_deltaTimeReal = timeStamp - _prevTimeStamp;
			// Simulated time advances by real time times the camera-set scale; a scale of 0.5 with
			// 0.02 s real gives 0.01 s.
			_deltaTime = _deltaTimeReal * _timeScale;
			_time += _deltaTime;
			_prevTimeStamp = timeStamp;
			
			// Positions advance with the speed from before this frame's acceleration: at 50
			// units/s, accel 10 and a 0.1 s step, x moves 5 and speed becomes 51.
			_cameraController.frontPoint1.position = SetVectorX(_cameraController.frontPoint1.position, _cameraController.frontPoint1.position.x + _car1_Speed * _deltaTime);
			_cameraController.frontPoint2.position = SetVectorX(_cameraController.frontPoint2.position, _cameraController.frontPoint2.position.x + _car2_Speed * _deltaTime);

			_car1_Speed = _car1_Speed + car1_Accel * _deltaTime;
			_car2_Speed = _car2_Speed + car2_Accel * _deltaTime;

			if (_time >= (timeBeforeFinish + timeAfterFinish)) {
				_deltaTime = 0f;
				_timeScale = 1f;
				_state = State.Disabled;
				// With loop set, play stays true, so the next Update re-initializes and replays
				// from the start.
				play = loop;
			}
		}
	}
	
	private Vector3 SetVectorX(Vector3 vec, float val) {
		return new Vector3(val, vec.y, vec.z);
	}
}
