// Stand-in for UnityEngine.Sprite (Unity engine, not rebuilt): a named image asset; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite()
        {
        }
    }
}
