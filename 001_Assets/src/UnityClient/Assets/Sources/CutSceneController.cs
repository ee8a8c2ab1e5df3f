/*
 * Moves a cut-scene camera by manually sampling one Animation clip, either the clip named by
 * animationClipMask or a random one, and copying this object's pose to the camera. FixedUpdate
 * advances _time to decide when the clip is done, while Update samples at its own cameraTime so
 * the camera moves every frame. With _pause set, time stops and FixedUpdate replays the clip up to
 * _time and syncs cameraTime to it. Finishing disables the component, clears the camera and
 * invokes the callback.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class CutSceneController : MonoBehaviour
{
	private Animation _animation;
	
	[SerializeField]
	private float _time = 0;
	
	[SerializeField]
	private bool _pause = false;
	
	[SerializeField]
	private string animationClipMask = string.Empty;

	private string animationClipName = string.Empty;

	private float cameraTime;
	private Transform cameraTransform;
	private Action finishCallback;

	public void StartCutScene(Transform startPoint1, Transform startPoint2, Transform cameraTransform, Action finishCallback)
	{
		this.cameraTransform = cameraTransform;
		this.finishCallback = finishCallback;
		if (animationClipMask == string.Empty)
		{
			AnimationState[] states = new AnimationState[_animation.GetClipCount()];
			int i = 0;
			foreach (AnimationState state in _animation)
			{
				states[i] = state;
				i++;
			}
			var randIndex = UnityEngine.Random.Range(0, states.Length);
			animationClipName = states[randIndex].name;
		}
		else
		{
			animationClipName = animationClipMask;
		}
		
		// Samples the first frame right away so the rig starts at the clip's start pose; disabling
		// the state afterwards leaves only explicit Sample calls to move it.
		_animation[animationClipName].normalizedTime = 0.0f;
		_animation[animationClipName].enabled = true;
		_animation[animationClipName].weight = 1.0f;
		_animation.Sample();
		_animation[animationClipName].enabled = false;
		
		_time = 0f;
		cameraTime = 0;
		
		// Start updates after `Update` call, to avoid look lags.
		enabled = true;
	}
	
	public void FinishCutScene()
	{
		cameraTransform = null;
		enabled = false;
		finishCallback();
	}
	
	void Awake()
	{
		enabled = false;
		_animation = gameObject.GetComponent<Animation>();
	}
	
	void FixedUpdate()
	{
		if (!_pause)
		{
			_time += Time.deltaTime;
			
			_animation[animationClipName].time = _time;
			_animation[animationClipName].enabled = true;
			_animation[animationClipName].weight = 1.0f;
			_animation.Sample();
			_animation[animationClipName].enabled = false;
		}
		else
		{
			// Steps from 0 to _time in deltaTime increments, sampling at each step.
			for (float f = 0; f <= _time; f += Time.deltaTime)
			{
				_animation[animationClipName].enabled = true;
				_animation[animationClipName].weight = 1.0f;
				_animation[animationClipName].time = f;
				_animation.Sample();
				_animation[animationClipName].enabled = false;
			}
			cameraTime = _time;
		}
		
		if (IsFinished())
		{
			FinishCutScene();
		}
	}
	
	void Update()
	{
		if (!_pause)
		{
			cameraTime += Time.deltaTime;
		}

		_animation[animationClipName].time = cameraTime;
		_animation[animationClipName].enabled = true;
		_animation[animationClipName].weight = 1.0f;
		_animation.Sample();
		_animation[animationClipName].enabled = false;

		cameraTransform.position = gameObject.transform.position;
		cameraTransform.rotation = gameObject.transform.rotation;
	}
	
	bool IsFinished()
	{
		// A paused cut scene never finishes, even past the end of the clip.
		return _animation[animationClipName].normalizedTime >= 1.0f && !_pause;
	}
}
