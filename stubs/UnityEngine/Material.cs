// Stand-in for UnityEngine.Material and Shader (Unity engine, not rebuilt): they keep what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField]
        Shader m_Shader;

        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();

        static Shader()
        {
            EngineLoop.Resetting += () =>
            {
                globalFloats.Clear();
                globalVectors.Clear();
            };
        }

        Shader()
        {
        }

        public bool isSupported
        {
            get { return true; }
        }

        public static void SetGlobalFloat(string name, float value)
        {
            globalFloats[name] = value;
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
            globalVectors[name] = value;
        }
    }
}
