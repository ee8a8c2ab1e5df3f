/*
 * Holds the readings captured at one switch. The gear and nitro constructors tag the type and
 * clamp relative position into 0..1, while a third constructor records a distance string instead.
 */
using UnityEngine;

public class SwitchData
{
    public readonly SwitchType type;
    public readonly float relativePosition;
    public float lengthPercents;
    public readonly float time;
    public readonly float speed;
    public readonly int rpm;
    public readonly Grade grade;
    public readonly string distance;

    public SwitchData(float p, float tm, float s, int r, Grade g)
    {
        type = SwitchType.GEAR;
        relativePosition = Mathf.Clamp01(p);
        time = tm;
        speed = s;
        rpm = r;
        grade = g;
    }

    public SwitchData(float p, float l, float tm, float s, int r)
    {
        type = SwitchType.NITRO;
        relativePosition = Mathf.Clamp01(p);
        // Length is clamped too, so 1.3 becomes 1 and -0.2 becomes 0.
        lengthPercents = Mathf.Clamp01(l);
        time = tm;
        speed = s;
        rpm = r;
    }

    public SwitchData(string dist, float t, float s, int r, Grade g)
    {
        // Neither type nor position is set here, so type keeps its enum default and
        // relativePosition stays 0.
        distance = dist;
        time = t;
        speed = s;
        grade = g;
        rpm = r;
    }
}
