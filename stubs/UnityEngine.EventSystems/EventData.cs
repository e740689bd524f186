// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (Unity UI, not rebuilt):
// what a handler receives; the pointer's screen position.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }
}
