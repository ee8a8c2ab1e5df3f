/*
 * Plays one music track on a child AudioSource it creates, and keeps a single track alive across
 * scene loads. Init builds and sets up that source, asks MusicAssetManager for the clip, and then
 * StartMusic decides which controller stays. Controllers playing another clip are told to fade and
 * destroy themselves. If a controller already plays the same clip, the new one removes itself.
 * Update runs each frame to apply the music option, restart playback, move the volume toward zero
 * or the stored maximum, and finish a fade-and-destroy. Positions per clip name live in a static
 * map shared by all instances.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
    [Inject]
    private MusicAssetManager musicAssetManager;

    public string musicClipName;

    public bool autoInit;
    public bool savePosition;

    private bool _fade = false;
    private bool _destroyInFade = false;
    private AudioSource _music;

    public float fadeOutStep = 1f;
    public float fadeInStep = 10f;
    public float volume = 1f;
    public System.Collections.Generic.List<float> allowStartPoints = new System.Collections.Generic.List<float>();

    /// <summary>
    /// Returns a random entry of allowStartPoints, or 0 when the list is empty. Random.Range with
    /// int bounds never returns the count.
    /// </summary>
    private float startPoint
    {
        get
        {
            if (allowStartPoints.Count == 0) return 0f;
            return allowStartPoints[Random.Range(0, allowStartPoints.Count)];
        }
    }

    private float _maxVolume = 1f;
    /// <summary>
    /// Static, so positions outlive each controller and scene. Keyed by clip name, and written only
    /// when a savePosition controller finishes a fade-and-destroy.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, float> trackPositions = new System.Collections.Generic.Dictionary<string, float>();

    public AudioSource music
    {
        get
        {
            return _music;
        }
    }

    public void Awake()
    {
        if (autoInit)
        {
            Init();
        }
    }

    public void Init()
    {
        DependencyInjector.Inject(this);

        // Calling Init again while the track plays does nothing, so no second child source is
        // created.
        if (_music != null && _music.isPlaying)
        {
            return;
        }

        GameObject trackObject = new GameObject("track");
        trackObject.transform.parent = transform;

        // The component's own AudioSource, when present, is passed to AudioTools.CopyTo with this
        // new source. The settings below then override loop, volume and the rest.
        _music = trackObject.AddComponent(typeof(AudioSource)) as AudioSource;

        var source = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;

        if (source)
        {
            AudioTools.CopyTo(source, _music);
        }

        _music.loop = false;
        _music.volume = volume;
        _music.playOnAwake = false;
        // panLevel 0 makes the track 2D, and ignoreListenerPause keeps it playing while
        // AudioListener.pause is set.
        _music.panLevel = 0f;
        _music.ignoreListenerPause = true;

        if (musicClipName.Length > 0)
        {
            musicAssetManager.GetMusicFile(musicClipName, (clip) =>
            {
                _music.clip = clip;
                // StartMusic runs only once the clip is assigned, because it compares clip names
                // with other controllers.
                StartMusic();
            });
        }
        else
        {
            _music.clip = null;
            StartMusic();
        }
    }

    private void StartMusic()
    {
        bool isPlaying = false;
        // This controller is in the list too. With a non-null clip it falls in the matching branch
        // and, not yet playing, adds false.
        MusicController[] list = FindObjectsOfType(typeof(MusicController)) as MusicController[];

        foreach (MusicController item in list)
        {
            if (item.music == null) continue;

            if (!music.clip || !item.music.clip || item.music.clip.name != music.clip.name)
            {
                item.FadeInAndDestroy();
                item.DisableAudioListener();
            }
            else
            {
                isPlaying |= item.music.isPlaying;
            }
        }

        if (isPlaying)
        {
            DisableAudioListener();
            // Another controller already plays this clip, so this whole object goes and the music
            // carries on without a restart.
            DestroyImmediate(transform.gameObject);
            return;
        }

        AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        bool enabled = false;

        foreach (AudioListener l in listeners)
        {
            if (l.enabled)
            {
                enabled = true;
            }
        }

        // Replaced controllers lost their listeners above, so one is enabled or added here if none
        // is enabled anywhere.
        if (!enabled)
        {
            EnableAudioListener();
        }

        _maxVolume = _music.volume;
        // Playback starts silent, and Update raises the volume by fadeInStep per second up to this
        // stored maximum. With fadeInStep 10 and volume 1, the fade-in takes 0.1 s.
        _music.volume = 0f;

        if (_music.clip != null)
        {
            if (savePosition && trackPositions.ContainsKey(_music.clip.name))
            {
                _music.time = trackPositions[_music.clip.name];
            }
            else
            {
                _music.time = startPoint;
            }
        }

        _music.Play();
        DontDestroyOnLoad(transform.gameObject);
    }

    public void FadeOut()
    {
        _fade = true;
    }

    public void FadeInAndDestroy()
    {
        _fade = true;
        _destroyInFade = true;
    }

    public void DisableAudioListener()
    {
        var audioListener = GetComponent<AudioListener>();
        if (audioListener) audioListener.enabled = false;
        Destroy(audioListener);
    }

    public void EnableAudioListener()
    {
        var audioListener = GetComponent<AudioListener>();

        if (audioListener != null)
        {
            audioListener.enabled = true;
        }
        else
        {
            gameObject.AddComponent<AudioListener>();
        }
    }

    private void SaveTrackPosition()
    {
        if (_music && _music.clip != null && _music.clip.name.Length > 0)
        {
            if (trackPositions.ContainsKey(_music.clip.name))
            {
                trackPositions[_music.clip.name] = _music.time;
            }
            else
            {
                trackPositions.Add(_music.clip.name, _music.time);
            }
        }
    }

    private void Update()
    {
        if (_music == null)
        {
            return;
        }

        var needMute = !Options.IsMusicEnabled;
        if (_music.mute != needMute)
        {
            _music.mute = needMute;
        }

        // The source does not loop, so a stopped clip is started again here.
        if (!_music.isPlaying)
        {
            _music.Play();
        }

        if (_fade && _music.volume > 0)
        {
            // With fadeOutStep 1, a track at volume 1 reaches 0 after one second, and Mathf.Max
            // keeps it from going below 0.
            _music.volume = Mathf.Max(0, _music.volume - fadeOutStep * Time.deltaTime);
        }
        else if (!_fade && _music.volume < _maxVolume)
        {
            _music.volume = Mathf.Min(_maxVolume, _music.volume + fadeInStep * Time.deltaTime);
        }

        // Only FadeInAndDestroy sets both flags; after FadeOut alone the object stays, silent.
        if (_fade && _destroyInFade && _music.volume <= 0)
        {
            if (savePosition)
            {
                SaveTrackPosition();
            }

            DestroyImmediate(transform.gameObject);
            Resources.UnloadUnusedAssets();
        }
    }
}
