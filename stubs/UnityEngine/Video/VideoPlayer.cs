// Stand-in for UnityEngine.Video.VideoClip and VideoPlayer: the clip shown and the audio sources it feeds, no picture.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    /// <summary>
    /// Only stores the clip and per-track audio sources, whereas Unity's player also decodes and
    /// plays.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        private VideoClip m_Clip;
        private List<AudioSource> m_AudioSources = new List<AudioSource>();

        public VideoClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            while (m_AudioSources.Count <= trackIndex)
                m_AudioSources.Add(null);
            m_AudioSources[trackIndex] = source;
        }

        public AudioSource GetTargetAudioSource(ushort trackIndex)
        {
            return trackIndex < m_AudioSources.Count ? m_AudioSources[trackIndex] : null;
        }
    }
}
