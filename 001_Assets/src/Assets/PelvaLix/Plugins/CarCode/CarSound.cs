/*
 * Drives a car's engine, starter, gear, turbo, nitro and tyre audio from the car's state through
 * child AudioSources created in Init and stored by name in _sources. Init must run before LateTick
 * does any work; it fetches the car components and builds one source per sound role plus one
 * looping source per RPM range. Each LateTick first resets every source's pitch for the time
 * scale, then lets each Update method set volume and pitch from engine RPM, load, skid, turbo and
 * nitro values. Master volume scales the sources, and opponent cars are quieter than the player's
 * car.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EVTELIX.Util;

public class CarSound : MonoBehaviour
{
	/// <summary>
	/// One point on an RPM curve; consecutive points are expected in ascending Rpm order for the
	/// lookups in RangeRPM.
	/// </summary>
	[Serializable]
	private class CurveValue
	{
		public float				Rpm;
		public float				Pitch;
		public float				Volume;
		public float				LoadMult;
		public bool					UseLoadOnPitch;
	}

	[Serializable]
	private class RangeRPM
	{
		public List<CurveValue>		CurvePoints;
		public AudioClip			SoundClip;

		[NonSerialized]
		public AudioSource			SoundSource;

		/// <summary>
		/// Returns i when rpm lies in [CurvePoints[i].Rpm, CurvePoints[i+1].Rpm). Returns -1 below
		/// the first point, at or above the last point, or with fewer than two points.
		/// </summary>
		public int GetPointByRpm(float rpm)
		{
			for (int i = 0; i < CurvePoints.Count - 1; i++)
			{
				if (rpm >= CurvePoints[i].Rpm && rpm < CurvePoints[i + 1].Rpm)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Linear interpolation between two points: with (1000 rpm, 0.2) and (3000 rpm, 1.0), rpm
		/// 2000 gives 0.2 + 0.8*(1000/2000) = 0.6.
		/// </summary>
		public float GetVolumeByRpm(float rpm, int point = -1)
		{
			point = point < 0 ? GetPointByRpm(rpm) : point;

			rpm -= CurvePoints[point].Rpm;
			float rpmDiff = CurvePoints[point+1].Rpm - CurvePoints[point].Rpm;
			float volDiff = CurvePoints[point+1].Volume - CurvePoints[point].Volume;

			float volKoef = rpm/rpmDiff;

			return CurvePoints[point].Volume + volDiff*volKoef;
		}

		public float GetPitchByRpm(float rpm, int point = -1)
		{
			point = point < 0 ? GetPointByRpm(rpm) : point;

			rpm -= CurvePoints[point].Rpm;
			float rpmDiff = CurvePoints[point + 1].Rpm - CurvePoints[point].Rpm;
			float pitchDiff = CurvePoints[point + 1].Pitch - CurvePoints[point].Pitch;

			float pitchKoef = rpm/rpmDiff;

			return CurvePoints[point].Pitch + pitchDiff*pitchKoef;
		}
	}

	/// <summary>
	/// Wraps an AudioSource with a pool of clips, plus the volume and pitch it had when wrapped,
	/// which later scaling starts from.
	/// </summary>
	private class AudioSourceExt 
	{
		public AudioSource			source;
		public List<AudioClip>		clips;
		public float				baseVolume = 1f;
		public float				basePitch  = 1f;

		public bool isPlaying
		{
			get { return source.isPlaying; }
		}

		public AudioSourceExt (AudioSource src, List<AudioClip> lst)
		{
			source = src;
			clips = lst;
			// CreateSound builds this wrapper after the settings template is copied, so these base
			// values are the source's values after that copy.
			baseVolume = src.volume;
			basePitch  = src.pitch;
		}

		public float pitch
		{
			get { return source.pitch; }
			set { source.pitch = value; }
		}

		/// <summary>
		/// Each call picks a clip index from AudioTools.randomer; a delay above float.Epsilon
		/// schedules playback instead of starting it now.
		/// </summary>
		public void PlayRandom(float delay = 0)
		{
			if (clips == null || clips.Count == 0)
			{
				return;
			}
			int idxRandom = AudioTools.randomer.GetNextIdx(clips);
			source.clip = clips[idxRandom];

			if (delay > float.Epsilon)
			{
				source.PlayDelayed(delay);
			} else
			{
				source.Play();
			}
		}

		public void Stop()
		{
			source.Stop();
		}
	}

	#region Fields

	[SerializeField]
	private AudioClip			_starterSound;

	[SerializeField]
	private AudioClip			_tyreSound;

	[SerializeField]
	private List<AudioClip>		_gearSounds;

	[SerializeField]
	private List<AudioClip>		_gearFxSounds;

	[SerializeField]
	private AudioClip			_turboSound;

	[SerializeField]
	private List<AudioClip>		_turboBlowSounds;

	[SerializeField]
	private List<AudioClip>		_nitroSounds;

	[SerializeField]
	private List<AudioClip>		_nitroStartSounds;

	[SerializeField]
	private List<AudioClip>		_nitroStopSounds;

	[SerializeField]
	private List<RangeRPM>		_ranges;

	/// <summary>
	/// When true, LateTick lowers masterVolume by fadeStep per second down to 0, so with fadeStep
	/// 0.5 full volume fades out in 2 seconds.
	/// </summary>
	public bool					fadeIn;

	public float				fadeStep = 0.5f;

	public Transform			starterSettings;
	public Transform			engineSettings;
	public Transform			gearSettings;
	public Transform			gearFxSettings;
	public Transform			turboSettings;
	public Transform			turboBlowSettings;
	public Transform			nitroSettings;
	public Transform			tyreSettings;

	[SerializeField]
	private float				_opponentVolumeKoef = 0.45f;

	[SerializeField]
	private float				_fadeVolumeDelay = 0.5f;

	private bool				_init;
	private float				_rpm;

	/// <summary>
	/// Keyed by the names passed to CreateSound in Init. The Update methods index it directly, and
	/// the Dictionary indexer throws for a missing key. StarterSound is removed once it stops, so
	/// it is checked with ContainsKey first.
	/// </summary>
	private Dictionary<string, AudioSourceExt> _sources = new Dictionary<string, AudioSourceExt>();

	private float				_blowOffPrev;
	private float				_masterVolume = 1;
	/// <summary>
	/// Engine fade factor; it rises by deltaTime per second and is clamped to 0..1 in
	/// UpdateEngineSound.
	/// </summary>
	private float				_fadeVolume;
	private float				_nitroElapsed;
	private AnimationCurve		_nitroPitchCurve;

	/** Reference to car */
	private PelvaLix.Car			_car;
	private CarDragRace			_carDR;
	private CarRpmInterpolator	_carRpm;
	private PelvaLix.IWheel			_wheel1, _wheel2;

	#endregion

	#region Properties

	public AudioClip starterSound
	{
		get { return _starterSound; }
	}

	public float masterVolume { 
		get
		{
			return _masterVolume;
		}
		// The new value is pushed to the existing sources only when sound is enabled; the Update
		// methods also read it every tick.
		set
		{
			_masterVolume = value;
			if (Options.IsSoundEnabled)
			{
				UpdateVolume();
			}
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Setting _init to true also makes a later Init return early without building any sources.
	/// </summary>
	public void PlaySound(bool play)
	{
		_init = play;
		enabled = play;
	}

	public void Init ()
	{
		if (!Options.IsSoundEnabled)
		{
			enabled = false;
			return;
		}

		if (_init)
		{
			return;
		}

		// _car must be set before any CreateSound call, because CreateAudioSource uses its name in
		// the missing-clip warning.
		_car 	 = GetComponent<PelvaLix.Car>();
		_carDR 	 = GetComponent<CarDragRace>();
		// No sources exist yet on this path, so the opponent factor reaches the sources through
		// masterVolume in later updates.
		DecareaseOpponentSoundVolume();
		_carRpm  = GetComponent<CarRpmInterpolator>();
		_wheel1  = _car.GetWheel(PelvaLix.WheelIndex.FrontLeft);
		_wheel2  = _car.GetWheel(PelvaLix.WheelIndex.RearLeft);

		CreateSound("StarterSound", starterSound, 	   false, starterSettings);
		CreateSound("GearSound", 	_gearSounds, 	   false, gearSettings);
		CreateSound("GearSoundFX",  _gearFxSounds, 	   false, gearFxSettings);
		CreateSound("TurboSound", 	_turboSound, 	   true , turboSettings);
		CreateSound("TurboBlowSound",_turboBlowSounds, false, turboBlowSettings);
		CreateSound("TyreSound",  	_tyreSound, 	   true , tyreSettings);
		CreateSound("NitroStartSound",_nitroStartSounds,false,nitroSettings);
		CreateSound("NitroSound", 	_nitroSounds, 		true, nitroSettings);
		CreateSound("NitroStopSound", _nitroStopSounds, false, nitroSettings);

		if (nitroSettings != null && nitroSettings.GetComponent<Curve>() != null)
			_nitroPitchCurve = nitroSettings.GetComponent<Curve>().curve;

		/** Create sound for each RPM range */
		foreach (var range in _ranges) 
		{
			range.SoundSource = CreateSound("EngineSound_"+_ranges.IndexOf(range), 
				range.SoundClip, true, engineSettings).source;
			range.SoundSource.volume = 0;
			range.SoundSource.mute = true;
			range.SoundSource.Play();;
		}

		// Set last, so a call that returned early for disabled sound leaves the component
		// uninitialised.
		_init = true;
	}

	/// <summary>Decrease volume of sounds for opponent cars that should not be so loud</summary>
	private void DecareaseOpponentSoundVolume()
	{
		masterVolume = _carDR.isPlayerCar ? 1 : _opponentVolumeKoef;
	}

	private AudioSourceExt CreateSound(string name, AudioClip clip, bool loop, Transform settings)
	{
		return CreateSound (name, new List<AudioClip> { clip }, loop, settings);
	}

	/// <summary>
	/// An empty or null clip list gives a null clip and a warning. Dictionary.Add throws on a
	/// duplicate name, which the _init guard in Init prevents.
	/// </summary>
	private AudioSourceExt CreateSound(string name, List<AudioClip> clips, bool loop, Transform settings)
	{
		AudioClip clip = clips != null && clips.Count > 0 ? clips[0] : null;
		AudioSource src = CreateAudioSource(clip, name, loop, 1);
		if (settings)
		{
			AudioSource Settings = settings.GetComponent<AudioSource>();
			if (Settings)
			{
				AudioTools.CopyTo(Settings, src);
			}
		}

		src.clip = clip;
		src.loop = loop;

		AudioSourceExt result = new AudioSourceExt(src, clips);

		_sources.Add (name, result);

		return result;
	}

	private void UpdateVolume()
	{
		foreach (AudioSourceExt src in _sources.Values)
		{
			// Tyre, turbo and engine volumes are set again in their own updates, so this mainly
			// affects one-shot sources.
			src.source.volume = src.baseVolume*masterVolume;
		}
	}

	private void OnDestroy()
	{
		// Keys are copied because DestroyAudioSource removes entries while the loop runs.
		var keys = new List<string>(_sources.Keys);
		foreach (string key in keys)
		{
			DestroyAudioSource(key);
		}
	}

	private AudioSource CreateAudioSource(AudioClip clip, string objName, bool loop, float volume = 1)
	{
		if (clip == null)
		{
			Debug.LogWarning("Not found audio clip for object '" + objName + "' in car " + _car.name);
		}
		// Each sound gets its own child GameObject at the car's origin, so it follows the car.
		AudioSource tempObj = new GameObject().AddComponent<AudioSource>();
		tempObj.minDistance = 10;
		tempObj.maxDistance = 50;
		tempObj.clip = clip;
		tempObj.loop = loop;
		tempObj.name = objName;
		tempObj.volume = volume;
		tempObj.playOnAwake = false;
		tempObj.transform.parent = transform;
		tempObj.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		tempObj.transform.localPosition = Vector3.zero;
		tempObj.transform.localRotation = Quaternion.identity;

		return tempObj;
	}

	public void DestroyAudioSource(string key)
	{
		if (_sources.ContainsKey(key))
		{
			AudioSource src = _sources[key].source;
			if (src)
			{
				GameObject.DestroyImmediate(src.gameObject);
			}

			_sources.Remove (key);
		}
	}

	private static void DestroyAudioSource(Component source)
	{
		if (source != null)
		{
			GameObject.DestroyImmediate(source.gameObject);
		}
	}

	public void PlayStarterSound()
	{
	}

	/// <summary>
	/// Gear shift clicks play only for the player car, while the turbo blow-off plays for any
	/// turbocharged car unless one is already sounding.
	/// </summary>
	public void PlayGearSound()
	{
		if (!enabled)
		{
			return;
		}

		if (_carDR.isPlayerCar)
		{
			_sources["GearSound"].PlayRandom(0.0f);
		}

		if (_car.engineTurboCharged)
		{
			AudioSourceExt source = _sources["TurboBlowSound"];
			if (source != null && !source.isPlaying)
			{
				_sources["TurboBlowSound"].PlayRandom(0);
			}
		}
	}

	public void PlayGearFxSound()
	{
		if (enabled && _carDR.isPlayerCar)
		{
			_sources["GearSoundFX"].PlayRandom(0f);
		}
	}

	public void LateTick()
	{
		if (!_init || !enabled || _sources.Count == 0)
		{
			return;
		}

		if (fadeIn) 
		{
			masterVolume = Mathf.Max(0, masterVolume - fadeStep*Time.deltaTime);
		}

		// Runs before the other updates, so turbo, nitro and engine sources can override this base
		// pitch in the same tick.
		SetPitchByTimeScale();

		UpdateStarterSound();
		UpdateTyreSound();
		UpdateEngineSound();
		UpdateTurboSound();
		UpdateNitroSound();
	}

	private void UpdateStarterSound()
	{
		if (enabled && _sources.ContainsKey("StarterSound") && !_sources["StarterSound"].isPlaying)
		{
			DestroyAudioSource("StarterSound");
		}
	}

	private void UpdateTyreSound()
	{
		if (!enabled)
		{
			return;
		}
		AudioSourceExt source = _sources["TyreSound"];
		// Base volume is replaced each tick by the louder skid value of the front-left and
		// rear-left wheels.
		source.baseVolume = Mathf.Max(_wheel1.GetSkidVolume(), _wheel2.GetSkidVolume());
		source.source.volume = masterVolume*source.baseVolume;

		// The sound starts when the scaled volume becomes audible and stops when it drops back to
		// zero.
		if (source.source.volume > float.Epsilon  && !source.isPlaying)
		{
			source.PlayRandom(0);
		} else if (source.source.volume <= float.Epsilon && source.isPlaying)
		{
			source.Stop();
		}
	}

	private void UpdateTurboSound()
	{
		if (!enabled)
		{
			return;
		}
		AudioSourceExt source = _sources["TurboSound"];
		AudioSourceExt blowSource = _sources["TurboBlowSound"];
		source.source.volume = 0;

		if (_car.engineTurboCharged && _car.speedKMH > 10f)
		{
			float rpm;
			float power;
			float blowOff;

			_car.GetEngineTurboParams(out rpm, out power, out blowOff);

			// Power is scaled by 5 and capped at 1: power 0.1 gives volume 0.5*base*0.7 =
			// 0.35*base and pitch (0.2 + 0.7) = 0.9 before the time-scale factor.
			float volume = power*5;

			if (volume > 1)
			{
				volume = 1;
			}
				
			source.source.volume = volume*source.baseVolume*0.7f;
			source.pitch = (0.2f + power*7)*pitchModifier;

			if (!source.isPlaying)
			{
				source.PlayRandom(0);
			}

			// A blow-off plays only on a frame where blowOff rises above last tick's value, not
			// while it holds steady.
			if (blowOff > _blowOffPrev && !blowSource.isPlaying)
			{
				blowSource.PlayRandom(0);
			}

			_blowOffPrev = blowOff;

		} else if (source.isPlaying)
		{
			source.Stop();
		}
	}

	private void UpdateNitroSound()
	{
		if (!enabled)
		{
			return;
		}

		// While nitro is active, elapsed time drives the pitch curve; the start clip and the loop
		// are launched together whenever the loop is not playing.
		if (_carDR.IsTurboChargeActive())
		{
			_nitroElapsed += Time.deltaTime;

			if (!_sources["NitroSound"].isPlaying)
			{
				_sources["NitroStartSound"].PlayRandom(0);
				_sources["NitroSound"].PlayRandom(0);
			}

			if (_nitroPitchCurve != null)
				_sources["NitroSound"].pitch = _nitroPitchCurve.Evaluate(_nitroElapsed)*pitchModifier;
			else
				_sources["NitroSound"].pitch = _sources["NitroSound"].basePitch*pitchModifier;
		} else 
		{
			// The stop clip plays once, on the tick the loop is found playing after nitro ends,
			// and the elapsed time resets for the next burst.
			if (_sources["NitroSound"].isPlaying)
			{
				_sources["NitroStartSound"].Stop();
				_sources["NitroSound"].Stop();
				_sources["NitroStopSound"].PlayRandom(0);
			}
			_nitroElapsed = 0;
		}
	}

	private void UpdateEngineSound()
	{
		if (!enabled)
		{
			return;
		}

		AudioSourceExt startSrc = null;
		if (_sources.ContainsKey("StarterSound"))
		{
			startSrc = _sources["StarterSound"];
		}
		bool started = _car.isEngineWorks;

		// Silences every engine range while the engine is off with some fade left, or while the
		// starter source exists but has stopped.
		if (!started && _fadeVolume > float.Epsilon ||
			 startSrc != null && !startSrc.isPlaying)
		{
			_fadeVolume = -_fadeVolumeDelay;

			foreach(var range in _ranges)
			{
				range.SoundSource.volume = 0;
			}
			return;
		}
		else
		{
			_fadeVolume += Time.deltaTime;
			_fadeVolume = Mathf.Clamp01(_fadeVolume);
		}
		
		// The smoothed RPM is preferred when a CarRpmInterpolator is present, otherwise the raw
		// engine RPM is used.
		_rpm = _carRpm != null ? _carRpm.RPM : _car.rpm;

		float volume = 1.0f;
		if (engineSettings != null)
		{
			AudioSource src = engineSettings.GetComponent<AudioSource>();
			if (src)
			{
				volume = src.volume;
			}
		}

		foreach (var range in _ranges) 
		{
			// Each range gets the engine template volume times the master volume times the fade
			// factor, and BlendSounds mutes ranges that do not cover the current RPM.
			BlendSounds(_rpm, _car.load, volume*_masterVolume*_fadeVolume, range);
		}
	}

	private static void BlendSounds(float rpm, float load, float totalVolume, RangeRPM range)
	{
		int curvePoint = range.GetPointByRpm(rpm);

		if (curvePoint < 0)
		{
			range.SoundSource.mute = true;
			return;
		}

		float volume = range.GetVolumeByRpm(rpm, curvePoint);
		float pitch = range.GetPitchByRpm(rpm, curvePoint);

		// Load raises pitch only for the segment's lower point: with load 0.5 and LoadMult 0.2,
		// pitch rises by 0.1.
		if (range.CurvePoints[curvePoint].UseLoadOnPitch)
			pitch += load*range.CurvePoints[curvePoint].LoadMult;

		range.SoundSource.volume = volume*totalVolume;
		range.SoundSource.pitch = pitch*pitchModifier;
		range.SoundSource.mute = false;
	}

	/// <summary>
	/// Adjust sources pitch according timescale
	/// </summary>
	private void SetPitchByTimeScale()
	{
		var keys = new List<string>(_sources.Keys);
		foreach (var key in keys)
		{
			_sources[key].pitch = _sources[key].basePitch*pitchModifier;
		}
	}

	/// <summary>
	/// Slow motion lowers pitch by the square of the time scale, so 0.5 gives 0.25; at 1 and above
	/// pitch is unchanged.
	/// </summary>
	private static float pitchModifier
	{
		get
		{
			if (Time.timeScale < 1f)
			{
				return Mathf.Pow(Time.timeScale, 2f);
			} else
			{
				return 1;
			}
		}
	}

	#endregion

	#region Unity Methods

	void OnApplicationPause( bool pause )
	{
		// On resume every source is destroyed and rebuilt; _init must be cleared first or Init
		// would return early.
		if ( !pause )
		{
			OnDestroy();
			_init = false;
			Init();
		}
	}

	#endregion
}
