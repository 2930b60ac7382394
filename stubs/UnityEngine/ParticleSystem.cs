// Stand-in for UnityEngine.ParticleSystem: play state and a count of the particles emitted, nothing drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private int m_ParticleCount;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public int particleCount
        {
            get { return m_ParticleCount; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
                system.m_Playing = true;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
                system.m_Playing = false;
        }

        /// <summary>
        /// Particles never expire here and Simulate ignores t; in Unity particles leave when their
        /// lifetime ends and particleCount drops.
        /// </summary>
        public void Emit(int count)
        {
            if (count > 0)
                m_ParticleCount += count;
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (restart)
                    system.m_ParticleCount = 0;
                system.m_Playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
