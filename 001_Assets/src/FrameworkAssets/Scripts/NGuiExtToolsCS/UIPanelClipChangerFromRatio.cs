/*
 * Sets the clip size of the sibling UIPanel once, in Awake, choosing one of the inspector size
 * fields by the aspect ratio that the injected AspectRatioManager reports. Only the z and w
 * components of the clip range are replaced; the first two are kept as they were. A ratio that
 * matches none of the listed cases falls back to ar_default_size.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIPanelClipChangerFromRatio : MonoBehaviour
{
	[Inject]
    private AspectRatioManager _aspectRatioManager;

    private UIPanel _uiPanel;
    /// <summary>
    /// Fetches the UIPanel on first use; RequireComponent ensures one is present on the object.
    /// </summary>
    private UIPanel uiPanel
    {
        get
        {
            if (_uiPanel == null)
            {
                _uiPanel = GetComponent<UIPanel>();
            }

            return _uiPanel;
        }
    }
	
	/// <summary>
	/// Every size starts at 2048 by 2048, so a panel keeps that clip size for any ratio whose field
	/// has not been changed in the inspector.
	/// </summary>
	public Vector2 ar_default_size = new Vector2( 2048, 2048 );
    public Vector2 ar_16_9_size = new Vector2( 2048, 2048 );
	public Vector2 ar_16_10_size = new Vector2( 2048, 2048 );
    public Vector2 ar_4_3_size = new Vector2( 2048, 2048 );
    public Vector2 ar_3_2_size = new Vector2( 2048, 2048 );

    public Vector2 ar_WVGA_800_480_size = new Vector2( 2048, 2048 );
    public Vector2 ar_FWVGA_854_480_size = new Vector2( 2048, 2048 );
    public Vector2 ar_WSVGA_1024_600_size = new Vector2( 2048, 2048 );
    public Vector2 ar_WXGA_1280_800_size = new Vector2( 2048, 2048 );

    private void Awake()
    {
		// Injection must come first because _aspectRatioManager is read right after it; without it
		// the ratio checks below have no manager to ask.
		DependencyInjector.Inject( this );
        
        // The Vector4 is a copy, so the edits below only take effect when it is assigned back to
        // the panel at the end.
        Vector4 clipRange = uiPanel.clipRange;

        if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_16_9 )
        {
            clipRange.z = ar_16_9_size.x;
            clipRange.w = ar_16_9_size.y;
        }
		else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_16_10 )
        {
			clipRange.z = ar_16_10_size.x;
            clipRange.w = ar_16_10_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_4_3 )
        {
            clipRange.z = ar_4_3_size.x;
            clipRange.w = ar_4_3_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_3_2 )
        {
            clipRange.z = ar_3_2_size.x;
            clipRange.w = ar_3_2_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_WVGA_800_480 )
        {
            clipRange.z = ar_WVGA_800_480_size.x;
            clipRange.w = ar_WVGA_800_480_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_FWVGA_854_480 )
        {
            clipRange.z = ar_FWVGA_854_480_size.x;
            clipRange.w = ar_FWVGA_854_480_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_WSVGA_1024_600 )
        {
            clipRange.z = ar_WSVGA_1024_600_size.x;
            clipRange.w = ar_WSVGA_1024_600_size.y;
        }
        else if ( _aspectRatioManager.aspectRatio == AspectRatioManager.AspectRatio.Ar_WXGA_1280_800 )
        {
            clipRange.z = ar_WXGA_1280_800_size.x;
            clipRange.w = ar_WXGA_1280_800_size.y;
        }
        else
        {
            clipRange.z = ar_default_size.x;
            clipRange.w = ar_default_size.y;
        }
        
        uiPanel.clipRange = clipRange;
    }
}
