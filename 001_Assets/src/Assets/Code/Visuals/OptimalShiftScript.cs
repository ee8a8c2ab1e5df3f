/*
 * Places the green optimal-rpm zone on a tachometer material by writing a scale and offset into
 * _MaskTexScaleOfs. The launch and shift markups differ only in how many rpm the zone covers.
 */
using UnityEngine;

public class OptimalShiftScript : MonoBehaviour
{
	/// <summary>
	/// Launch and shift widths are given in rpm; the zone is drawn GreenZoneWidthInTexels wide in
	/// mask texels.
	/// </summary>
	public const float OptimalLaunchWidthInRpm = 750f; 

	public const float OptimalShiftWidthInRpm = 333.333f;

	private const float GreenZoneWidthInTexels = 2f; 

	private Material material;
	private float textureWidth = -1;

	private void Awake()
	{
		// Awake must run before SetMarkup, because textureWidth stays -1 until then.
		material = gameObject.renderer.material;
		textureWidth = material.GetTexture("_MaskTex").width;
	}

	/// <summary>
	/// In rpm units
	/// </summary>
	public void SetLaunchMarkup(float rpm, float tachoSizeInRpm)
	{
		SetMarkup(rpm, tachoSizeInRpm, OptimalLaunchWidthInRpm);
	}

	public void SetShiftMarkup(float rpm, float tachoSizeInRpm)
	{
		SetMarkup(rpm, tachoSizeInRpm, OptimalShiftWidthInRpm);
	}

    private void SetMarkup(float rpm, float tachoSizeInRpm, float optimalWidthInRpm)
    {
	    // For a 10000 rpm tacho, a 256-texel mask and the 750 rpm launch width, scale is about
	    // 0.104; a markup at 6000 rpm then gets an offset of about 0.441.
	    float scale = GreenZoneWidthInTexels * tachoSizeInRpm / (textureWidth * optimalWidthInRpm);
	    float offset = -(rpm - optimalWidthInRpm) * scale / tachoSizeInRpm + 0.5f - 1f / textureWidth;
	    material.SetVector("_MaskTexScaleOfs", new Vector4(scale, offset, 0, 0));
    }
}
