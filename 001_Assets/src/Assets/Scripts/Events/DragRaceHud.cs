/*
 * Drives a drag-race heads-up display built from animated 3D elements and NGUI labels. It reads
 * the player car's engine state, wheels and position every frame to move the tachometer needle,
 * digit textures and track-progress marks. It also reports button presses from keys or touch back
 * to the race logic. SetDistance must run before InitHud, which binds the cars, derives the
 * tachometer scale and starts the Show coroutine that reveals the HUD. ClearCars resets per-race
 * state so the same HUD can be reused. The race code pushes timer values, shift grades and failure
 * messages in through the public methods.
 */
using System.Collections;
using PelvaLix;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

//the scripts for handling the hud display
public class DragRaceHud : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// Full-scale speed for the speed_change animation: the normalized time is speedMPH / 200, so
	/// 100 mph puts it at 0.5.
	/// </summary>
	const float MaxSpeed = 200.0f; // for scaling the needle(not change)
	
	const float NativeScreenWidth = 800.0f;
	const float NativeScreenHeight = 480.0f;

	#endregion

	#region Fields

	[Inject]
	private GameEventManager gameEventManager;
	
	/// <summary>
	/// The race code sets this; the HUD itself only reads it, calling its SetLaunchMarkup in Show.
	/// </summary>
	[HideInInspector]
	public OptimalShiftScript optimalShiftMarkup;
	/// <summary>
	/// Last grade passed to UpdateGearIndicator; IsGearUpAllowed reads it.
	/// </summary>
	[HideInInspector]
	public Grade indicatorGrade;
	/// <summary>
	/// Holds the engine rev limiter only briefly: Show replaces it with the rounded tachometer full
	/// scale, and Update then divides the rpm by that scale to place the needle.
	/// </summary>
	[HideInInspector]
	public float revLimiter;
	
	public bool AllowGearUpOnlyOnPerfectGrade;
	
	[SerializeField]
	private HudElement3D _nitro;
	[SerializeField]
	private HudElement3D _menu;
	[SerializeField]
	private HudElement3D _accel;
	[SerializeField]
	private HudElement3D _gearUp;
	[SerializeField]
	private HudElement3D _tachometer;
	[SerializeField]
	private HudElement3D _playerMark;
	[SerializeField]
	private HudElement3D _opponentMark;
	[SerializeField]
	private HudElement3D _countdown;
	[SerializeField]
	private HudElement3D _win;
	[SerializeField]
	private HudElement3D _lose;
	[SerializeField]
	private HudElement3D _launch;
	[SerializeField]
	private HudElement3D _reaction;
	[SerializeField]
	private Animation nitroVignette;
	[SerializeField]
	private Animation hudMessage;
	/// <summary>
	/// Assigned in Start only for underground or reaction races; otherwise it stays null.
	/// </summary>
	private Animation semaphore;

	/// <summary>
	/// Indexed by digit value 0 to 9 in SelectTexture.
	/// </summary>
	[SerializeField]
	private Texture[] _digitTextures;
	
	[SerializeField]
	private MeshRenderer _tachoDigit0;
	[SerializeField]
	private MeshRenderer _tachoDigit1;
	[SerializeField]
	private MeshRenderer _tachoDigit2;
	[SerializeField]
	private MeshRenderer _tachoDigit3;

	[SerializeField]
	private MeshRenderer _speedDigit0;
	[SerializeField]
	private MeshRenderer _speedDigit1;
	[SerializeField]
	private MeshRenderer _speedDigit2;
	
	[SerializeField]
	private MeshRenderer _trcIndicator;
	[SerializeField]
	private MeshRenderer _gearIndicator;

	[SerializeField]
	private MeshRenderer _markup;
	
	[SerializeField]
	private UILabel distance;
	[SerializeField]
	private UILabel speedLabel;
	[SerializeField]
	private UILabel timeLabel;
	[SerializeField]
	private UILabel _reactionTimeLabel;

	[SerializeField]
	private UILabel _reactionTimeNameLabel; 
	
	[SerializeField]
	private MeshRenderer[] _gearSmall;
	
	[SerializeField]
	private MeshRenderer[] _gearBig;
	
	public UISprite dim;

	public InputWrapper TouchInput { get; private set; }
	
	/// <summary>
	/// Set in InitHud; the traction-control indicator in Update only runs once both are non-null.
	/// </summary>
	PelvaLix.IWheel _wheel1 = null;
	PelvaLix.IWheel _wheel2 = null;
	CarDragRace _playerCar = null;
	CarDragRace _opponentCar = null;
	/// <summary>
	/// Optional component on the player car; when present its TahometerRPM is used instead of the
	/// raw engine rpm.
	/// </summary>
	CarRpmInterpolator _carRpm = null;
	
	bool _accelPressed = false;
	bool _playerFinish = false;
	bool _isReactionRace = false;
	bool _isUndergroundRace = false;
	float _rpm = 0.0f;
	float _startX = 0.0f;
	float _finishX = 0.0f;
	float undergroundLightRnd = 0.0f;
	
	/// <summary>
	/// Digit currently shown on each tachometer and speed renderer, so ShowRPM and ShowSpeed only
	/// swap textures on a change.
	/// </summary>
	int _tachoIndex0 = 0;
	int _tachoIndex1 = 0;
	int _tachoIndex2 = 0;
	int _tachoIndex3 = 0;
	int _speedIndex0 = 0;
	int _speedIndex1 = 0;
	int _speedIndex2 = 0;
	/// <summary>
	/// Race time in milliseconds from UpdateRaceTimer; it drives the traction-control flicker.
	/// </summary>
	int _flickerTime = 0;

	Distance? distanceId;

	#endregion

	#region Properties

	public float OptimalLaunchRpm { get; set; }

	UIPanel uiPanel
	{
		// Found lazily on the parent transform and cached on first use.
		get { return _uiPanel ?? (_uiPanel = transform.parent.GetComponent<UIPanel>()); }
	}
	UIPanel _uiPanel;
	
	#endregion

	/// <summary>
	/// Returns the HUD to its pre-race state for reuse. Every cached digit index is set to 0 and
	/// every digit renderer is given texture 0, so the caches match what is on screen.
	/// </summary>
	public void ClearCars()
	{
		_carRpm = null;
		_wheel1 = null;
		_wheel2 = null;
		_playerCar = null;
		_opponentCar = null;     
		_accelPressed = false;     
		_playerFinish = false;     
		_rpm = 0.0f;        
		_startX = 0.0f;
		_finishX = 0.0f;
		undergroundLightRnd = 0.0f;	
		_tachoIndex0 = 0; 
		_tachoIndex1 = 0;
		_tachoIndex2 = 0; 
		_tachoIndex3 = 0;  
		_speedIndex0 = 0; 
		_speedIndex1 = 0; 
		_speedIndex2 = 0;  
		_flickerTime = 0;		
		
		timeLabel.text = "00.00";
		_reactionTimeLabel.text = "-.---";

		_nitro.SetAnimationTime(0.01f);
		_nitro.animationElement.Play("action");
		_gearUp.SetAnimationTime(0.01f);
		_gearUp.animationElement.Play("action");
		SelectTexture(_tachoDigit0, 0);
		SelectTexture(_tachoDigit1, 0);
		SelectTexture(_tachoDigit2, 0);
		SelectTexture(_tachoDigit3, 0); 
		SelectTexture(_speedDigit0, 0);
		SelectTexture(_speedDigit1, 0);
		SelectTexture(_speedDigit2, 0);	
		InitTachoAnimations();
		hudMessage.gameObject.SetActive(false);
		
		// The underground semaphore waits with a countdown speed of 0 until StartCountdown sets it
		// running.
		if (_isUndergroundRace)
		{
			semaphore["countdown"].speed = 0;
		}
	}
	
    // Use this for initialization
    void Start()
    {
		// Injection must come first, because gameEventManager is read a few lines below.
		DependencyInjector.Inject(this);

		Hide();
		
		TouchInput = new InputWrapper(new Rect(0, 0, Screen.width, Screen.height), true);
		
		InitTachoAnimations();
		// Both flags are false when there is no current event.
		_isReactionRace = (gameEventManager.CurrentEvent != null  && gameEventManager.CurrentEvent.IsReactionEnabled);
		_isUndergroundRace = (gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.IsUnderground);
		if (_isUndergroundRace)
		{
			semaphore = gameObject.GetFirstChildByName("SemaphoreUnderground").animation;
			semaphore["countdown"].speed = 0;
		}
		else if (_isReactionRace)
		{
			semaphore = gameObject.GetFirstChildByName("Semaphore").animation;
			semaphore.Stop();
		}
		
		// On the shared Animation, states on a higher layer take priority. Engine and
		// disqualification messages therefore override shift messages. Good_launch and
		// Perfect_launch get no layer here and keep the default one.
		hudMessage["Good_shift"].layer = 1;
		hudMessage["Perfect_shift"].layer = 2;
		hudMessage["Over_rev"].layer = 3;
		hudMessage["Disqualified"].layer = 4;
		hudMessage["EngineStalled"].layer = 5;
		hudMessage["EngineBlown"].layer = 6;
		// Each message plays once and then stops, instead of looping.
		foreach (AnimationState state in hudMessage)
		{
			state.wrapMode = WrapMode.Once;
		}
		
		// The label waits until prefabs are loaded, then picks the metric or imperial localization
		// key.
		Initializer.RunOnPrefabsLoaded(() => speedLabel.text = Localization.instance.Get("speed" + (Options.IsMetric ? "-metric" : string.Empty)));
	}

	/// <summary>
	/// ClampForever keeps each state at its last frame. The arrow's speed is set to 0 so the needle
	/// only moves when Update writes normalizedTime. gear_shift and speed_change sit on layers 1
	/// and 2 above the arrow.
	/// </summary>
	void InitTachoAnimations()
	{
		_tachometer.animationElement.wrapMode = WrapMode.ClampForever;
		
		// reset arrow
		_tachometer.animationElement.CrossFade("tacho_arrow_anim");

		// reset layers
		_tachometer.animationElement["gear_shift"].layer = 1;
		_tachometer.animationElement["speed_change"].layer = 2;

		_tachometer.animationElement.CrossFade("gear_shift");
		_tachometer.animationElement.CrossFade("speed_change");

		// stop animations
		_tachometer.animationElement["tacho_arrow_anim"].speed = 0;
		
		// set up hud elements
		_gearUp.SetAnimationTime(1);		
		
		nitroVignette.Stop();
		hudMessage.Stop();
	}

	/// <summary>
	/// Must be called before InitHud, which reads distanceId.Value and would throw if it is still
	/// null.
	/// </summary>
	public void SetDistance(Distance distanceId)
	{
		this.distanceId = distanceId;
		distance.text = GameEvent.ToString(distanceId);
	}

    void Update()
    {
		TouchInput.Update();

		if (_playerCar != null)
		{
			_playerCar.setNitroAnimationRelativeTime(_nitro.GetAnimationRelativeTime());
		}
		
		// Rev meter update
        if (!_playerFinish && _playerCar != null)
        {
			// The rpm reads 0 whenever the engine is not working, so the needle and digits drop to
			// zero.
			_rpm = _playerCar.pelvaLix.isEngineWorks ? (_carRpm != null ? _carRpm.TahometerRPM : _playerCar.pelvaLix.rpm) : 0;
			ShowRPM((int)_rpm);	
			
			// Example: 4500 rpm against a 9000 tachometer scale gives 0.5. Values over the scale
			// are clamped to 1.
			_tachometer.animationElement["tacho_arrow_anim"].normalizedTime = Mathf.Clamp((_rpm / revLimiter) * 1.0f,0,1);		

			// This is the fraction of the track covered. With a start of 0 and a finish of 400, a
			// front point at 100 gives 0.25.
			_playerMark.animationElement["action"].normalizedTime = (_playerCar.frontPoint.position.x - _startX) / (_finishX - _startX);
        }
		
		if (_wheel1 != null && _wheel2 != null)
		{
			// The indicator lights orange during the first 75 of every 150 ms of race time, only
			// while traction control is in use and no shift is in progress. Otherwise it is black.
			if (!_playerCar.pelvaLix.isShifting && _playerCar._isUsingTC && _flickerTime % 150 < 75)
			{
				_trcIndicator.renderer.material.color = new Color(1.0f, (111.0f / 255.0f), 0.0f);
			}
			else
			{
				_trcIndicator.renderer.material.color = Color.black;
			} 
		}
		
		if (_opponentCar != null)
		{
			_opponentMark.animationElement["action"].normalizedTime = (_opponentCar.frontPoint.position.x - _startX) / (_finishX - _startX);
		}
    }
	
	/// <summary>
	/// Runs after Update each frame. It handles speed display and gear-scale animation while the
	/// player has not finished.
	/// </summary>
	void LateUpdate()
	{
		if (!_playerFinish && _playerCar != null)
		{
			// speed update
			if (!_countdown.animationElement.isPlaying && _countdown.isVisible)
			{
				_countdown.hide();
			}

			// The needle always scales by mph, even when the digits below show km/h.
			_tachometer.animationElement["speed_change"].normalizedTime = _playerCar.pelvaLix.speedMPH / MaxSpeed;
			
			float speed = Options.IsMetric ? _playerCar.pelvaLix.speedKMH : _playerCar.pelvaLix.speedMPH;
			ShowSpeed((int)speed);			
			
			if (!_playerCar.CarStarted())
			{
				_tachometer.animationElement["gear_shift"].time = 0;
				_tachometer.animationElement["gear_shift"].speed = 0;					
			}
			else
			{
				// Each gear has a 0.25 s slot in gear_shift. In gear 3 the target is 0.5 s: the
				// animation plays forward at speed 1 until it gets there, then it is pinned at 0.5
				// with speed 0.
				if (_tachometer.animationElement["gear_shift"].time < (_playerCar.pelvaLix.gear - 1) * 0.25f)
				{
					_tachometer.animationElement["gear_shift"].speed = 1;					
				}
				else
				{
					_tachometer.animationElement["gear_shift"].time = (_playerCar.pelvaLix.gear - 1) * 0.25f;
					_tachometer.animationElement["gear_shift"].speed = 0;	//stop
				}		
			}
		}
	}

	
	/// <summary>
	/// Plays the accelerator button through its press, pressed, release and idle animations. A
	/// release is tested first, so a frame that both releases and presses counts as a release. The
	/// looping pressed and idle clips are restarted only when nothing is playing.
	/// </summary>
	public void HandleAccel()
	{
		if (AccelButtonUp() || (_accelPressed && !AccelButton())) // accel relesased
		{
			_accel.animationElement.animation.Play("release");
			_accelPressed = false;
		}
		else if (AccelButtonDown())
		{			
			_accel.animationElement.animation.Play("press");
			_accelPressed = true;			
		}
		else if (_accelPressed)
		{
			if (!_accel.animationElement.animation.isPlaying)
			{
				_accel.animationElement.animation.Play("pressed");
			}
		}
		else
		{
			if (!_accel.animationElement.isPlaying)
			{
				_accel.animationElement.animation.Play("idle");
			}
		}
    }
	
	public void ShowOpponent()
	{
		if (!_opponentMark.animationElement.IsPlaying("action"))
		_opponentMark.animationElement.CrossFade("action");
	}

	/// <summary>
	/// For reaction races, time is the reaction time; a negative value gets a leading minus sign.
	/// Example: -0.123 gives delta 0.123, seconds 0 and fraction 123, so the label reads "-0.123"
	/// in red. Minutes are computed but not shown.
	/// </summary>
	public void StartRace(float time)
	{
		hudMessage.gameObject.SetActive(true);
		
		_accel.hide();
		_gearUp.animationElement["action"].speed = 1;	
		
		if (_isReactionRace)
		{
			float delta = Mathf.Abs(time);
			int minutes = Mathf.FloorToInt(delta / 60.0f);
			int seconds = Mathf.FloorToInt(delta - minutes * 60);
			int fraction = Mathf.RoundToInt((delta % 1) * 1000.0f);
			
			_reactionTimeLabel.text = ((time < 0.0) ? "-" : string.Empty) + seconds.ToString("0") + "." + fraction.ToString("000");
		
			if (time < 0.0)
			{
				_reactionTimeLabel.color = new Color(210.0f, 0.0f, 0.0f);
				_reactionTimeNameLabel.color = new Color(210.0f, 0.0f, 0.0f);
			}
			else
			{
				_reactionTimeLabel.color = Color.white;
				_reactionTimeNameLabel.color = Color.white;
			}
			
			_launch.hide();
			AnimationSoundEvent soundEvent = _launch.gameObject.GetComponentInChildren<AnimationSoundEvent>();
			if (soundEvent)
			{
				soundEvent.PlayRandom();
			}
			
			// The semaphore stays visible when the gear-up button is blocked, for example after
			// Disqualify.
			if (!_gearUp.Blocked)
			{
				semaphore.gameObject.SetActive(false);
			}
		}		
		else
		{
			_reactionTimeLabel.text = "-.---";
		}		
		
	}
	
	public void BlinkAccel()
	{
		_accel.animationElement.animation.Stop();
		_accel.animationElement.animation.CrossFade("push_me");
	}

	/// <summary>
	/// Binds the cars and derives the track span from the distance set earlier. It then starts
	/// Show. The synchronous part of Show runs at once, before StartCoroutine returns, so
	/// revLimiter is already the tachometer scale when InitHud finishes.
	/// </summary>
	public void InitHud(CarDragRace playerCar, CarDragRace opponentCar, float rndLightTime)
	{
		undergroundLightRnd = rndLightTime;
		
		_playerCar = playerCar;
		_opponentCar = opponentCar;
		
		if (opponentCar == null)
		{
			_opponentMark.gameObject.SetActive(false);
		}
		
		// The front-left and rear-left wheels are only checked for non-null in Update.
		_carRpm = _playerCar.GetComponent<CarRpmInterpolator>();
		_startX = _playerCar.frontPoint.position.x;
		_finishX = _startX + DistanceUtils.ToValue(distanceId.Value);
		_wheel1 = _playerCar.pelvaLix.GetWheel( WheelIndex.FrontLeft);
		_wheel2 = _playerCar.pelvaLix.GetWheel( WheelIndex.RearLeft );
		
		_tachometer.animationElement.CrossFade("tacho_arrow_anim");
		_playerMark.animationElement.CrossFade("action");

		ShowOpponent();

		float nitroTime = _playerCar.GetNitroTime();
		if (nitroTime > 0.0f)
		{
			_nitro.SetAnimationTime(nitroTime);
			// The vignette's speed is stretched to last the whole nitro duration: a 2 s clip with
			// 4 s of nitro plays at 0.5.
			nitroVignette["Nitro_vignette"].speed = nitroVignette["Nitro_vignette"].length / nitroTime;
		}
		else
		{
			_nitro.hide();
		}

		StartCoroutine(Show());
		
		_countdown.hide();
	}
	
	public void ShowCrashEffect()
	{
		nitroVignette.CrossFade("Crash_vignette");
	}

	/// <summary>
	/// Disqualify, EngineBlown and EngineStalled each block the gear-up and nitro buttons after
	/// showing their message.
	/// </summary>
	public void Disqualify()
	{
		semaphore.CrossFade("disqualified");
		hudMessage.CrossFade("Disqualified");
		_gearUp.Blocked = true;
		_nitro.Blocked = true;
	}

	public void EngineBlown()
	{
		hudMessage.CrossFade("EngineBlown");
		_gearUp.Blocked = true;
		_nitro.Blocked = true;
	}
	
	public void EngineStalled()
	{
		hudMessage.CrossFade("EngineStalled");
		_gearUp.Blocked = true;
		_nitro.Blocked = true;
	}
	
	public bool IsPlayingDisqualified()
	{
		return hudMessage.IsPlaying("Disqualified");
	}
	
	public bool IsPlayingEngineBlown()
	{
		return hudMessage.IsPlaying("EngineBlown");
	}

	/// <summary>
	/// In reaction races the semaphore is used. The underground one was loaded frozen at speed 0
	/// and is only released here, while the normal one is started at double speed. Other races show
	/// the generic countdown element.
	/// </summary>
	public void StartCountdown()
	{
		if (_isReactionRace)
		{
			if (_isUndergroundRace)
			{
				semaphore["countdown"].speed = 1;
			}
			else
			{
				semaphore["countdown"].speed = 2;
				semaphore.CrossFade("countdown");
			}
		}
		else
		{
			_countdown.show();
			_countdown.animationElement.CrossFade("action");
		}
	}

	/// <summary>
	/// Overrides the underground countdown speed, so a 0.5 s random light time plays it at speed 2.
	/// A value at or below float.Epsilon leaves the speed unchanged, which avoids dividing by zero.
	/// </summary>
	public void RandomizeCountdownSpeed()
	{
		if (undergroundLightRnd > float.Epsilon)
		{
			semaphore["countdown"].speed = 1 / undergroundLightRnd;
		}
	}

	IEnumerator Show()
	{
		int numGears = _playerCar.pelvaLix.numGears;
		
		revLimiter = _playerCar.pelvaLix.engineRevLimiter;
		
		EVTELIX.Debug.Assert(revLimiter > 0);
		
		// Builds a tachometer scale with headroom. 7600 becomes floor(8.0) = 8, then (8 + 1) *
		// 1000 = 9000. 7500 becomes floor(7.9) = 7, then 8000. A thousands fraction of 0.6 or more
		// rounds up before the extra 1000 is added.
		float revLimiterTacho = Mathf.Floor((revLimiter / 1000.0f) + 0.4f);
		revLimiterTacho = (revLimiterTacho + 1) * 1000.0f;
		float tachoRisc = SelectTachoDigits(revLimiterTacho);
		// Each texture row is 0.125 tall. Scale 9000 selects row 3, giving an offset of 1 - 0.375
		// = 0.625.
		_markup.material.mainTextureOffset = new Vector2(0.0f, 1.0f - 0.125f*tachoRisc);
		// Shifts the markup mask by the limiter's position on the scale. For 7600 on 9000 this is
		// 0.5 - 7500 / 9000, about -0.333.
		float _offset = 0.5f - (revLimiter - 100f) / (revLimiterTacho);
		_markup.renderer.material.SetVector("_MaskTexScaleOfs", new Vector4(1.0f, _offset, 0.0f, 0.0f));
		optimalShiftMarkup.SetLaunchMarkup(OptimalLaunchRpm, revLimiterTacho);
		revLimiter = revLimiterTacho;
		
		GameObject.Find("HudCamera").SetActive(true);
		
		HudElement3D[] hudElements3D = gameObject.GetComponentsInChildren<HudElement3D>();
		
		foreach (HudElement3D element in hudElements3D)
		{
			element.show();
		}

		if (_playerCar.GetNitroTime() < float.Epsilon)
		{
			_nitro.hide();
		}
		
		if (!_isReactionRace)
		{
			_launch.hide();
		}
		
		transform.parent.animation["HUD_appear_Animation"].speed = 1.5f;
		transform.parent.animation.Play();
		
		TweenAlpha.Begin(uiPanel.gameObject, 1f, 1.0f);
		
		// The wait uses the clip's full length even though it plays at 1.5x, so it runs past the
		// end of the animation.
		yield return new WaitForSeconds(transform.parent.animation["HUD_appear_Animation"].length);
		//hide gear indicators
		for (int i = numGears; i < 7; ++i)
		{
			_gearBig[i].renderer.enabled = false;
			_gearSmall[i].renderer.enabled = false;
		}

		_accel.animationElement.CrossFade("idle");
		_gearUp.animationElement.CrossFade("idle");
		if (_playerCar.GetNitroTime() > 0.0f)
		{
			_nitro.animationElement.CrossFade("idle");
		}
		
		if (_isReactionRace)
		{
			_launch.gameObject.SetActive(true);
			semaphore.gameObject.SetActive(true);
			_reaction.gameObject.SetActive(true);
			_launch.animationElement.CrossFade("idle");
		}
	}

	/// <summary>
	/// Turns on the digit set that matches the tachometer scale and returns its row index: 12000
	/// and up gives 0, down to 6000–7000 giving 5. Below 6000 it only logs a message and returns 0.
	/// </summary>
	private float SelectTachoDigits(float revLimiterTacho)
    {
		float revlimiterkof = 0;
		
        GameObject gmGlow = _tachometer.transform.FindChild("Tacho_digits").gameObject;        
		
		if (revLimiterTacho > 11000)
		{
			gmGlow.GetFirstChildByName("Digits12").SetActive(true);
			revlimiterkof = 0;
		}
		else if (revLimiterTacho > 10000)
		{
			gmGlow.GetFirstChildByName("Digits11").SetActive(true);
			revlimiterkof = 1;			
		}
		else if (revLimiterTacho > 9000)
		{
            gmGlow.GetFirstChildByName("Digits10").SetActive(true);
			revlimiterkof = 2;
		}
		else if (revLimiterTacho > 8000)
		{          
            gmGlow.GetFirstChildByName("Digits9").SetActive(true);
			revlimiterkof = 3;
		}
		else if (revLimiterTacho > 7000)
		{			
			gmGlow.GetFirstChildByName("Digits8").SetActive(true);
			revlimiterkof = 4;
		}
		else if (revLimiterTacho >= 6000)
		{          
            gmGlow.GetFirstChildByName("Digits7").SetActive(true);
			revlimiterkof = 5; 
		}
		else
		{
			UnityEngine.Debug.Log("In tachometer something wrong");
		}
		return revlimiterkof;
	}

	public void Hide()
	{
		HudElement3D[] hudElements3D = gameObject.GetComponentsInChildren<HudElement3D>();
		
		foreach (HudElement3D element in hudElements3D)
		{
			element.hide();
		}
		
		// NGUI panel alpha 0 hides the labels until Show fades them back to 1 over one second.
		uiPanel.alpha = 0;
	}
	
	/// <summary>
	/// Freezes the rev, speed and gear updates in Update and LateUpdate, and hides the messages.
	/// </summary>
	public void PlayerFinish()
	{
		_playerFinish = true;
		hudMessage.gameObject.SetActive(false);
	}
	
	public void UpdateRaceTimer(float time)
	{
		// The time is stored in milliseconds before the NaN check, for the traction-control
		// flicker.
		_flickerTime = (int)(time * 1000.0f);
		
		if (float.IsNaN(time))
		{
			time = 0.0f;
		}
		
		int minutes = Mathf.FloorToInt(time / 60.0f);
		int seconds = Mathf.FloorToInt(time - minutes * 60);
		// Shows seconds within the current minute plus hundredths. 12.34 becomes "12.34"; minutes
		// are not shown.
		int fraction = Mathf.RoundToInt((time % 1) * 100.0f);
		
		timeLabel.text = seconds.ToString("00") + "." + fraction.ToString("00");
	}

	public bool MenuButtonDown()
	{
		bool result = _menu.IsTouching(TouchInput);

		if (result)
		{
			_menu.animationElement.CrossFade("action");
		}
		
		return result;
	}

	/// <summary>
	/// A press counts only when the grade rule allows a shift and the current gear is below
	/// numGears. When the press counts, the action animation restarts from the beginning.
	/// </summary>
	public bool GearUpButtonDown()
	{	
		bool result = Input.GetKeyDown(KeyCode.UpArrow) || _gearUp.IsTouchDown(TouchInput);
		result &= IsGearUpAllowed();
		result &= IsMaxGear();
		 
		if (result)
		{
			_gearUp.animationElement.Stop();
			_gearUp.animationElement.CrossFade("action");
		}

		return result;
	}
	
	private bool IsGearUpAllowed()
	{
		// When the rule is on, both PERFECT and BAD grades allow the shift; GOOD and the default
		// grade block it.
		return !AllowGearUpOnlyOnPerfectGrade || indicatorGrade == Grade.PERFECT || indicatorGrade == Grade.BAD;
	}
	
	private bool IsMaxGear()
	{
		return _playerCar.pelvaLix.numGears > _playerCar.pelvaLix.gear;
	}

	/// <summary>
	/// In the top gear, "gears_ends" is queued after whatever the gear-up element is already
	/// playing.
	/// </summary>
	public void CheckLastGear()
	{
		if (_playerCar.pelvaLix.gear == _playerCar.pelvaLix.numGears)
		{
			_gearUp.animationElement.PlayQueued("gears_ends");
		}
	}

	public bool NitroButtonDown()
	{
		bool result = Input.GetKeyDown(KeyCode.LeftArrow) || _nitro.IsTouchDown(TouchInput);

		if (result)
		{
			_nitro.animationElement.CrossFade("action");
			nitroVignette.CrossFade("Nitro_vignette");
		}
		
		return result;
	}

	public bool AccelButtonDown()
	{ 
		return Input.GetKeyDown(KeyCode.RightArrow) || _accel.IsTouchDown(TouchInput);
	}

	public bool AccelButtonUp()
	{
		return Input.GetKeyUp(KeyCode.RightArrow) || _accel.IsTouchUp(TouchInput);
	}

	public bool AccelButton()
	{
		return Input.GetKey(KeyCode.RightArrow) || _accel.IsTouching(TouchInput);
	}

	public bool WinButton()
	{
		return Input.GetKeyUp(KeyCode.W) || _win.IsTouchUp(TouchInput);
	}
	
	public bool LoseButton()
	{
		return Input.GetKeyUp(KeyCode.L) || _lose.IsTouchUp(TouchInput);
	}

	public bool StartButton()
	{
		return Input.GetKeyDown(KeyCode.S) || _launch.IsTouchDown(TouchInput);
	}
	
	/// <summary>
	/// Four digits from least to most significant. 7345 puts 5, 4, 3 and 7 on digits 0 to 3.
	/// </summary>
	void ShowRPM(int rpm)
	{
		// limit to 9999 engaged with UI
		if (rpm > 9999)
			rpm = 9999;
		
		int digit = rpm % 10;
		if (digit != _tachoIndex0)
		{
			SelectTexture(_tachoDigit0, digit);
			_tachoIndex0 = digit;
		}
		
		rpm /= 10;		
		digit = rpm % 10;
		if (digit != _tachoIndex1)
		{
			SelectTexture(_tachoDigit1, digit);
			_tachoIndex1 = digit;
		}		
		
		rpm /= 10;
		digit = rpm % 10;
		if (digit != _tachoIndex2)
		{
			SelectTexture(_tachoDigit2, digit);
			_tachoIndex2 = rpm % 10;
		}		
		rpm /= 10;
		
		digit = rpm % 10;
		if (digit != _tachoIndex3)
		{
			SelectTexture(_tachoDigit3, digit);
			_tachoIndex3 = digit;
		}
	}

	/// <summary>
	/// Only the lowest three digits are shown, so 1234 displays as 234.
	/// </summary>
	void ShowSpeed(int speed)
	{
		int digit = speed % 10;
		if (digit != _speedIndex0)
		{
			SelectTexture(_speedDigit0, digit);
			_speedIndex0 = digit;
		}
			
		speed /= 10;
		digit = speed % 10;
		if (speed % 10 != _speedIndex1)
		{
			SelectTexture(_speedDigit1, digit);
			_speedIndex1 = digit;
		}		
		
		speed /= 10;
		digit = speed % 10;
		if (digit != _speedIndex2)
		{
			SelectTexture(_speedDigit2, digit);
			_speedIndex2 = digit;
		}
	}
	
	/// <summary>
	/// Sets the digit texture on every material of the renderer, not just the first one.
	/// </summary>
	void SelectTexture(MeshRenderer render, int index)
	{
        foreach (var mtl in render.materials)
            mtl.SetTexture("_MainTex", _digitTextures[index]);
	}

	/// <summary>
	/// Grades not listed in the switch play no message.
	/// </summary>
	public void LaunchMessage(Grade grade)
	{
		switch (grade)
		{
		case Grade.BAD:
			hudMessage.Play("Over_rev");
			break;
		case Grade.GOOD:
			hudMessage.Play("Good_launch");
			break;
		case Grade.PERFECT:
			hudMessage.Play("Perfect_launch");
			break;
		}
	}
	
	public void ShiftMessage(Grade grade)
	{
		switch (grade)
		{
		case Grade.BAD:
			hudMessage.Play("Over_rev");
			break;
		case Grade.GOOD:
			hudMessage.Play("Good_shift");
			break;
		case Grade.PERFECT:
			hudMessage.Play("Perfect_shift");
			break;
		}
	}
	
	/// <summary>
	/// The indicator's scale is a sawtooth that restarts every 0.5 s. At Time.time 3.27, 327 % 50 =
	/// 27, so the scale is 0.54. PERFECT overrides the scale to 1.
	/// </summary>
	public void UpdateGearIndicator(Grade grade)
	{
		indicatorGrade = grade;
		int count = 50;
		
		float param = (int)(Time.time * 100) % count;
		param /= count;
		_gearIndicator.transform.localScale = new Vector3(param, param, param);

		if(_playerCar.CarStarted())
		{
			// After the car has started, any grade other than the enum default makes the gear-up
			// button play push_me, and the default grade returns it to idle. Neither is started
			// over the action animation.
			if (grade != default(Grade))
			{
				if (!_gearUp.animationElement.animation.IsPlaying("push_me") && !_gearUp.animationElement.animation.IsPlaying("action"))
				{
					_gearUp.animationElement.animation.CrossFade("push_me");
				}
			}
			else
			{
				if (!_gearUp.animationElement.animation.IsPlaying("idle") && !_gearUp.animationElement.animation.IsPlaying("action"))
				{
					_gearUp.animationElement.animation.CrossFade("idle");
				}
			}
		}

		switch (grade)
		{
		case Grade.PERFECT:
			_gearIndicator.renderer.material.color = Color.green;
			_gearIndicator.transform.localScale = Vector3.one;
			break;
		case Grade.BAD:
			_gearIndicator.renderer.material.color = Color.red;
			break;
		case Grade.GOOD:
			_gearIndicator.renderer.material.color = Color.yellow;
			break;
		// Any other grade makes the indicator fully transparent.
		default:
			_gearIndicator.renderer.material.color = new Color(0, 0, 0, 0);
			break;
		}
	}
}
