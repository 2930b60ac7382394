// Stand-in for UnityEngine.RectTransform: anchors are taken as centred, so the anchored position is the local position.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }
    }
}
