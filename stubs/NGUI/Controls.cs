// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): controls (UIButtonMessage, UICheckbox, UISlider, UIInput, UILocalize)
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnHover(bool isOver) { if (enabled && (isOver ? trigger == Trigger.OnMouseOver : trigger == Trigger.OnMouseOut)) Send(); }
	void OnPress(bool isPressed) { if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send(); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public static UICheckbox current;

	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked { get { return mChecked; } set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); } }

	void Awake() { mChecked = startsChecked; }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		current = this;
		if (onStateChange != null) onStateChange(mChecked);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }
	public delegate void OnValueChange(float val);

	public static UISlider current;

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;
	public int numberOfSteps;
	[SerializeField] float rawValue = 1f;

	Vector3 mFullSize = Vector3.zero;
	bool mInitDone;

	public float sliderValue
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return rawValue;
		}
		set { Set(value, false); }
	}

	void Init()
	{
		mInitDone = true;
		if (foreground != null) mFullSize = foreground.localScale;
	}

	void Start() { Set(rawValue, true); }

	public void ForceUpdate() { Set(rawValue, true); }

	void Set(float input, bool force)
	{
		if (!mInitDone) Init();
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		float prev = sliderValue;
		rawValue = val;
		float step = sliderValue;
		if (!force && prev == step) return;
		bool changed = prev != step;

		Vector3 scale = mFullSize;
		if (direction == Direction.Horizontal) scale.x *= step; else scale.y *= step;
		if (foreground != null) foreground.localScale = scale;
		if (thumb != null && foreground != null)
		{
			Vector3 pos = foreground.localPosition + (direction == Direction.Horizontal ? new Vector3(scale.x, 0f, 0f) : new Vector3(0f, scale.y, 0f));
			Transform parent = foreground.parent;
			thumb.position = parent != null ? parent.TransformPoint(pos) : pos;
		}

		if (!changed) return;
		current = this;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, step, SendMessageOptions.DontRequireReceiver);
		if (onValueChange != null) onValueChange(step);
		current = null;
	}
}

public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public static UIInput current;

	public UILabel label;
	public int maxChars;
	public string caratChar = "|";
	public Validator validator;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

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
		set { Init(); mText = value ?? ""; if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars); UpdateLabel(); }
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

	/// Typed characters (UICamera sends OnInput): validated, then appended; Enter submits.
	void OnInput(string input)
	{
		if (!mSelected || !enabled) return;
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); continue; }
			if (c == '\r' || c == '\n') { Submit(); return; }
			char ch = validator != null ? validator(mText, c) : c;
			if (ch == 0) continue;
			if (maxChars > 0 && mText.Length >= maxChars) break;
			mText += ch;
		}
		UpdateLabel();
	}

	public void Submit()
	{
		current = this;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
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
