// Stand-in for UnityEngine.Application (Unity engine, not rebuilt): the frame rate, the data folder
// (set by the host or a test), reachability and Quit.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "runner-data");

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>The save folder; the host's --data argument or a test sets it.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Reload();
            }
        }

        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationQuit", null);
            EngineLoop.QuitRequested = true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
