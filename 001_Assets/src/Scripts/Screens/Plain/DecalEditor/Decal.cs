/*
 * Holds per-decal settings set in the Inspector: source textures, type, size, and border and field
 * parameters. Most are read-only, but the border and field values can be changed at run time. Two
 * values are derived: bpp, chosen by type, and the field delta, computed from fieldSmooth and a
 * scale.
 */
using UnityEngine;

public class Decal : MonoBehaviour
{
    [SerializeField]
    Texture2D _bitmap = null;

    [SerializeField]
    Texture2D _alpha = null;

    [SerializeField]
    DecalType _decalType = DecalType.Unknown;

    [SerializeField]
    int _width = 128;
    [SerializeField]
    int _height = 128;

    [SerializeField]
    bool _downscaleAlpha = true;

    [SerializeField]
    bool _horzBorder = true;
    [SerializeField]
    bool _vertBorder = true;
    
    [SerializeField]
    float _fieldRange = .2f;
    [SerializeField]
    float _fieldSmooth = .2f;

    public Texture2D bitmap { get { return _bitmap; } }

    public Texture2D alpha { get { return _alpha; } }

    public DecalType decalType { get { return _decalType; } }

    public int width { get { return _width; } }

    public int height { get { return _height; } }

    public bool downscaleAlpha { get { return _downscaleAlpha; } }
    
    public bool horzBorder { get { return _horzBorder; } set { _horzBorder = value; } }

    public bool vertBorder { get { return _vertBorder; } set { _vertBorder = value; } }
    
    public float fieldRange { get { return _fieldRange; } set { _fieldRange = value; } }

    public float fieldSmooth { get { return _fieldSmooth; } set { _fieldSmooth = value; } }

    /// <summary>
    /// Maps fieldSmooth 0..1 exponentially onto 10^-3..10^1 (Lerp clamps its factor), divides by
    /// scale and clamps the result to 0..0.5. Example: fieldSmooth 0.2 at scale 1 gives 10^-2.2,
    /// about 0.0063; fieldSmooth 1 at scale 4 gives 2.5, clamped to 0.5.
    /// </summary>
    public float getFieldDelta(float scale)
    {
        float delta = Mathf.Pow(10f, Mathf.Lerp(-3f, 1f, fieldSmooth));
        delta = Mathf.Clamp(delta / (scale), 0f, .5f);
        return delta;
    }

    /// <summary>
    /// Image decals give 6 with downscaled alpha and 12 without; shapes give 8; Unknown gives 0.
    /// </summary>
    public int bpp
    {
        get
        {
            if (decalType == DecalType.Image)
            {
                if (downscaleAlpha)
                    return 6;
                else
                    return 12;
            }
            else
            if (decalType == DecalType.Shape)
            {
                return 8;
            }
            else
            {
                return 0;
            }
        }
    }

    public enum DecalType
    {
        Unknown, Image, Shape
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
