// Stand-in for UnityEngine.Rigidbody2D: a body of mass 1 without gravity, moved by Physics2D each fixed step.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 m_Velocity;
        private float m_AngularVelocity;
        private float m_Drag;
        private bool m_IsKinematic;
        private Vector2 m_Force;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value < 0f ? 0f : value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic)
                return;
            if (mode == ForceMode2D.Impulse)
                m_Velocity += force;
            else
                m_Force += force;
        }

        internal Vector2 TakeForce()
        {
            Vector2 force = m_Force;
            m_Force = Vector2.zero;
            return force;
        }
    }
}
