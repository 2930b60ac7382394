// Stand-in for UnityEngine.Collision2D and ContactPoint2D: what OnCollisionEnter2D receives about the other collider.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;

        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        public Vector2 point { get { return m_Point; } }
        public Vector2 normal { get { return m_Normal; } }
    }

    public class Collision2D
    {
        private Collider2D m_Collider;
        private Rigidbody2D m_Rigidbody;
        private ContactPoint2D[] m_Contacts;

        internal Collision2D(Collider2D collider, Rigidbody2D rigidbody, ContactPoint2D[] contacts)
        {
            m_Collider = collider;
            m_Rigidbody = rigidbody;
            m_Contacts = contacts;
        }

        public Collider2D collider { get { return m_Collider; } }

        public GameObject gameObject
        {
            get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; }
        }

        public Transform transform
        {
            get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; }
        }

        public ContactPoint2D[] contacts { get { return m_Contacts; } }
    }
}
