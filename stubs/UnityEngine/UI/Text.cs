// Stand-in for UnityEngine.UI.Text: the string and font it would show.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private string m_Text = "";

        public Font font
        {
            get => m_Font;
            set => m_Font = value;
        }

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
