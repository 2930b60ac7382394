// Stand-in for UnityEngine.Collider2D, CircleCollider2D and BoxCollider2D: circles and axis-aligned boxes.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        private bool m_IsTrigger;
        private Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// Half extents here ignore the transform's rotation, so a rotated box keeps the
        /// axis-aligned bounds of its unrotated size, while Unity's bounds enclose the rotated box.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector2 half = WorldHalfExtents();
                return new Bounds(WorldCenter(), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        internal Vector2 WorldCenter()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 local = new Vector3(m_Offset.x * scale.x, m_Offset.y * scale.y, 0f);
            Vector3 world = t.position + t.rotation * local;
            return new Vector2(world.x, world.y);
        }

        internal abstract Vector2 WorldHalfExtents();
    }

    public class CircleCollider2D : Collider2D
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }

        internal override Vector2 WorldHalfExtents()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector2 WorldHalfExtents()
        {
            Vector3 scale = transform.lossyScale;
            return new Vector2(Mathf.Abs(m_Size.x * scale.x) * 0.5f, Mathf.Abs(m_Size.y * scale.y) * 0.5f);
        }
    }
}
