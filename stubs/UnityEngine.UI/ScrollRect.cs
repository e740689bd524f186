// Stand-in for UnityEngine.UI.ScrollRect (Unity UI, not rebuilt): the panels only hold a reference
// to it; nothing of it is called.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
    }
}
