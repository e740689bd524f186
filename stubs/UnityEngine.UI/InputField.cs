// Stand-in for UnityEngine.UI.InputField (Unity UI, not rebuilt): the text the player typed.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
