// Stand-in for UnityEngine.UI.Image (Unity UI, not rebuilt): the sprite and fill amount the game sets.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rect to the sprite's pixels; the placeholder sprites here have none, so the rect keeps its size.</summary>
        public virtual void SetNativeSize()
        {
        }
    }
}
