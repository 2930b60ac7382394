// Stand-in for UnityEngine.UI.ScrollRect: a scroll view the scripts only switch on and off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
