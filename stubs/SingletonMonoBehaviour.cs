// Stand-in for the SingletonMonoBehaviour<T> base class (a third-party Unity asset, not rebuilt): a
// scene singleton whose Instance is set in Awake and kept while its object is inactive.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour, ISingletonMonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance;

    public bool isSingletonObject
    {
        get { return Instance == this; }
    }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
