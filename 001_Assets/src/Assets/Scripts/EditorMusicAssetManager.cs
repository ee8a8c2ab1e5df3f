/*
 * Loads a music clip synchronously from Assets/sounds/Music by name. A missing clip is logged as
 * an error, and the callback still receives null.
 */
using System.Collections;
using UnityEngine;

public class EditorMusicAssetManager : MusicAssetManager
{
    protected override IEnumerator LoadMusicFile(string name, System.Action<AudioClip> callback)
    {
        var clip = Resources.LoadAssetAtPath("Assets/sounds/Music/" + name + ".mp3", typeof(AudioClip)) as AudioClip;
        if (clip == null)
        {
            Debug.LogError("Can't find audio clip for '" + name + "'");
        }
        callback(clip);
        yield return null;
    }
}
