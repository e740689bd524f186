// Stand-in for UnityEngine.Material and Shader (Unity engine, not rebuilt): nothing is drawn, so what is set is not kept.
namespace UnityEngine
{
    public class Material : Object
    {
        Material()
        {
        }

        public Material(Shader shader)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetColor(string name, Color value)
        {
        }
    }

    public class Shader : Object
    {
        Shader()
        {
        }

        public bool isSupported
        {
            get { return true; }
        }

        public static void SetGlobalFloat(string name, float value)
        {
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
        }
    }
}
