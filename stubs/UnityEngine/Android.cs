// Stand-in for UnityEngine's Android bridge (Unity engine, not rebuilt). There is no Java side:
// the activity object answers nothing, except that it hands ADEvent to the ad network stand-in and
// that OnExitGame closes the app, as the real activity does.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "ADEvent")
            {
                Ads.NativeAds.ADEvent((string)args[0], (string)args[1]);
            }
            else if (methodName == "OnExitGame")
            {
                Application.Quit();
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
