/*
 * Static access to player options kept in PlayerPrefs. Each boolean option goes through a PrefBool
 * that reads its stored int once, caches the result and writes back on every set. The sound option
 * also drives NGUI's global sound volume, which the static constructor sets from the stored value
 * on first use of the class.
 */
using UnityEngine;


public static class Options
{
	static Options()
	{
		UpdateNguiSoundVolume();
	}

	public static string Language { get { return Application.systemLanguage.ToString(); } }

	/// <summary>
	/// The default comes from Locale.IsMetric() once, at class initialization, and is used only
	/// while no "metric" key is stored.
	/// </summary>
	private static PrefBool metric = new PrefBool ("metric", Locale.IsMetric(), 1);
	public static bool IsMetric
	{
		get { return metric.Is(); }
		set {
				metric.Set(value);
			}
	}

	/// <summary>
	/// Read only in UpdateNguiSoundVolume, so changing this takes effect on the next set of
	/// IsSoundEnabled.
	/// </summary>
	public static float NguiSoundVolume = 0.7f;
	private static PrefBool soundEnabled = new PrefBool ("soundEnabled", true, 0);
	public static bool IsSoundEnabled
	{
		get { return soundEnabled.Is(); }
		set {
				soundEnabled.Set(value);
				UpdateNguiSoundVolume();
			}
	}

	private static PrefBool musicEnabled = new PrefBool ("musicEnabled", true, 0);
	public static bool IsMusicEnabled
	{
		get { return musicEnabled.Is(); }
		set {
				musicEnabled.Set(value);
			}
	}

	public static string Host {
		get { return PlayerPrefs.GetString ("host"); }
		set {
				PlayerPrefs.SetString ("host", value);
			}
	}

	private static PrefBool stereoscopic = new PrefBool ("stereoscopic", false, 1);
	public static bool IsStereoscopic
	{
		get { return stereoscopic.Is(); }
		set {
				stereoscopic.Set(value);
			}
	}
	private static PrefBool gyroscope = new PrefBool ("gyroscope", false, 1);
	public static bool IsGyroscopeEnabled
	{
		get { return gyroscope.Is(); }
		set {
				gyroscope.Set(value);
			}
	}

	private static PrefBool haptics = new PrefBool ("haptics", false, 0);
	public static bool IsHapticsEnabled
	{
		get { return haptics.Is(); }
		set {
				haptics.Set(value);
			}
	}

	private static void UpdateNguiSoundVolume()
	{
		// With sound on and the default field this gives 0.7; with sound off, 0.
		NGUITools.soundVolume = IsSoundEnabled ? NguiSoundVolume : 0;
	}

	private class PrefBool
	{
		private string key;
		private bool? container;
		private bool defaultValue;
		/// <summary>
		/// The stored int that means true; false is stored as positive - 1, so positive 1 gives 1/0
		/// and positive 0 gives 0/-1.
		/// </summary>
		private int positive;

		public PrefBool(string key, bool defaultValue, int positive)
		{
			this.key = key;
			this.defaultValue = defaultValue;
			this.positive = positive;
		}

		public bool Is()
		{
			if (!container.HasValue) 
				container = PlayerPrefs.HasKey(key) ? (PlayerPrefs.GetInt(key) == positive) : defaultValue;
			return container.Value;
		}

		public void Set(bool val)
		{
			container = val;
			PlayerPrefs.SetInt(key, val ? positive : positive - 1);
		}
	}
}
