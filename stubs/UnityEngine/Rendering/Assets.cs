// Stand-in for UnityEngine.Sprite, Material and Font: assets without pixels; the host creates blank ones.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private Vector2 m_MainTextureOffset;
        private Vector2 m_MainTextureScale = Vector2.one;

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }

        public Vector2 mainTextureScale
        {
            get { return m_MainTextureScale; }
            set { m_MainTextureScale = value; }
        }
    }

    public class Font : Object
    {
    }
}
