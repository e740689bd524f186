// Stand-in for UnityEngine.UI.ToggleGroup (Unity UI, not rebuilt): of the toggles that name this group, turning one on turns the others off; unless switching off is allowed, the one that is on stays on when clicked.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in transform.root.GetComponentsInChildren<Toggle>(true))
            {
                if (other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
