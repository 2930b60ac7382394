/*
 * Plays one looping music track at a time, found by name in bgmClips. The first instance survives
 * scene loads and uses an AudioSource already on its object, or adds one. PauseBGM and UnPauseBGM
 * share the isPaused flag, and PlayBGM and StopBGM clear it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance;

    [SerializeField]
    private List<AudioClip> bgmClips;

    private AudioSource audioSource;
    private float volume = 1f;
    private bool isPaused;

    public float masterVolume
    {
        get
        {
            return volume;
        }
        set
        {
            // Clamped to 0..1, so 1.5 is stored as 1; before Awake only the stored value changes.
            volume = Mathf.Clamp01(value);
            if (audioSource)
            {
                audioSource.volume = volume;
            }
        }
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.loop = true;
        audioSource.volume = volume;
    }

    public void PlayBGM(string clipName)
    {
        AudioClip clip = FindClip(clipName);
        if (clip == null)
        {
            Debug.Log("BGMManager: no music named " + clipName);
            return;
        }

        isPaused = false;
        // Asking for the track already playing leaves it running from where it is.
        if (audioSource.clip == clip && audioSource.isPlaying)
        {
            return;
        }

        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.volume = volume;
        audioSource.Play();
    }

    public void PauseBGM()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Pause();
            isPaused = true;
        }
    }

    public bool UnPauseBGM()
    {
        // Returns false when nothing was paused by PauseBGM, when that pause was cleared by
        // PlayBGM or StopBGM, or when no clip is set.
        if (!isPaused || audioSource.clip == null)
        {
            return false;
        }

        audioSource.UnPause();
        isPaused = false;
        return true;
    }

    public void StopBGM()
    {
        audioSource.Stop();
        isPaused = false;
    }

    AudioClip FindClip(string clipName)
    {
        for (int i = 0; i < bgmClips.Count; i++)
        {
            if (bgmClips[i] != null && bgmClips[i].name == clipName)
            {
                return bgmClips[i];
            }
        }
        return null;
    }
}
