using UnityEngine;

// On the race camera: a white flash at the finish close-up, fading in real time (the game is slowed or paused meanwhile).
public class ScreenFlash : MonoBehaviour
{
    public float duration = 0.5f;
    public Material flashMaterial;

    public float alpha { get; private set; }

    public void Play()
    {
        alpha = 1f;
    }

    public void ManualUpdate(float realDeltaTime)
    {
        alpha = Mathf.Max(0f, alpha - realDeltaTime / duration);
    }

    void OnPostRender()
    {
        ScreenFade.DrawOverlay(flashMaterial, new Color(1f, 1f, 1f, alpha));
    }
}
