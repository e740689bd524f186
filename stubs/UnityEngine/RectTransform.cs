// Stand-in for UnityEngine.RectTransform (Unity engine, not rebuilt): the size and edge offsets that
// the UI sets; every object's transform is one here, as every UI object's is in Unity.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = Vector2.zero;
        [SerializeField] Vector2 m_OffsetMin = Vector2.zero;
        [SerializeField] Vector2 m_OffsetMax = Vector2.zero;

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_OffsetMin; }
            set { m_OffsetMin = value; }
        }

        public Vector2 offsetMax
        {
            get { return m_OffsetMax; }
            set { m_OffsetMax = value; }
        }
    }
}
