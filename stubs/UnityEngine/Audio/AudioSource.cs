// Stand-in for UnityEngine.AudioClip and AudioSource: play state and volume, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float m_Length;

        public float length
        {
            get { return m_Length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Position;
        private float m_ResumedAt;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null)
                    return false;
                return m_Loop || Elapsed() < m_Clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_Position = 0f;
            m_ResumedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Position = 0f;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused)
                return;
            m_Position = Elapsed();
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused)
                return;
            m_Paused = false;
            m_ResumedAt = Time.realtimeSinceStartup;
        }

        private float Elapsed()
        {
            return m_Paused ? m_Position : m_Position + (Time.realtimeSinceStartup - m_ResumedAt);
        }
    }
}
