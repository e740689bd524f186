// Stand-in for UnityEngine.RenderSettings (Unity engine, not rebuilt): the scene's fog settings; nothing is drawn.
namespace UnityEngine
{
    public static class RenderSettings
    {
        static RenderSettings()
        {
            EngineLoop.Resetting += SetDefaults;
            SetDefaults();
        }

        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }

        static void SetDefaults()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
