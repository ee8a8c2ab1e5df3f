/*
 * Converts a Unity Color to hue, saturation and brightness and back; ToColor rebuilds what
 * FromColor took apart, and alpha passes through both unchanged.
 */
using System;
using UnityEngine;

// A colour as hue, saturation, brightness (all 0..1) and alpha.
[Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(float h, float s, float b) : this(h, s, b, 1f)
	{
	}

	public HSBColor(Color color) : this()
	{
		this = FromColor(color);
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, color.g, color.b);
		float delta = max - Mathf.Min(color.r, color.g, color.b);
		// A grey (delta 0) keeps hue 0, and black (max 0) gets saturation 0 instead of a division
		// by zero.
		float hue = 0f;
		if (delta > 0f)
		{
			// Hue is measured from whichever channel is largest: for (1, 0.5, 0) red is max and
			// delta is 1, so hue = 0.5 / 6 ≈ 0.083, with saturation 1 and brightness 1.
			if (max == color.r)
				hue = (color.g - color.b) / delta;
			else if (max == color.g)
				hue = (color.b - color.r) / delta + 2f;
			else
				hue = (color.r - color.g) / delta + 4f;
			hue /= 6f;
			// Hues between magenta and red come out negative: (1, 0, 0.5) gives -0.5 / 6, wrapped
			// to about 0.917.
			if (hue < 0f)
				hue += 1f;
		}
		return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
	}

	public Color ToColor()
	{
		// h is wrapped into 0..1 and scaled to a sector in 0..6: h ≈ 0.083 gives sector 0.5, so i
		// = 0, f = 0.5, p = 0 and t = 0.5, which returns (1, 0.5, 0) again.
		float sector = (h - Mathf.Floor(h)) * 6f;
		int i = (int)sector % 6;
		float f = sector - (int)sector;
		float p = b * (1f - s);
		float q = b * (1f - s * f);
		float t = b * (1f - s * (1f - f));
		switch (i)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
