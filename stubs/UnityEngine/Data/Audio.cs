// Stand-in for the Unity engine: audio (AudioSource plays nothing but keeps its settings and playing state, AudioClip, AudioListener)
namespace UnityEngine
{
	/// <summary>
	/// AudioSource makes no sound. Play and PlayDelayed only set isPlaying when a clip is set, and
	/// isPlaying stays true until Stop, even after the clip would have ended. PlayOneShot does
	/// nothing, unlike Unity, which plays audio.
	/// </summary>
	public enum AudioType { MPEG = 13 }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public float pan { get; set; }
		public float panLevel { get; set; } = 1f;
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public int timeSamples { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void PlayDelayed(float delay) { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { isPlaying = false; time = 0f; timeSamples = 0; }
	}
}
