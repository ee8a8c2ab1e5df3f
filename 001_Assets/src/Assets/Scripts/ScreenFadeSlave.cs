using UnityEngine;

// On a stereoscopic eye camera: draws the fade of the main camera's ScreenFade.
public class ScreenFadeSlave : MonoBehaviour
{
    public ScreenFade master;

    void OnPostRender()
    {
        if (master != null)
            ScreenFade.DrawOverlay(master.fadeMaterial, new Color(0f, 0f, 0f, master.alpha));
    }
}
