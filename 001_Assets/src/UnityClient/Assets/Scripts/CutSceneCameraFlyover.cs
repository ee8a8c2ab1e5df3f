/*
 * Plays up to _animationCount randomly chosen clips from this object's Animation as a queued
 * sequence, copying this object's pose onto the given camera each frame while a clip plays. The
 * component stays disabled until StartCutScene, and FixedUpdate ends the cut scene and invokes the
 * callback once the last queued clip reaches its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class CutSceneCameraFlyover : MonoBehaviour
{
	private Animation _animation;
	private Transform _cameraTransform;
	
	[SerializeField]
	private int _animationCount = 3;
	
	private AnimationState _lastAnimationState;
	private Action _finishCallback;

	private void Awake()
	{
		enabled = false;
		_animation = gameObject.GetComponent<Animation>();
	}

	private void Update()
	{
		if(_animation.isPlaying)
		{
			_cameraTransform.position = gameObject.transform.position;
			_cameraTransform.rotation = gameObject.transform.rotation;
		}
	}

	public void StartCutScene(Transform cameraTransform, Action finishCallback)
	{
		_finishCallback = finishCallback;
		List<AnimationState> pickAnim = new List<AnimationState>();
		foreach(AnimationState state in _animation)
		{
			pickAnim.Add(state);
		}
		
		List<string> animIndex = new List<string>();
		// Clips are drawn without replacement; with fewer clips than _animationCount, all of them
		// play in random order.
		while(pickAnim.Count > 0 && animIndex.Count < _animationCount){
			
			AnimationState state = pickAnim[UnityEngine.Random.Range(0, pickAnim.Count)];
			pickAnim.Remove(state);
			animIndex.Add(state.name);
		}
		
		_cameraTransform = cameraTransform;
		foreach(string stateName in animIndex)
		{
			_lastAnimationState = _animation.PlayQueued(stateName);;
		}

		// Start updates after `Update` call, to avoid look lags.
		enabled = true;
	}

	public void FinishCutScene()
	{
		enabled = false;
		_cameraTransform = null;
		_finishCallback();
	}

	private void FixedUpdate()
	{
		if(isFinished())
		{
			FinishCutScene();
		}
	}

	private bool isFinished()
	{
		// With no clip queued, the cut scene counts as finished on the first FixedUpdate.
		return _lastAnimationState == null ? true : _lastAnimationState.normalizedTime >= 1;
	}
}
