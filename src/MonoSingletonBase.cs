/*
 * Generic lazy singleton for MonoBehaviour types. The first read of Instance looks for an existing
 * T in the scene and, if none is found, creates a GameObject named after T and adds T to it.
 */
using UnityEngine;

/// <summary>
/// 继承MonoBehaviour的泛型单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
                       
{

	static T instance;

    /// <summary>
    /// Instance never calls Init, so each subclass must have it called.
    /// </summary>
    public abstract void Init();

    public static T Instance
    {
        get
        {
            if (instance==null)
			{
				instance=FindObjectOfType<T>();
				if (instance==null)
				{
					GameObject obj =new GameObject();
					obj.name="(Singleton)" + typeof(T).ToString();
					instance=obj.AddComponent<T>();
                    
				}
			}
            return instance;
        }
    }

}
