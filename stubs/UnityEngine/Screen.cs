// Stand-in for UnityEngine.Screen and UnityEngine.SystemInfo (Unity engine, not rebuilt): a fixed
// portrait phone screen and a plain device, whose id is kept in the save folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout { get; set; }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static bool supportsImageEffects
        {
            get { return true; }
        }

        public static string processorType
        {
            get { return "headless"; }
        }

        public static int processorCount
        {
            get { return System.Environment.ProcessorCount; }
        }

        public static int graphicsShaderLevel
        {
            get { return 30; }
        }

        public static int graphicsMemorySize
        {
            get { return 1024; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "none"; }
        }

        public static string graphicsDeviceName
        {
            get { return "none"; }
        }

        /// <summary>Made once per save folder and kept in it, so each save folder is its own device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }

        public static string deviceName
        {
            get { return "headless"; }
        }
    }
}
