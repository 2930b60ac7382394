/*
 * Plays sound effects by name through a fixed ring of AudioSources on its own object. The first
 * instance survives scene loads and builds channelCount sources in Awake. PlaySFX takes the next
 * source in turn, so with 8 channels the ninth sound cuts off the first. SFXStop mutes and
 * silences every source until SFXStart is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField]
    private List<AudioClip> sfxClips;
    [SerializeField]
    private string buttonClickSFX = "Click_Electronic_06";
    [SerializeField]
    private int channelCount = 8;
    [SerializeField]
    [Range(0f, 1f)]
    private float sfxVolume = 1f;

    private AudioSource[] channels;
    private int nextChannel;
    private bool isSFXOn = true;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        // At least one channel, even when channelCount is 0 or negative.
        channels = new AudioSource[Mathf.Max(1, channelCount)];
        for (int i = 0; i < channels.Length; i++)
        {
            channels[i] = gameObject.AddComponent<AudioSource>();
            channels[i].loop = false;
        }
    }

    public static void PlayButtonClick()
    {
        if (Instance != null)
        {
            Instance.PlaySFX(Instance.buttonClickSFX);
        }
    }

    public void PlaySFX(string clipName)
    {
        if (!isSFXOn)
        {
            return;
        }

        AudioClip clip = FindClip(clipName);
        if (clip == null)
        {
            Debug.Log("AudioManager: no sound named " + clipName);
            return;
        }

        AudioSource source = channels[nextChannel];
        nextChannel = (nextChannel + 1) % channels.Length;

        source.Stop();
        source.clip = clip;
        // Volume is applied on each play, so a change to sfxVolume takes effect from the next
        // sound.
        source.volume = sfxVolume;
        source.Play();
    }

    public void SFXStart()
    {
        isSFXOn = true;
    }

    public void SFXStop()
    {
        isSFXOn = false;
        foreach (AudioSource source in channels)
        {
            source.Stop();
        }
    }

    AudioClip FindClip(string clipName)
    {
        // Linear search by exact name; the first match wins, and null entries are passed over.
        for (int i = 0; i < sfxClips.Count; i++)
        {
            if (sfxClips[i] != null && sfxClips[i].name == clipName)
            {
                return sfxClips[i];
            }
        }
        return null;
    }
}
