/*
 * Classifies the screen's width-to-height ratio into one of a fixed set of aspect ratios on first
 * read. aspectRatioKoefficient computes Screen.width / Screen.height once and caches it. Check
 * compares that value with each candidate ratio in a fixed order, within 0.01, and keeps the first
 * match. No match leaves the result Unknown.
 */
using UnityEngine;

public class AspectRatioManager : InjectTarget
{
    public enum AspectRatio
    {
        Unknown = 0,

        Ar_16_9,
        Ar_16_10,
        Ar_4_3,
        Ar_3_2,

        Ar_WVGA_800_480,
        Ar_FWVGA_854_480,
        Ar_WSVGA_1024_600,
        Ar_WXGA_1280_800,
    }

    private AspectRatio _aspectRatio;
    private float _aspectRatioKoefficient;
    private float _epsilon = 0.01f;

    public AspectRatio aspectRatio
    {
        get
        {
            // Unknown doubles as "not yet computed", so when no ratio matches, every read runs
            // Check again.
            if(_aspectRatio == AspectRatio.Unknown)
            {
                Check();
            }
            return _aspectRatio;
        }
    }

    public float aspectRatioKoefficient
    {
        get
        {
            // Zero marks the value as not yet computed; after the first read, later resolution
            // changes are not picked up.
            if(MathfUtils.IsZero(_aspectRatioKoefficient))
            {
                _aspectRatioKoefficient = (float)Screen.width / (float)Screen.height;
            }
            return _aspectRatioKoefficient;
        }
    }

    private void Check()
    {
        // Order decides ties: 1280x800 (1.6) returns Ar_16_10 and 854x480 (about 1.779) returns
        // Ar_16_9, because those ratios are checked first.
        if (IsAspectRatio(16, 9))
        {
            _aspectRatio = AspectRatio.Ar_16_9;
        }
        else if(IsAspectRatio(16, 10))
        {
            _aspectRatio = AspectRatio.Ar_16_10;
        }
        else if(IsAspectRatio(4, 3))
        {
            _aspectRatio = AspectRatio.Ar_4_3;
        }
        else if(IsAspectRatio(3, 2))
        {
            _aspectRatio = AspectRatio.Ar_3_2;
        }
        else if(IsAspectRatio(800, 480))
        {
            _aspectRatio = AspectRatio.Ar_WVGA_800_480;
        }
        else if(IsAspectRatio(854, 480))
        {
            _aspectRatio = AspectRatio.Ar_FWVGA_854_480;
        }
        else if(IsAspectRatio(1024, 600))
        {
            _aspectRatio = AspectRatio.Ar_WSVGA_1024_600;
        }
        else if(IsAspectRatio(1280, 800))
        {
            _aspectRatio = AspectRatio.Ar_WXGA_1280_800;
        }
        else
        {
            _aspectRatio = AspectRatio.Unknown;
        }
    }

    private bool IsAspectRatio(float w, float h)
    {
        // For example, 1920x1080 gives 1.778 against 16/9 = 1.778, a difference under 0.01, so it
        // matches.
        var koef = w /h;
        var diff = Mathf.Abs(koef - aspectRatioKoefficient);
        return diff <= _epsilon;
    }
}
