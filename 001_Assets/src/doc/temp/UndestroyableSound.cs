using UnityEngine;

public class UndestroyableSound : MonoBehaviour
{
    // Audio clip to play.
    public AudioClip sound;

    // Volume of the sound.
    public float volume = 1.0f;
    // Should the sound be played on object wake.
    public bool playOnAwake = true;
    // Should the sound be looped.
    public bool loop = false;
    // Is the sound like 2D.
    public bool like2D = true;
    // destroys the sound once it is done playing.
    // If not set the sound object needs to be manually destroyed.
    public bool destroyAfterPlay = true;

    // Actual audio source to play sound with.
    private AudioSource _source;

    private AudioListener _listener;

    private bool _wasPlaying;

    public bool isPlaying
    {
        get
        {
            return _source && _source.isPlaying;
        }
    }

    // Creates the audio source.
    void Start()
    {
        if (!_source)
        {
            // A source is added only once, even if Start runs again.
            _source = gameObject.AddComponent<AudioSource>();
        }

        // Configure source.
        _source.clip = sound;
        _source.loop = loop;
        _source.volume = volume;
        if (like2D)
        {
            // A pan level of 0 makes the source play without 3D positioning.
            _source.panLevel = 0;
        }

        // Play sound.
        if (playOnAwake)
        {
            Play();
        }

        // Keeps the object alive across scene loads, so it only goes away through Update or a
        // manual destroy.
        DontDestroyOnLoad(gameObject);
    }

    public void Play()
    {
        if (_source)
        {
            if (Options.IsSoundEnabled) _source.Play();
            // Set even when sound is disabled. In that case isPlaying stays false, and Update
            // destroys the object on the next frame.
            _wasPlaying = true;
        }
    }

    public void Stop()
    {
        if (_source)
        {
            _source.Stop();
        }
    }

    void Update()
    {
        if (!isPlaying && _wasPlaying && destroyAfterPlay)
        {
            // A looping clip keeps isPlaying true, so it is never removed here.
            DestroyImmediate(gameObject);
        }
    }

    // Helper function to play a sound.
    public static GameObject PlaySound(AudioClip sound, float volume = 1f)
    {
        // sound must not be null. Playback starts in Start, on a later frame, not during this
        // call.
        GameObject undestoyableSoundObj  = new GameObject("UndestroyableSound_" + sound.name);
        UndestroyableSound undestroyableSound = undestoyableSoundObj.AddComponent<UndestroyableSound>();
        undestroyableSound.sound = sound;
        undestroyableSound.volume = volume;
        return undestoyableSoundObj;
    }
}
