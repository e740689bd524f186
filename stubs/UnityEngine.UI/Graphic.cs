// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic and VertexHelper (Unity UI, not rebuilt):
// colour, material and rect of a UI element; nothing is drawn, so no mesh is built.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] protected Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] protected Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The element's own material, else the shared default UI material, as in Unity.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : Resources.Load<Material>("Default UI Material"); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        protected bool useLegacyMeshGeneration { get; set; }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>The mesh a Graphic fills; nothing is drawn here, so it holds no vertices.</summary>
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }
}
