// Stand-in for UnityEngine.CanvasGroup: the alpha and interaction flags a UI subtree shares.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
