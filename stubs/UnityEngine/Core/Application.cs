// Stand-in for the Unity engine: Application (scene table, level loading, quit, paths, platform), AsyncOperation, Debug, Profiler, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here; Unity reports values in between while a load runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	/// <summary>Application. Scenes: the player fills <c>Application.Scenes</c> (scene name → action creating the scene's
	/// root objects); LoadLevel destroys what is not DontDestroyOnLoad at the end of the frame, sets loadedLevelName /
	/// loadedLevel (index in the table's order), runs the action (Awake after it returns) and sends OnLevelWasLoaded.</summary>
	public sealed class Application
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_log;
		internal static bool s_quit;
		static string s_pending;
		static AsyncOperation s_op;
		static string s_persistent;

		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; } = -1;
		public static bool isLoadingLevel { get { return s_pending != null; } }
		public static void LoadLevel(string name) { LoadLevelAsync(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			if (!Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			if (s_op != null) s_op.isDone = true;
			s_pending = name; s_op = op;
			return op;
		}
		internal static void ApplyPendingLoad()
		{
			if (s_pending == null) return;
			string name = s_pending;
			AsyncOperation op = s_op;
			s_pending = null; s_op = null;
			foreach (GameObject g in GameObject.s_all.ToArray())
				if (g && g.transform.m_parent == null && !g.m_dontDestroy) Engine.DestroyNow(g);
			loadedLevelName = name;
			loadedLevel = Scenes.Keys.ToList().IndexOf(name);
			Engine.BuildScene(Scenes[name]);
			op.isDone = true;
			Engine.SendToAll("OnLevelWasLoaded", loadedLevel);
		}
		internal static void ResetLevel() { s_pending = null; s_op = null; loadedLevelName = ""; loadedLevel = -1; }

		public static void Quit() { s_quit = true; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Settable here with a fixed default; in Unity, platform and systemLanguage are read-only
		/// and come from the device.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath
		{
			// A folder under the system temp path, created on every read; Unity's is read-only and
			// chosen per product.
			get { if (s_persistent == null) s_persistent = Path.Combine(Path.GetTempPath(), "unity-persistent"); Directory.CreateDirectory(s_persistent); return s_persistent; }
			set { s_persistent = value; }
		}
		public static void RegisterLogCallback(LogCallback handler) { s_log = handler; }
		/// <summary>
		/// Only logs the address; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public sealed class Debug
	{
		static readonly object s_lock = new object();
		public static bool isDebugBuild { get; set; } = true;
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception)
		{
			lock (s_lock) Engine.Exceptions.Add(exception);
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}
		static void Write(LogType type, object message, string stack = null)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_lock)
			{
				if (Engine.LogToConsole) Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (stack != null ? "\n" + stack : ""));
				Application.LogCallback cb = Application.s_log;
				try { if (cb != null) cb(text, stack ?? new System.Diagnostics.StackTrace(2, false).ToString(), type); }
				catch (Exception e) { Engine.Exceptions.Add(e); } // Unity catches what a log callback throws
			}
		}
		/// <summary>
		/// Empty; Unity draws the line in the Scene view, and Break pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}

	public sealed class Profiler
	{
		public static bool enabled { get; set; }
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	public sealed class Gizmos
	{
		/// <summary>
		/// Empty; Unity draws the icon in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}
}
