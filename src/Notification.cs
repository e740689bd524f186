/*
 * Singleton whose Init keeps its object across scene loads and renames it, then returns early when
 * the build setting turns iOS push notifications off.
 */
using UnityEngine;

public class Notification : MonoSingletonBase<Notification>
{
    string[] noti_Keys = new string[] { "Notification1", "Notification2", "Notification3" };

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "Notification";

        if (!BuildSetting.Instance.isOpenPushNotificationIOS)
        {
            return;
        }

    }

    void OnApplicationPause(bool paused)
    {

    }

}
