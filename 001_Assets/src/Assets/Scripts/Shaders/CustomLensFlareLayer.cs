/*
 * Before each cull, updates every enabled flare for the rendering camera.
 */
using UnityEngine;

[AddComponentMenu("Graphics/CustomLensFlareLayer")]
public class CustomLensFlareLayer : MonoBehaviour
{
    private void OnPreCull()
    {
        CustomLensFlare.Setup(Camera.current);
    }
}
