// Stand-in for the Unity engine: the frame loop (lifecycle, coroutines, deferred Destroy), Time and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal int m_kind, m_frame, m_fixed;
		internal double m_until;
		internal bool m_done;
		internal AsyncOperation m_op;
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
	}

	public class Time
	{
		public static float deltaTime { get { return Engine.s_inFixed ? fixedDeltaTime : (float)Engine.s_delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)(Engine.s_inFixed ? Engine.s_fixedTime : Engine.s_time); } }
		/// <summary>
		/// Advances by exactly FrameTime per frame, unlike Unity, where it reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.s_realTime; } }
		public static float smoothDeltaTime { get { return (float)Engine.s_smooth; } }
		public static int frameCount { get { return Engine.s_frame; } }
		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>
	/// The frame loop, driven from outside as the engine drives it (the player and the tests call it):
	/// <c>Engine.RunFrames(n)</c> runs n frames (fewer if Application.Quit was called) and returns how many ran;
	/// <c>Engine.RunUntil(cond, maxFrames)</c> runs frames until cond() holds (true) or maxFrames ran (false);
	/// <c>Engine.Frame()</c> runs one. Every frame advances time by <c>FrameTime</c> (unscaled, default 0.02 s),
	/// so runs repeat. A frame: pending level load, Start, FixedUpdate steps (Time.fixedDeltaTime) with
	/// WaitForFixedUpdate, Update, coroutines (null, WaitForSeconds, AsyncOperation), playing animations, LateUpdate,
	/// WaitForEndOfFrame, pending Destroy, pending level load, quit. <c>BuildScene(build)</c> runs build with Awake and
	/// OnEnable held back until it returns (as a scene's serialized fields are set before Awake); <c>NewPrefab</c>
	/// makes a GameObject outside the scene (never updated) to Instantiate from; <c>Reset()</c> clears everything.
	/// </summary>
	public static class Engine
	{
		public static float FrameTime = 0.02f;
		public static bool LogToConsole = true;
		public static bool QuitRequested;
		/// <summary>Exceptions thrown by game code that the engine caught and logged (as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroy = new List<Object>();
		static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int s_defer, s_fixedSteps;
		static double s_fixedAcc;
		internal static bool s_inFixed;
		internal static double s_time, s_fixedTime, s_realTime, s_delta, s_smooth;
		internal static int s_frame;

		public static int RunFrames(int n)
		{
			int i = 0;
			for (; i < n && !QuitRequested; i++) Frame();
			return i;
		}
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		public static void Frame()
		{
			Application.ApplyPendingLoad();
			s_frame++;
			s_realTime += FrameTime;
			// Every frame's unscaled delta is the fixed FrameTime, so deltaTime depends only on
			// FrameTime and timeScale; Unity measures the real time since the previous frame. For
			// example, FrameTime 0.02 and timeScale 0.5 always give deltaTime 0.01.
			s_delta = FrameTime * Time.timeScale;
			s_time += s_delta;
			s_smooth = s_frame == 1 ? s_delta : s_smooth + (s_delta - s_smooth) * 0.2;
			RunStarts();
			s_fixedAcc += s_delta;
			// The number of catch-up fixed steps per frame has no limit here, unlike Unity, which
			// bounds them through Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && s_fixedAcc >= Time.fixedDeltaTime - 1e-7)
			{
				s_fixedAcc -= Time.fixedDeltaTime;
				s_fixedTime += Time.fixedDeltaTime;
				s_fixedSteps++;
				s_inFixed = true;
				try
				{
					ForEach("FixedUpdate");
					foreach (Coroutine c in s_coroutines.ToArray()) if (c.m_kind == 2 && s_fixedSteps > c.m_fixed) Step(c);
				}
				finally { s_inFixed = false; }
			}
			RunStarts();
			ForEach("Update");
			foreach (Coroutine c in s_coroutines.ToArray())
				if ((c.m_kind == 0 && s_frame > c.m_frame) || (c.m_kind == 1 && s_frame > c.m_frame && s_time >= c.m_until - 1e-7) || (c.m_kind == 5 && c.m_op.isDone))
					Step(c);
			Animation.Animate();
			ForEach("LateUpdate");
			foreach (Coroutine c in s_coroutines.ToArray()) if (c.m_kind == 3) Step(c);
			foreach (Object d in s_destroy.ToArray()) { s_destroy.Remove(d); DestroyNow(d); }
			Application.ApplyPendingLoad();
			if (Application.s_quit && !QuitRequested) { SendToAll("OnApplicationQuit", null, false); QuitRequested = true; }
		}

		/// <summary>Sends a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit, ...) to every active MonoBehaviour.</summary>
		public static void SendToAll(string message, object arg, bool hasArg = true)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b && b.m_go.activeInHierarchy) Call(b, message, arg, hasArg, out bool found);
		}

		public static void BuildScene(Action build)
		{
			s_defer++;
			try { build(); }
			finally { EndDefer(); }
		}
		internal static void EndDefer()
		{
			if (--s_defer > 0) return;
			MonoBehaviour[] l = s_deferred.ToArray();
			s_deferred.Clear();
			foreach (MonoBehaviour b in l) Refresh(b);
		}
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

		public static void Reset()
		{
			foreach (GameObject g in GameObject.s_all.ToArray()) if (g && g.transform.m_parent == null) DestroyNow(g);
			GameObject.s_all.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroy.Clear(); s_deferred.Clear();
			Exceptions.Clear();
			s_defer = s_fixedSteps = s_frame = 0;
			s_fixedAcc = s_time = s_fixedTime = s_realTime = s_delta = s_smooth = 0;
			Time.timeScale = 1f;
			QuitRequested = Application.s_quit = false;
			Application.ResetLevel();
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (b.m_started || !b.m_onEnabled || b.m_destroyed) continue;
					b.m_started = again = true;
					if (Call(b, "Start", null, false, out bool found) is IEnumerator e) StartCoroutine(b, e);
				}
			}
		}
		static void ForEach(string method)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_onEnabled && b.m_started && !b.m_destroyed) Call(b, method, null, false, out bool found);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (s_defer > 0) { if (!s_deferred.Contains(b)) s_deferred.Add(b); return; }
			if (b.m_destroyed || b.m_go == null) return;
			if (!b.m_awoken)
			{
				if (!b.m_go.activeInHierarchy) return;
				b.m_awoken = true;
				Call(b, "Awake", null, false, out bool found);
			}
			bool want = !b.m_destroyed && b.m_enabled && b.m_go.activeInHierarchy;
			if (want && !b.m_onEnabled) { b.m_onEnabled = true; Call(b, "OnEnable", null, false, out bool f1); }
			else if (!want && b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable", null, false, out bool f2); }
		}
		internal static void RefreshTree(GameObject go)
		{
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Refresh(b);
				if (!b.m_go.activeInHierarchy) StopCoroutines(b);
			}
		}

		/// <summary>Calls the most derived method of that name (any visibility) with no argument or the one given.</summary>
		internal static object Call(MonoBehaviour b, string name, object arg, bool hasArg, out bool found)
		{
			MethodInfo m = FindMethod(b.GetType(), name, hasArg);
			if (arg != null && m != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) m = FindMethod(b.GetType(), name, false); // an overload that takes the argument, else the one without
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": " + e.Message); }
			return null;
		}
		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			if (s_methods.TryGetValue((type, name, hasArg), out MethodInfo r)) return r;
			for (Type t = type; r == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var c = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToList();
				r = c.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? c.FirstOrDefault();
			}
			return s_methods[(type, name, hasArg)] = r;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!b.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = b, m_routine = routine };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == (object)b) { c.m_done = true; s_coroutines.Remove(c); }
		}
		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (!c.m_owner || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; s_coroutines.Remove(c); return; }
				bool more;
				try { more = c.m_routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (c.m_done) return;
				if (!more)
				{
					c.m_done = true;
					s_coroutines.Remove(c);
					foreach (Coroutine w in c.m_waiters) if (w.m_kind == 4) Step(w);
					return;
				}
				object y = c.m_routine.Current;
				c.m_frame = s_frame;
				c.m_fixed = s_fixedSteps;
				if (y is IEnumerator ie) y = StartCoroutine(c.m_owner, ie);
				if (y is WaitForSeconds ws) { c.m_kind = 1; c.m_until = Time.time + ws.m_Seconds; }
				else if (y is WaitForFixedUpdate) c.m_kind = 2;
				else if (y is WaitForEndOfFrame) c.m_kind = 3;
				else if (y is Coroutine child) { if (child.m_done) continue; c.m_kind = 4; child.m_waiters.Add(c); }
				else if (y is AsyncOperation op) { if (op.isDone) continue; c.m_kind = 5; c.m_op = op; }
				else c.m_kind = 0;
				return;
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj) s_destroy.Add(obj);
		}
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform ch in go.transform.m_children.ToArray()) DestroyNow(ch.m_go);
				foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour b && b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable", null, false, out bool f); }
				foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				Transform p = go.transform.m_parent;
				if (p != null) p.m_children.Remove(go.transform);
				go.transform.m_destroyed = go.m_destroyed = true;
				GameObject.s_all.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable", null, false, out bool f1); }
				if (b.m_awoken) Call(b, "OnDestroy", null, false, out bool f2);
				StopCoroutines(b);
				s_behaviours.Remove(b);
			}
			c.m_destroyed = true;
			c.m_go.m_components.Remove(c);
		}
	}
}
