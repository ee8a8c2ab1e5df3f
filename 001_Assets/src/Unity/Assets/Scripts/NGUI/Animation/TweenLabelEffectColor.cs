using UnityEngine;

/// <summary>
/// Tween the label's effect color.
/// </summary>

[AddComponentMenu("NGUI/Tween/Label Effect Color")]
public class TweenLabelEffectColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Transform mTrans;
	UILabel _label;
	UIWidget mWidget;
	Material mMat;
	Light mLight;
	
	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Color color
	{
		get
		{
			if (_label != null) return _label.effectColor;

			return Color.black;
		}
		set
		{
			if (_label != null) _label.effectColor = value;
		}
	}



	void Awake ()
	{
		_label = GetComponentInChildren<UILabel>();

	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenLabelEffectColor Begin (GameObject go, float duration, Color color)
	{
		TweenLabelEffectColor comp = UITweener.Begin<TweenLabelEffectColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
