// Stand-in for UnityEngine.UI.InputField (Unity UI, not rebuilt): the text the player typed,
// shown in its text component as Unity's field shows it.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Text m_TextComponent;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
            }
        }
    }
}
