using UnityEngine;

/// <summary>
/// Switches of this build, loaded from the Resources asset "BuildSetting". The platform callbacks
/// may change them at run time.
/// </summary>
public class BuildSetting : ScriptableObject
{
    private static BuildSetting _instance = null;

    public static BuildSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BuildSetting>("BuildSetting");
            }
            return _instance;
        }
    }

    public bool freeGet = false;
    public bool adDefaultEnable = false;
    public bool isOpenFreeAdvertise = false;
    public bool isOpenPushNotificationIOS = false;
    public bool isOpenRedPack = false;
    public bool showCompanyInfo = false;
    public bool showMoreGame = false;
    public AdChannelsType adChannel = AdChannelsType.None;
}
