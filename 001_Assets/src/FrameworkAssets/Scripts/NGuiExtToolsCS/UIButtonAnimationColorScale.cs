/*
 * Plays a two-phase press animation on a button. Pressing tweens each listed widget color,
 * transform scale and label effect color toward a target over half the duration, then back over
 * the other half to the values Init captured. OnPress starts the in-phase; in each list the first
 * active target's tween calls back into this object, and that handler starts the out-phase. The
 * out-phase callbacks then send OnPressAnimated once and clear animationInProgress. Shared flags
 * keep a new press from restarting a running animation and pick which list reports the end, while
 * Update reports a held press once no animation runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonAnimationColorScaleList : MonoBehaviour
{
	/// <summary>
	/// Signature of OnAnimationStarted; it receives this button's game object.
	/// </summary>
	public delegate void DelegateCallback(GameObject button);
	
	/// <summary>
	/// Total time of one press animation, split evenly between the tween toward the targets and the
	/// tween back; the default 0.2 gives 0.1 seconds per phase.
	/// </summary>
	[SerializeField] private float duration = 0.2f;
	
	public List<AnimationColorElement> alternateColorTargets = new List<AnimationColorElement>();
	
	public List<AnimationScaleElement> alternateScaleTargets;
	
	public List<AnimationLabelElement> labelTargets;

	private TweenColor tweenColor;
	
	private TweenScale tweenScale;
	
	private TweenLabelEffectColor tweenLabelColor;
	
	public DelegateCallback OnAnimationStarted;
	
	/// <summary>
	/// True from the moment OnPress starts any tween until an out-phase callback clears it; while
	/// set, further presses start nothing and Update sends no hold message.
	/// </summary>
	private bool animationInProgress 		= false;
	
	private bool buttonCurrentlyPressing	= false;
	
	/// <summary>
	/// Set by every OnPress call; OnClick clears it only on its own path, so while it stays set
	/// OnClick does not replay the press.
	/// </summary>
	private bool onPressWasCalled 			= false;
	
	/// <summary>
	/// These two flags record whether the color or scale out-phase was started, so only one of the
	/// out-phase callbacks sends OnPressAnimated. OnPress resets both, so an earlier run cannot
	/// block a press that has only scale or label targets.
	/// </summary>
	private bool isColorOutAnimated			= false;
	
	private bool isScaleOutAnimated			= false;
	
	[System.Serializable]
	public class AnimationColorElement
	{
		public UIWidget target;

        public Color targetColor = Color.white;
		
		private Color startColor = Color.white;

        public AnimationColorElement(UIWidget t, Color c)
        {
            target = t;
            targetColor = c;

            if (target != null)
            {
                StartColor = target.color;
            }
        }
		
		public Color StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				startColor = value;
			}
		}
	}
	
	[System.Serializable]
	public class AnimationScaleElement
	{
		public Transform target;
		public float targetScaleCoefficient = 0.8f;
		
		private Vector3 startScale = Vector3.one;
		
		public AnimationScaleElement(Transform t, float k)
		{
			target = t;
			targetScaleCoefficient = k;
			if (target != null)
			{
				StartScale = new Vector3(target.localScale.x, target.localScale.y, target.localScale.z);
			}
		}
		
		public Vector3 StartScale
		{
			get
			{
				return startScale;
			}
			set
			{
				startScale = new Vector3(value.x, value.y, value.z);
			}
		}
		
		/// <summary>
		/// Start scale multiplied per axis by the coefficient; a start of (2, 1, 1) with the
		/// default 0.8 gives (1.6, 0.8, 0.8).
		/// </summary>
		public Vector3 TargetScaleVector
		{
			get
			{
				return startScale * targetScaleCoefficient;
			}
		}
	}
	
	[System.Serializable]
	public class AnimationLabelElement
	{
		public UILabel target;
		public Color targetColor = Color.white;
		private Color startColor = Color.white;

        public AnimationLabelElement(UILabel t, Color c)
        {
            target = t;
            targetColor = c;

            if (target != null)
            {
                StartColor = target.color;
            }
        }
		
		public Color StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				startColor = value;
			}
		}
	}
	
	private void Awake()
	{
		Init();
	}
	
	public void ReInit()
	{
		Init();
	}
	
	/// <summary>
	/// Captures the current color, scale and label effect color of each non-null target as the
	/// value the out-phase returns to. Call ReInit after changing targets or their resting values
	/// at runtime; otherwise the animation restores the values seen at Awake.
	/// </summary>
	protected void Init()
	{			
		if (alternateColorTargets.Count != 0)
		{
			foreach (AnimationColorElement ace in alternateColorTargets)
			{
				if (ace.target != null)
				{
					ace.StartColor = ace.target.color;
				}
			}
		}

		if (alternateScaleTargets.Count != 0)
		{
			foreach (AnimationScaleElement ase in alternateScaleTargets)
			{
				if (ase.target != null)
				{
					ase.StartScale = ase.target.localScale;
				}
			}
		}
		
		if (labelTargets.Count != 0)
		{
			foreach (AnimationLabelElement ale in labelTargets)
			{
				if (ale.target != null)
				{
					ale.StartColor = ale.target.effectColor;
				}
			}
		}
	}

	public float Duration
	{
		get
		{
			return duration;
		}
		set
		{
			duration = value;
		}
	}
	
	/// <summary>
	/// Length of each phase; the in and out tweens each use this, so a full animation takes
	/// Duration.
	/// </summary>
	private float HalfDuration
	{
		get
		{
			return duration / 2;
		}
	}

	/// <summary>
	/// Show and Hide also switch the collider, and OnPress does nothing while the collider is
	/// missing or disabled.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		this.Enable();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		this.Disable();
	}

	public void Disable()
	{
		if (collider != null)
		{
			collider.enabled = false;
		}
	}

	public void Enable()
	{
		if (collider != null)
		{
			collider.enabled = true;
		}
	}

	/// <summary>
	/// Replays a full press and release when no press was recorded and none is held, so a click
	/// alone still animates; the release call only updates the flags.
	/// </summary>
	void OnClick()
	{
		if (!buttonCurrentlyPressing && !onPressWasCalled)
		{
			OnPress(true);
			OnPress(false);

			onPressWasCalled = false;
		}
	}

	public void StartAnim()
	{
		OnClick();
	}

	/// <summary>
	/// Handles press and release. A release only records the state; a press starts tweens unless an
	/// animation is running, the collider is off or this component is disabled.
	/// </summary>
	void OnPress(bool isPressed)
	{
		onPressWasCalled = true;
		buttonCurrentlyPressing = isPressed;

		if(isPressed == false)
			return;

		if (animationInProgress)
			return;

		if (collider == null || collider.enabled == false)
			return;

		if (this.enabled)
		{
			//color
			isColorOutAnimated = false;
			isScaleOutAnimated = false;
		
			// In each list, inactive targets are skipped, the first active target gets the tween
			// that calls back into this object, and the rest tween with no callback. All share
			// HalfDuration, so one callback per list marks the phase end.
			bool first = false;

            foreach (AnimationColorElement ace in alternateColorTargets)
            {
                if (ace.target.gameObject.activeInHierarchy == false)
                {
                }
                else if (first == true)
                {
                    TweenColor.Begin(ace.target.gameObject, HalfDuration, ace.targetColor);
                }
                else
                {
                    tweenColor = TweenColor.Begin(ace.target.gameObject, HalfDuration, ace.targetColor);
                    tweenColor.eventReceiver = gameObject;
                    tweenColor.callWhenFinished = "OnColorInFinished";

                    first = true;
                }
            }

            // animationInProgress becomes true if at least one list had an active target; with
            // none, nothing runs and the started callback is not invoked.
            if (first == true)
            {
                animationInProgress = true;
            }

			//scale

			first = false;

            foreach (AnimationScaleElement ase in alternateScaleTargets)
            {
                if (ase.target.gameObject.activeInHierarchy == false)
                {
                }
                else if (first == true)
                {
                    TweenScale.Begin(ase.target.gameObject, HalfDuration, ase.TargetScaleVector);
                }
                else
                {
                    tweenScale = TweenScale.Begin(ase.target.gameObject, HalfDuration, ase.TargetScaleVector);
                    tweenScale.eventReceiver = gameObject;
                    tweenScale.callWhenFinished = "OnScaleInFinished";

                    first = true;
                }
            }

            if (first == true)
            {
                animationInProgress = true;
            }

			//labels

			first = false;

            foreach (AnimationLabelElement ale in labelTargets)
            {
                if (ale.target.gameObject.activeInHierarchy == false)
                {
                }
                else if (first == true)
                {
                    TweenLabelEffectColor.Begin(ale.target.gameObject, HalfDuration, ale.targetColor);
                }
                else
                {
                    tweenLabelColor = TweenLabelEffectColor.Begin(ale.target.gameObject, HalfDuration, ale.targetColor);
                    tweenLabelColor.eventReceiver = gameObject;
                    tweenLabelColor.callWhenFinished = "OnLabelColorInFinished";

                    first = true;
                }
            }
            if (first == true)
            {
                animationInProgress = true;
            }
		}

		// Fires only when this press started at least one tween, because an already running
		// animation returned earlier.
		if (animationInProgress && OnAnimationStarted != null)
		{
			OnAnimationStarted(gameObject);
		}
	}

	/// <summary>
	/// Runs when the color in-phase ends and tweens the same active targets back to StartColor,
	/// with the first one calling OnColorOutFinished.
	/// </summary>
	void OnColorInFinished()
	{
		bool first = false;

        foreach (AnimationColorElement ace in alternateColorTargets)
        {
            if (ace.target.gameObject.activeInHierarchy == false)
            {
            }
            else if (first == true)
            {
                TweenColor.Begin(ace.target.gameObject, HalfDuration, ace.StartColor);
            }
            else
            {
                tweenColor = TweenColor.Begin(ace.target.gameObject, HalfDuration, ace.StartColor);
                tweenColor.eventReceiver = gameObject;
                tweenColor.callWhenFinished = "OnColorOutFinished";

                first = true;
            }
        }

        // True only when at least one color target was active, which makes the color list the one
        // that reports the end.
        isColorOutAnimated = first;
	}

	void OnScaleInFinished()
	{
		bool first = false;

        foreach (AnimationScaleElement ase in alternateScaleTargets)
        {
            if (ase.target.gameObject.activeInHierarchy == false)
            {
            }
            else if (first == true)
            {
                TweenScale.Begin(ase.target.gameObject, HalfDuration, ase.StartScale);
            }
            else
            {
                tweenScale = TweenScale.Begin(ase.target.gameObject, HalfDuration, ase.StartScale);
                tweenScale.eventReceiver = gameObject;
                tweenScale.callWhenFinished = "OnScaleOutFinished";

                first = true;
            }
        }

        isScaleOutAnimated = first;
	}

	/// <summary>
	/// Reverses the label effect colors like the other in-phase handlers but records no flag; the
	/// label list has the lowest priority in reporting the end.
	/// </summary>
	void OnLabelColorInFinished()
	{
		bool first = false;

        foreach (AnimationLabelElement ale in labelTargets)
        {
            if (ale.target.gameObject.activeInHierarchy == false)
            {
            }
            else if (first == true)
            {
                TweenLabelEffectColor.Begin(ale.target.gameObject, HalfDuration, ale.StartColor);
            }
            else
            {
                tweenLabelColor = TweenLabelEffectColor.Begin(ale.target.gameObject, HalfDuration, ale.StartColor);
                tweenLabelColor.eventReceiver = gameObject;
                tweenLabelColor.callWhenFinished = "OnLabelColorOutFinished";

                first = true;
            }
        }
	}

	/// <summary>
	/// Color has priority: this handler always ends the animation, so the scale and label handlers
	/// act only when no color out-phase was started.
	/// </summary>
	void OnColorOutFinished()
	{
		gameObject.SendMessage("OnPressAnimated", SendMessageOptions.DontRequireReceiver);
		
		animationInProgress = false;
	}

	/// <summary>
	/// Ends the animation only when no color out-phase runs. For example, with color and scale
	/// targets both active, OnColorOutFinished reports the end and this does nothing.
	/// </summary>
	void OnScaleOutFinished()
	{
		if (isColorOutAnimated == false)
		{
			gameObject.SendMessage("OnPressAnimated", SendMessageOptions.DontRequireReceiver);
			
			animationInProgress = false;
		}
	}

	/// <summary>
	/// Ends the animation only when neither a color nor a scale out-phase runs, which is the case
	/// for a press that animates labels alone.
	/// </summary>
	void OnLabelColorOutFinished()
	{
		if (isColorOutAnimated == false && isScaleOutAnimated == false)
		{
			gameObject.SendMessage("OnPressAnimated", SendMessageOptions.DontRequireReceiver);
			
			animationInProgress = false;
		}
	}

	/// <summary>
	/// Sends OnPressHolding every frame while the press is held and no animation runs, so holding
	/// is reported only after the press animation has finished.
	/// </summary>
	void Update()
	{
		if (buttonCurrentlyPressing && !animationInProgress)
		{
			gameObject.SendMessage("OnPressHolding", SendMessageOptions.DontRequireReceiver);
		}
	}
}
