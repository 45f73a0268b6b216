/*
 * Plays the game's sounds by name: PlaySound2D picks a clip of the named group from the
 * SoundLibrary, PlayAmbient plays a looping track from the AmbientLibrary or the MusicLibrary.
 * An unknown name plays nothing. Like GameManager it keeps one Instance across scenes.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Ambient is the only channel, and SetVolume's switch handles only that case.
    /// </summary>
    public enum AudioChannel { Ambient }

    public static AudioManager Instance;

    public float ambientVolume = 1f;
    public float fadeOutTime = 1f;

    private SoundLibrary soundLibrary;
    private AmbientLibrary ambientLibrary;
    private MusicLibrary musicLibrary;
    private AudioSource sfx2DSource;
    private AudioSource ambientSource;
    private Coroutine fadeCoroutine;

    void Awake()
    {
        // A second AudioManager, such as one built when MainMenu loads again, destroys itself. It
        // returns before taking Instance, so the first copy keeps its libraries and sources.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        soundLibrary = GetComponent<SoundLibrary>();
        ambientLibrary = GetComponent<AmbientLibrary>();
        musicLibrary = GetComponent<MusicLibrary>();

        // Two child sources are used: one plays overlapping one-shots, and the other loops a
        // single ambient or music clip.
        GameObject sfx2D = new GameObject("2D sfx source");
        sfx2D.transform.parent = transform;
        sfx2DSource = sfx2D.AddComponent<AudioSource>();

        GameObject ambient = new GameObject("Ambient source");
        ambient.transform.parent = transform;
        ambientSource = ambient.AddComponent<AudioSource>();
        ambientSource.loop = true;
    }

    public void PlaySound2D(string soundName)
    {
        AudioClip clip = soundLibrary.GetClipFromName(soundName);
        if (clip != null)
        {
            sfx2DSource.PlayOneShot(clip);
        }
    }

    public void PlayAmbient(string trackName, float fadeDuration)
    {
        // The ambient library is searched first, so if both libraries hold the same name, the
        // ambient clip wins.
        AudioClip clip = ambientLibrary.GetClipFromName(trackName);
        if (clip == null)
        {
            clip = musicLibrary.GetClipFromName(trackName);
        }
        if (clip == null)
        {
            return;
        }

        ambientSource.clip = clip;
        ambientSource.Play();
        // The clip restarts from silence and fades up to the full ambient volume.
        FadeAmbient(0f, 1f, fadeDuration, false);
    }

    public void FadeOutAmbient()
    {
        FadeAmbient(1f, 0f, fadeOutTime, true);
    }

    public void SetVolume(float volume, AudioChannel channel)
    {
        switch (channel)
        {
            case AudioChannel.Ambient:
                ambientVolume = volume;
                ambientSource.volume = volume;
                break;
        }
    }

    void FadeAmbient(float from, float to, float duration, bool stop)
    {
        // Any running fade is stopped so that two coroutines never write the volume at once. A
        // fade-in started during a fade-out cancels that fade-out's Stop call.
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(Fade(from, to, duration, stop));
    }

    // The fade scales the ambient volume, so a channel set to 0 stays silent throughout.
    IEnumerator Fade(float from, float to, float duration, bool stop)
    {
        float timeStartLerp = Time.time;
        float fadeComplete = 0f;
        // A duration of 0 or less skips the loop and sets the final volume at once. Example: with
        // duration 1 and ambientVolume 0.5, at 0.4 s the volume is Lerp(0,1,0.4)×0.5 = 0.2.
        while (fadeComplete < 1f && duration > 0f)
        {
            fadeComplete = (Time.time - timeStartLerp) / duration;
            ambientSource.volume = Mathf.Lerp(from, to, fadeComplete) * ambientVolume;
            yield return null;
        }
        // On the last pass fadeComplete can go past 1, so the exact end volume is set here.
        ambientSource.volume = to * ambientVolume;
        if (stop)
        {
            ambientSource.Stop();
        }
        fadeCoroutine = null;
    }
}
