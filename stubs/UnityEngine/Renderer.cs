// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (Unity engine, not rebuilt): nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_Materials = new Material[0];
        [SerializeField]
        ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField]
        bool m_ReceiveShadows = true;
        [SerializeField]
        MotionVectorGenerationMode m_MotionVectors = MotionVectorGenerationMode.Object;
        [SerializeField]
        LightProbeUsage m_LightProbeUsage = LightProbeUsage.BlendProbes;
        [SerializeField]
        ReflectionProbeUsage m_ReflectionProbeUsage = ReflectionProbeUsage.BlendProbes;

        /// <summary>The first material, shared with every renderer that uses it; null when none is set.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public ShadowCastingMode shadowCastingMode
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        public bool receiveShadows
        {
            get { return m_ReceiveShadows; }
            set { m_ReceiveShadows = value; }
        }

        public MotionVectorGenerationMode motionVectorGenerationMode
        {
            get { return m_MotionVectors; }
            set { m_MotionVectors = value; }
        }

        public LightProbeUsage lightProbeUsage
        {
            get { return m_LightProbeUsage; }
            set { m_LightProbeUsage = value; }
        }

        public ReflectionProbeUsage reflectionProbeUsage
        {
            get { return m_ReflectionProbeUsage; }
            set { m_ReflectionProbeUsage = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public enum MotionVectorGenerationMode
    {
        Object = 1,
        ForceNoMotion = 2
    }
}
