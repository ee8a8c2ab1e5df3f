// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): widgets (UIWidget, UILabel, UISprite, UITexture, UIFont)
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;
	protected Transform mTrans;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// Offset of the widget's top-left corner from its pivot, in units of relativeSize (x right, y up).
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2(p % 3 == 0 ? 0f : (p % 3 == 1 ? -0.5f : -1f), p / 3 == 0 ? 0f : (p / 3 == 1 ? 0.5f : 1f));
		}
	}

	/// Size in local units before the transform's scale; 1x1 for most widgets.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
}

public class UIFont : MonoBehaviour
{
	[SerializeField] int mSize = 16;
	[SerializeField] int mSpacingY;
	public int size { get { return mSize; } set { mSize = value; } }
	public int verticalSpacing { get { return mSpacingY; } set { mSpacingY = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth;
	[SerializeField] int mMaxLineCount;
	[SerializeField] Color mEffectColor = Color.black;

	public UIFont font { get { return mFont; } set { mFont = value; } }
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// Printed size in units of the font's size: x the widest line, y the line count.
	/// Without glyph data every character counts half the font's size wide.
	public override Vector2 relativeSize
	{
		get
		{
			const float charWidth = 0.5f;
			float fontSize = mFont != null && mFont.size > 0 ? mFont.size : 16f;
			int perLine = mMaxLineWidth > 0 ? Mathf.Max(1, Mathf.FloorToInt(mMaxLineWidth / (fontSize * charWidth))) : int.MaxValue;
			int lines = 0, widest = 0;
			foreach (string line in mText.Split('\n'))
			{
				int n = line.Length;
				lines += n == 0 ? 1 : (n + perLine - 1) / perLine;
				widest = Mathf.Max(widest, Mathf.Min(n, perLine));
			}
			if (mMaxLineCount > 0) lines = Mathf.Min(lines, mMaxLineCount);
			return new Vector2(Mathf.Max(widest * charWidth, 1f), Mathf.Max(lines, 1));
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Material mMat;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; if (mMat != null) mMat.mainTexture = value; }
	}

	public Shader shader
	{
		get { if (mShader == null) mShader = mMat != null ? mMat.shader : Shader.Find("Unlit/Transparent Colored"); return mShader; }
		set { mShader = value; if (mMat != null) mMat.shader = value; }
	}

	public Material material
	{
		get { if (mMat == null) { mMat = new Material(shader); mMat.mainTexture = mTexture; } return mMat; }
		set { mMat = value; }
	}
}
