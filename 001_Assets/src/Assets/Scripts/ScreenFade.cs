/*
 * A fade driven frame by frame: Update ramps alpha between 0 and 1 over fadeTime in the direction
 * state gives, and OnPostRender draws a black overlay of that alpha after the camera renders.
 * Listeners hear when black is reached, when a reveal passes half, and when it ends.
 */
using System;
using UnityEngine;

// On the main camera: StartEffect(true) fades the picture to black and holds it (FadeWait) until StartUnfadeEffect;
// StartEffect(false) reveals the scene from black (the races, once the loading screen is hidden).
public class ScreenFade : MonoBehaviour
{
    public interface Listener
    {
        void onSceneFaded();
        void onSceneHalfUnFaded();
        void onSceneUnFaded();
    }

    public enum State { None, FadeIn, FadeWait, FadeOut }

    /// <summary>
    /// Seconds for a full ramp between 0 and 1.
    /// </summary>
    public float fadeTime = 0.3f;
    public Material fadeMaterial;
    /// <summary>
    /// When set, this is called in place of the listener's onSceneFaded; the listener still gets
    /// both unfade calls.
    /// </summary>
    public Action onFadedCallback;

    private Listener _listener;

    public State state { get; private set; }
    public float alpha { get; private set; }

    public void setListener(Listener listener)
    {
        _listener = listener;
    }

    /// <summary>
    /// A fade to black starts from the current alpha, while a reveal always restarts from full
    /// black.
    /// </summary>
    public void StartEffect(bool fadeToBlack = false)
    {
        if (!fadeToBlack)
            alpha = 1f;
        state = fadeToBlack ? State.FadeIn : State.FadeOut;
    }

    public void StartUnfadeEffect()
    {
        // Does nothing unless the screen is fading to black or held there.
        if (state == State.FadeIn || state == State.FadeWait)
            state = State.FadeOut;
    }

    void Update()
    {
        // With fadeTime 0.3 and a 60 fps frame of about 0.0167 s, step is about 0.056, so a full
        // ramp takes about 18 frames.
        float step = Time.deltaTime / fadeTime;
        if (state == State.FadeIn)
        {
            alpha = Mathf.Min(1f, alpha + step);
            if (alpha >= 1f)
            {
                state = State.FadeWait;
                if (onFadedCallback != null)
                    onFadedCallback();
                else if (_listener != null)
                    _listener.onSceneFaded();
            }
        }
        else if (state == State.FadeOut)
        {
            // The half-way call fires once, on the frame alpha crosses 0.5 from above.
            bool wasOverHalf = alpha > 0.5f;
            alpha = Mathf.Max(0f, alpha - step);
            if (wasOverHalf && alpha <= 0.5f && _listener != null)
                _listener.onSceneHalfUnFaded();
            if (alpha <= 0f)
            {
                state = State.None;
                if (_listener != null)
                    _listener.onSceneUnFaded();
            }
        }
    }

    void OnPostRender()
    {
        DrawOverlay(fadeMaterial, new Color(0f, 0f, 0f, alpha));
    }

    // Draws a full-screen quad of the given colour with the material (an unlit transparent one).
    public static void DrawOverlay(Material material, Color color)
    {
        // At alpha 0 nothing is drawn, so a finished fade costs no draw pass.
        if (material == null || color.a <= 0f)
            return;
        material.color = color;
        material.SetPass(0);
        GL.PushMatrix();
        // LoadOrtho maps 0..1 on both axes to the whole viewport, so the unit quad covers the
        // screen.
        GL.LoadOrtho();
        GL.Begin(GL.QUADS);
        GL.Vertex3(0f, 0f, 0f);
        GL.Vertex3(0f, 1f, 0f);
        GL.Vertex3(1f, 1f, 0f);
        GL.Vertex3(1f, 0f, 0f);
        GL.End();
        GL.PopMatrix();
    }
}
