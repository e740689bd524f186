// Stand-in for UnityEngine.Mesh, MeshFilter and CombineInstance (Unity engine, not rebuilt): meshes hold no geometry here.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Mesh()
        {
        }

        /// <summary>There is no geometry to merge: nothing is drawn.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }
}
