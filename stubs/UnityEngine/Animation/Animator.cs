// Stand-in for UnityEngine.Animator and AnimatorStateInfo: the current state and a normalized time growing by speed a second.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private float m_NormalizedTime;

        internal AnimatorStateInfo(float normalizedTime)
        {
            m_NormalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode { get; set; }

        private float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time;

        private float m_Speed = 1f;
        private string m_State;
        private bool m_Started;
        private float m_StartTime;
        private float m_StartNormalizedTime;

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Rebase();
                m_Speed = value;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_Started && m_State == stateName)
                    return;
                normalizedTime = 0f;
            }
            m_State = stateName;
            m_Started = true;
            m_StartTime = Now;
            m_StartNormalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(NormalizedTime());
        }

        // the state machine restarts from its default state each time the animator is enabled
        private void OnEnable()
        {
            m_State = null;
            m_Started = true;
            m_StartTime = Now;
            m_StartNormalizedTime = 0f;
        }

        private float NormalizedTime()
        {
            if (!m_Started)
            {
                m_Started = true;
                m_StartTime = Now;
                m_StartNormalizedTime = 0f;
            }
            // Grows by speed per second whatever the state, as if every clip lasted one second;
            // Unity divides by the clip's length, and the layer index is ignored here.
            return m_StartNormalizedTime + (Now - m_StartTime) * m_Speed;
        }

        private void Rebase()
        {
            m_StartNormalizedTime = NormalizedTime();
            m_StartTime = Now;
        }
    }
}
