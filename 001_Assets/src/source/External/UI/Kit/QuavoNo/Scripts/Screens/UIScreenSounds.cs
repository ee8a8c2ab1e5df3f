/*
 * Plays a random clip from soundOnShow or soundOnHide when the UIScreen on this object starts a
 * fade, at the set volume and pitch. It polls the screen's currentAnimState every frame and acts
 * only on a change.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScreenSounds : MonoBehaviour
{
    public List<AudioClip> soundOnShow = new List<AudioClip>();
    public List<AudioClip> soundOnHide = new List<AudioClip>();

    public float volume = 1.0f;
    public float pitch = 1.0f;

    private UIScreen.ScreenAnimation _lastAnimState;

    private UIScreen _screen;

    void Start () 
    {
        _screen = gameObject.GetComponent<UIScreen>();
    }

    void Update () 
    {
        if (_screen == null)
            return;
            
        // Reacting only to changes gives one sound per transition, and a return to Default plays
        // nothing. A fast screen goes from ShowAnim back to Default within one call, so polling
        // never sees the fade and no sound plays.
        if (_lastAnimState != _screen.currentAnimState)
        {
            _lastAnimState = _screen.currentAnimState;

            if (_screen.currentAnimState == UIScreen.ScreenAnimation.ShowAnim)
                AudioTools.PlayRandomSound(soundOnShow, volume, pitch);

            if (_screen.currentAnimState == UIScreen.ScreenAnimation.HideAnim)
                AudioTools.PlayRandomSound(soundOnHide, volume, pitch);
        }
    }
}
