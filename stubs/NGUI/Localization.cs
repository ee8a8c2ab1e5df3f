// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): Localization and ByteReader, plus the members the game added (Set, Contains, Destroy)
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public static bool isActive { get { return mInstance != null; } }

	public string startingLanguage = "English";

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// The loaded language; setting it reads the text asset of that name ("key = value" lines),
	/// from Resources, and tells the UI (OnLocalize).
	public string currentLanguage
	{
		get { EnsureLoaded(); return mLanguage; }
		set
		{
			value = value ?? "";
			if (mLanguage == value) return;
			TextAsset asset = value.Length > 0 ? Resources.Load(value, typeof(TextAsset)) as TextAsset : null;
			mLanguage = value;
			mDictionary = asset != null ? new ByteReader(asset).ReadDictionary() : new Dictionary<string, string>();
			UIRoot.Broadcast("OnLocalize", this);
		}
	}

	void EnsureLoaded() { if (mLanguage == null) currentLanguage = startingLanguage; }

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (mInstance != this) Destroy(gameObject);
	}

	void Start() { if (mInstance == this) EnsureLoaded(); }

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	public string Get(string key)
	{
		EnsureLoaded();
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}

	public bool Contains(string key) { EnsureLoaded(); return key != null && mDictionary.ContainsKey(key); }

	public void Set(string key, string value) { EnsureLoaded(); mDictionary[key] = value; }

	/// Drops this localization (the game reloads it from its bundle afterwards).
	public void Destroy()
	{
		if (mInstance == this) mInstance = null;
		Destroy(gameObject);
	}
}

public class ByteReader
{
	byte[] mBuffer;
	int mOffset;

	public ByteReader(TextAsset asset) { mBuffer = asset != null ? asset.bytes : null; }

	public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }

	public string ReadLine()
	{
		if (!canRead) return null;
		if (mOffset == 0 && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
		int start = mOffset;
		while (mOffset < mBuffer.Length && mBuffer[mOffset] != '\n') mOffset++;
		int end = mOffset;
		if (mOffset < mBuffer.Length) mOffset++;
		if (end > start && mBuffer[end - 1] == '\r') end--;
		return Encoding.UTF8.GetString(mBuffer, start, end - start);
	}

	/// "key = value" lines; blank lines and "//" comments are skipped, "\n" in a value is a line break.
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		while (canRead)
		{
			string line = ReadLine();
			if (line == null) break;
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}
