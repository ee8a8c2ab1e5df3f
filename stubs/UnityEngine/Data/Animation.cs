// Stand-in for the Unity engine: legacy Animation with its states and clips; states keep time by the game clock, clips' position curves are applied when sampled and, for playing states, each frame after Update
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal readonly List<(string path, string property, AnimationCurve curve)> m_curves = new List<(string, string, AnimationCurve)>();
		public float length { get; set; }

		// A curve for a property of the object at the path (a Transform's localPosition.x/y/z is what is sampled); the clip lasts to its last key.
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			m_curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
			if (curve == null) return;
			m_curves.Add((relativePath, propertyName, curve));
			if (curve.length > 0) length = Mathf.Max(length, curve.keys[curve.length - 1].time);
		}
	}

	[System.Serializable]
	public class AnimationState
	{
		bool m_enabled;
		float m_time, m_since;
		internal Animation m_owner;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		// While enabled, time runs with the game clock (from m_since on) at the state's speed.
		public float time
		{
			get { return m_enabled ? m_time + Mathf.Max(0f, Time.time - m_since) * speed : m_time; }
			set { m_time = value; m_since = Time.time; }
		}
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public bool enabled
		{
			get { return m_enabled; }
			set { if (value == m_enabled) return; m_time = time; m_since = Time.time; m_enabled = value; }
		}
		internal bool looping { get { WrapMode w = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }
		internal bool playing { get { return m_enabled && (looping || time < length); } }
		internal bool running { get { return playing && Time.time >= m_since; } }
		internal void Start(float at) { m_enabled = true; weight = 1f; m_time = 0f; m_since = at; if (!Animation.s_played.Contains(m_owner)) Animation.s_played.Add(m_owner); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		internal static readonly List<Animation> s_played = new List<Animation>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// A state is made for the object's own clip, or for a name it has no clip for with a blank clip (missing art is blank).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = m_states.FirstOrDefault(x => x.name == name);
				if (s == null) m_states.Add(s = new AnimationState { name = name, clip = this.clip != null && this.clip.name == name ? this.clip : new AnimationClip { name = name }, m_owner = this });
				return s;
			}
		}

		public bool isPlaying { get { return m_states.Any(s => s.playing); } }
		public bool IsPlaying(string name) { return m_states.Any(s => s.name == name && s.playing); }
		public int GetClipCount() { return m_states.Count; }
		public void AddClip(AnimationClip clip, string newName) { m_states.RemoveAll(s => s.name == newName); m_states.Add(new AnimationState { name = newName, clip = clip, m_owner = this }); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in m_states) if (s != state && s.layer == state.layer) s.enabled = false;
			if (!state.playing) state.Start(Time.time);
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			float end = Time.time;
			foreach (AnimationState s in m_states) if (s != state && s.playing && !s.looping) end = Mathf.Max(end, Time.time + (s.length - s.time) / s.speed);
			state.Start(end);
			return state;
		}
		public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Sample() { foreach (AnimationState s in m_states) if (s.enabled && s.weight > 0f) gameObject.SampleAnimation(s.clip, s.time); }
		// The engine moves what the playing states (queued ones once their turn comes) animate, once a frame after Update.
		internal static void Animate()
		{
			s_played.RemoveAll(a => !a);
			foreach (Animation a in s_played.ToArray())
				if (a.enabled && a.gameObject.activeInHierarchy) foreach (AnimationState s in a.m_states.ToArray()) if (s.running) a.gameObject.SampleAnimation(s.clip, s.time);
		}
		public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }
	}
}
