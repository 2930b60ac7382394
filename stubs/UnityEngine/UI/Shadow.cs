// Stand-in for UnityEngine.UI.Shadow and Outline: the effect colour of a text's shadow or outline.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get => m_EffectColor;
            set => m_EffectColor = value;
        }
    }

    public class Outline : Shadow
    {
    }
}
