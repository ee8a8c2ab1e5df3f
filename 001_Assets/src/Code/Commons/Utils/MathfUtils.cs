/*
 * Small numeric helpers: zero and equality tests, mapping a value onto a 0–1 range between two
 * bounds, and clamping doubles.
 */
using UnityEngine;

public static class MathfUtils
{
    public static bool IsZero(this float val)
    {
		// float.Epsilon is the smallest positive float, so this is true only for an exact zero and
		// false for NaN.
		return Mathf.Abs(val) < float.Epsilon;
    }

    public static bool Equal(float f1, float f2)
    {
		// As a result, Equal holds only when the difference is exactly zero; there is no
		// tolerance.
		return IsZero(f1 - f2);
    }

    public static float FromPercent100(int val)
    {
        // For example, 40 gives 0.4; the result is not clamped, so 150 gives 1.5.
        return ToPercent(val, 0, 100);
    }

    public static float FromPercent100(float val)
    {
        return ToPercent(val, 0, 100);
    }

    public static float ToPercentClamp01(this float val, float min, float max)
    {
        return Mathf.Clamp01(ToPercent(val, min, max));
    }

    /// <summary>
    /// Calculates float persent between min and max parameters
    /// </summary>
    public static float ToPercent(float val, float min, float max)
    {
        // A zero-width range returns 0 instead of dividing by zero. Otherwise the result is
        // unclamped: ToPercent(150, 50, 100) gives 2.
        if (IsZero(max - min))
        {
            return 0;
        }
        return (val - min) / (max - min);
    }

    public static double Clamp01(double value)
    {
        if(value < 0.0)
            return 0;
        if(value > 1.0)
            return 1;
        return value;
    }

    public static float DoubleToFloat(double value)
    {
        // Out-of-range doubles saturate to the float limits instead of becoming infinity; NaN
        // fails both tests and passes through.
        if(value > float.MaxValue)
            return float.MaxValue;
        if(value < float.MinValue)
            return float.MinValue;

        return (float) value;
    }
}
