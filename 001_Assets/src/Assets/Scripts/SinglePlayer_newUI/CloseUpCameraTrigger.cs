/*
 * Fires a callback once when the player and opponent are close together on x and the estimated
 * time to finish lies inside a configured window.
 */
using UnityEngine;
using System;

public class CloseUpCameraTrigger : MonoBehaviour
{
	[SerializeField] private float _timeBeforeFinishBegin;
	[SerializeField] private float _timeBeforeFinishEnd;
	[SerializeField] private float _distanceThreshold;
	
	private Action _action;
	private CarDragRace _carPlayer;
	private CarDragRace _carOpponent;
	private FinishCheckerOnTick _finishChecker;
	private bool _isTriggered;

	/// <summary>
	/// Re-arms the trigger, so the callback can fire again once per Init call.
	/// </summary>
	public void Init(System.Action action, CarDragRace carPlayer, CarDragRace carOpponent, FinishCheckerOnTick finishChecker) {
		_action = action;
		_carPlayer = carPlayer;
		_carOpponent = carOpponent;
		_finishChecker = finishChecker;
		_isTriggered = false;
	}
	
	/// <summary>
	/// Without both cars, Update skips all checks until Init supplies cars again.
	/// </summary>
	public void ClearCars() {
		_carPlayer = null;
		_carOpponent = null;
	}
	
	void Update () {
		if (!_isTriggered && _carPlayer != null && _carOpponent != null && _carPlayer != _carOpponent && _finishChecker != null && _action != null) {
			float timeBeforeFinish = _finishChecker.GetTimeBeforeFinishApproximate(1);
			float distance = Mathf.Abs(_carPlayer.frontPoint.position.x - _carOpponent.frontPoint.position.x);

			// Both time bounds are exclusive: with begin 3 and end 1, an estimate of 2 s fires if
			// the x gap is under _distanceThreshold, but exactly 1 or 3 does not.
			if (timeBeforeFinish < _timeBeforeFinishBegin && timeBeforeFinish > _timeBeforeFinishEnd && distance < _distanceThreshold) {
				_action();
				_isTriggered = true;
			}
			
		}
	}
}
