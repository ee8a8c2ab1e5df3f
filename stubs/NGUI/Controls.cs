// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): controls (UIButtonMessage, UICheckbox, UISlider, UIInput, UILocalize)
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Two triggers only; NGUI also has hover, release and double-click ones.
	/// </summary>
	public enum Trigger { OnClick, OnPress }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed) { if (enabled && isPressed && trigger == Trigger.OnPress) Send(); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mStarted = true;
		mChecked = !mChecked;
		Set(!mChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	/// <summary>
	/// Sends the message but updates no check sprite or radio group, which NGUI's UICheckbox also
	/// does.
	/// </summary>
	void Set(bool state)
	{
		if (mChecked == state) return;
		mChecked = state;
		if (mStarted && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		// Moves no thumb or foreground (thumb is never read) and ignores steps, unlike NGUI's
		// slider.
		set
		{
			float val = Mathf.Clamp01(value);
			if (val < 0.001f) val = 0f;
			if (rawValue == val) return;
			rawValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// Reads no keyboard here, so text changes only via its setter and validator goes unused; NGUI's
/// UIInput takes typed keys while selected.
/// </summary>
public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public UILabel label;
	public string caratChar = "|";
	public Validator validator;

	string mText = "";
	string mDefaultText = "";
	bool mSelected;
	bool mInit;

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) { mDefaultText = label.text; mText = ""; }
	}

	public string defaultText { get { Init(); return mDefaultText; } set { Init(); mDefaultText = value; UpdateLabel(); } }

	public string text
	{
		get { Init(); return mText; }
		set { Init(); mText = value ?? ""; UpdateLabel(); }
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else if (value) UICamera.selectedObject = gameObject;
			OnSelect(value);
		}
	}

	void Start() { Init(); UpdateLabel(); }

	void OnSelect(bool isSelected)
	{
		Init();
		mSelected = isSelected && enabled && gameObject.activeInHierarchy;
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (mSelected) label.text = mText + caratChar;
		else label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	string mLanguage;
	bool mStarted;

	void OnLocalize(Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }
	void OnEnable() { if (mStarted && Localization.instance != null) Localize(); }
	void Start() { mStarted = true; if (Localization.instance != null) Localize(); }

	public void Localize()
	{
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
		if (lbl != null)
		{
			UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
			if (input != null && input.label == lbl) input.defaultText = val;
			else lbl.text = val;
		}
		else if (sp != null) sp.spriteName = val;
		mLanguage = loc.currentLanguage;
	}
}
