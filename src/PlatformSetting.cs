/*
 * Keeps the platform, channel and pay-version types and a set of feature flags, and receives most
 * of them as one string argument through public setters, the shape that SendMessage delivers to an
 * object by name. Each setter parses its string with bool.Parse or int.Parse and writes the value
 * to its own fields, to PlayerData, to KeyValueToolData or to BuildSetting; some do more than one
 * of these. Awake publishes the static Instance and keeps the object across scenes under a fixed
 * name. Init reads the saved enum names back from PlayerData and fills defaults, so PlayerData
 * must exist before it runs. Several methods call methods on the current Android activity.
 */
using UnityEngine;

public class PlatformSetting : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so it points to the last PlatformSetting that woke; the setters write through
    /// it.
    /// </summary>
    public static PlatformSetting Instance;
    private PlatformItemType platformType;
    private ChannelItemType channelType;
    private PayVersionItemType payVersionType;
    private bool showMoreGame;
    private bool showAboutInfo;
    private string companyName;
    private string telephoneNumber;
    private string appName;
    private bool isATypeBag;
    private bool isBTypeBag;
    private bool isCTypeBag;
    private string payButtonText;
    private bool isShowedChangXiangGift;
    private bool isPopUpChangXiangGift;
    /// <summary>
    /// Starts empty rather than null, so ChannelID is readable before SetChannelID runs.
    /// </summary>
    private string channelID = string.Empty;

    public void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // The fixed name lets messages addressed to "PlatformSetting" reach this object after
        // scene loads.
        gameObject.name = "PlatformSetting";
    }

    public PlatformItemType PlatformType
    {
        get { return platformType; }
        set { platformType = value; }
    }

    public ChannelItemType ChannelType
    {
        get { return channelType; }
        set { channelType = value; }
    }

    public PayVersionItemType PayVersionType
    {
        get { return payVersionType; }
        set { payVersionType = value; }
    }

    public bool ShowMoreGame
    {
        get { return showMoreGame; }
        set { showMoreGame = value; }
    }

    public bool ShowAboutInfo
    {
        get {  return showAboutInfo; }
        set  { showAboutInfo = value; }
    }

    public string CompanyName
    {
        get { return companyName; }
        set { companyName = value; }
    }

    public string TelephoneNumber
    {
        get { return telephoneNumber; }
        set { telephoneNumber = value; }
    }

    public string AppName
    {
        get { return appName; }
        set { appName = value;  }
    }

    public string ChannelID
    {
        get { return channelID; }
        set { channelID = value; }
    }

    public void Init()
    {
        // Enum.Parse reads the strings that SetPlatformType and its siblings saved with ToString,
        // so the saved text must be a member name or a number; any other text throws.
        PlatformType = (PlatformItemType)System.Enum.Parse(typeof(PlatformItemType), PlayerData.Instance.GetPlatformType());
        ChannelType = (ChannelItemType)System.Enum.Parse(typeof(ChannelItemType), PlayerData.Instance.GetChannelType());
        PayVersionType = (PayVersionItemType)System.Enum.Parse(typeof(PayVersionItemType), PlayerData.Instance.GetPayVersionType());
        // These defaults hold until the matching setters run; Init overwrites values those setters
        // set before it.
        ShowMoreGame = false;
        ShowAboutInfo = false;
        CompanyName = "Example Studio Co.";
        TelephoneNumber = "000-00000000";
        AppName = "热血竞赛";
        // Ads are initialised last, after the type fields are filled.
        ADInterface.Instance.Init();
    }

    public void SetPlatformType(string result)
    {
        // The incoming string is the enum's numeric value. The cast accepts numbers with no named
        // member, and ToString then yields the number text, e.g. "7", which Enum.Parse in Init
        // still accepts.
        PlatformItemType _type = (PlatformItemType)(int.Parse(result));
        print("PlatformType: " + _type.ToString());
        Instance.PlatformType = _type;
        // The name is saved rather than the number, so Init can parse it back by name.
        PlayerData.Instance.SetPlatformType(_type.ToString());
    }

    public void SetChannelType(string result)
    {
        ChannelItemType _type = (ChannelItemType)(int.Parse(result));
        print("ChannelType: " + _type.ToString());
        Instance.ChannelType = _type;
        PlayerData.Instance.SetChannelType(_type.ToString());
    }

    public void SetPayVersionType(string result)
    {
        PayVersionItemType _type = (PayVersionItemType)(int.Parse(result));
        print("PayVersionType: " + _type.ToString());
        Instance.PayVersionType = _type;
        PlayerData.Instance.SetPayVersionType(_type.ToString());
    }

    public void SetShowMoreGame(string result)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws FormatException on
        // anything else, such as "1".
        bool _bool = bool.Parse(result);
        print("ShowMoreGame: " + _bool.ToString());
        // This flag lives only in memory; Init resets it to false.
        Instance.ShowMoreGame = _bool;
    }

    public void SetShowAboutInfo(string result)
    {
        bool _bool = bool.Parse(result);
        print("ShowAboutInfo: " + _bool.ToString());
        Instance.ShowAboutInfo = _bool;
    }

    public void SetCompanyName(string result)
    {
        print("CompanyName: " + result);
        // Stored as given, with no check for null or empty text.
        Instance.CompanyName = result;
    }

    public void SetTelephoneNumber(string result)
    {
        print("TelephoneNumber: " + result);
        Instance.TelephoneNumber = result;
    }

    public void SetAppName(string result)
    {
        print("AppName: " + result);
        Instance.AppName = result;
    }

    public void ExitGame()
    {
        // Works only in the Android player: it fetches the current activity through UnityPlayer
        // and calls its OnExitGame method by name.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("OnExitGame");
    }

    public void AboutInfo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("OnAboutInfo");
    }

    public void ShowToast(string message)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShowToast", message);
    }

    /// <summary>
    /// Together with the B and C bags, kept in memory and also saved by the matching Set...BagState
    /// setter.
    /// </summary>
    public bool IsATypeBag
    {
        get { return isATypeBag; }
        set { isATypeBag = value; }
    }

    public bool IsBTypeBag
    {
        get { return isBTypeBag; }
        set {  isBTypeBag = value; }
    }

    public bool IsCTypeBag
    {
        get { return isCTypeBag; }
        set { isCTypeBag = value; }
    }

    public void SetATypeBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("AType: " + _bool.ToString());
        // Writes both the in-memory flag and PlayerData, so the property and the saved state stay
        // equal after this call.
        Instance.IsATypeBag = _bool;
        PlayerData.Instance.SetIsATypeBagState(_bool);
    }

    public void SetBTypeBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("BType: " + _bool.ToString());
        Instance.IsBTypeBag = _bool;
        PlayerData.Instance.SetIsBTypeBagState(_bool);
    }

    public void SetCTypeBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("CType: " + _bool.ToString());
        Instance.IsCTypeBag = _bool;
        PlayerData.Instance.SetIsCTypeBagState(_bool);
    }

    public void SetATypeBagPayCode(string payCode)
    {
        // int.Parse throws on non-numeric or out-of-range text, so a bad pay code stops here
        // before PlayerData changes.
        int _int = int.Parse(payCode);
        print("ATypeBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetATypeBagPayCode(_int);
    }

    public void SetBTypeBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("BTypeBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetBTypeBagPayCode(_int);
    }

    public void SetCTypeBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("CTypeBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetCTypeBagPayCode(_int);
    }

    /// <summary>
    /// Unlike the A, B and C bags, this and the following bag states have no local field; only
    /// PlayerData holds them.
    /// </summary>
    public void SetPassTypeBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("PassType: " + _bool.ToString());
        PlayerData.Instance.SetIsPassBagState(_bool);
    }

    public void SetPassBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("PassBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetPasseBagPayCode(_int);
    }

    public void SetCheckPointBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("CheckPointBag: " + _bool.ToString());
        PlayerData.Instance.SetIsCheckPointBagState(_bool);
    }

    public void SetCheckPointBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("CheckPointBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetCheckPointBagPayCode(_int);
    }

    public void SetCharacterBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("CharacterBag: " + _bool.ToString());
        PlayerData.Instance.SetIsCharacterBagState(_bool);
    }

    public void SetCharacterBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("CharacterBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetCharacterBagPayCode(_int);
    }

    public void SetBuildingBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("BuildingBag: " + _bool.ToString());
        PlayerData.Instance.SetIsBuildingBagState(_bool);
    }

    public void SetBuildingBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("BuildingBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetBuildingBagPayCode(_int);
    }

    public void SetTreasureBagState(string result)
    {
        bool _bool = bool.Parse(result);
        print("TreasureBag: " + _bool.ToString());
        PlayerData.Instance.SetIsTreasureBagState(_bool);
    }

    public void SetTreasureBagPayCode(string payCode)
    {
        int _int = int.Parse(payCode);
        print("TreasureBagPayCode: " + _int.ToString());
        PlayerData.Instance.SetTreasureBagPayCode(_int);
    }

    public string PayButtonText
    {
        get { return payButtonText; }
        set { payButtonText = value; }
    }

    public void SetPayButtonText(string result)
    {
        // Depends on PayVersionType being set first by Init or SetPayVersionType. In the ShenHe
        // version the incoming text is ignored and "0" is stored.
        if(Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            Instance.PayButtonText = "0";
            return;
        }
        print("SetPayButtonText" + result);
        // Any other version stores the text unchanged.
        Instance.PayButtonText = result;
    }

    public void SetPlayFingerGuideState(string result)
    {
        bool _bool = bool.Parse(result);
        print("PlayFingerGuide: " + _bool.ToString());
        PlayerData.Instance.SetPlayFingerGuideState(_bool);
    }

    public void SetPlayBreathingEffectState(string result)
    {
        bool _bool = bool.Parse(result);
        print("PlayBreathingEffect: " + _bool.ToString());
        PlayerData.Instance.SetPlayBreathingEffectState(_bool);
    }

    public void SetExchangeCodeState(string result)
    {
        bool _bool = bool.Parse(result);
        print("ExchangeCodeState: " + _bool.ToString());
        // The flag is stored as 1 or 0 under a numeric settings slot in PlayerData.
        PlayerData.Instance.SetSettingItemState(0, _bool ? 1 : 0);
    }

    public void SetCompanyInfoState(string result)
    {
        bool _bool = bool.Parse(result);
        print("SetCompanyInfoState: " + _bool.ToString());
        PlayerData.Instance.SetSettingItemState(5, _bool ? 1 : 0);
    }

    public void SetIsShowedMonthCardGift(string result)
    {
        bool _bool = bool.Parse(result);
        print("ShowedMonthCardGift: " + _bool.ToString());
        PlayerData.Instance.SetIsShowedMonthCardGift(_bool);
    }

    public void SetMonthCardGiftAutoRenewState(string result)
    {
        bool _bool = bool.Parse(result);
        print("MonthCardGiftAutoRenew: " + _bool.ToString());
        // PayBuildIOS.SubscribeCallBack writes the same PlayerData state, so whichever runs last
        // decides the value.
        PlayerData.Instance.SetMonthCardGiftAutoRenewState(_bool);
    }

    public void SetIsShowMonthCardGiftBtn(string result)
    {
        bool _bool = bool.Parse(result);
        print("MonthCardGiftBtn: " + _bool.ToString());
        PlayerData.Instance.SetMonthCardGiftBtnState(_bool);
    }

    public bool IsShowedChangXiangGift
    {
        get { return isShowedChangXiangGift; }
        set { isShowedChangXiangGift = value; }
    }

    public bool IsPopUpChangXiangGift
    {
        get { return isPopUpChangXiangGift; }
        set { isPopUpChangXiangGift = value; }
    }

    public void SetIsShowedChangXiangGift(string result)
    {
        bool _bool = bool.Parse(result);
        print("ShowedChangXiangGift: " + _bool.ToString());
        // Like the A, B and C bags, kept both on this object and in PlayerData.
        Instance.IsShowedChangXiangGift = _bool;
        PlayerData.Instance.SetIsShowedChangXiangGift(_bool);
    }

    public void SetIsPopUpChangXiangGift(string result)
    {
        bool _bool = bool.Parse(result);
        print("PopUpChangXiangGift: " + _bool.ToString());
        Instance.IsPopUpChangXiangGift = _bool;
        PlayerData.Instance.SetIsPopUpChangXiangGift(_bool);
    }

    public void SetChangXiangGiftCostState(string result)
    {
        bool _bool = bool.Parse(result);
        print("ChangXiangGiftCostState: " + _bool.ToString());
        PlayerData.Instance.SetChangXiangGiftCostState(_bool);
    }

    public void SetChangXiangGiftCost(string cost)
    {
        int _int = int.Parse(cost);
        print("ChangXiangGiftCost: " + _int.ToString());
        // Parsed as an integer first, so text like "6.0" throws instead of saving.
        PlayerData.Instance.SetChangXiangGiftCost(_int);
    }

    public void SetHotFixEnable(string state)
    {
        Debug.Log("SetHotFixEnable " + state);
        bool isOpen = bool.Parse(state);
        // The flag is saved as 1 or 0 and also pushed to the live ResourcesLoadManager, so the
        // change takes effect now and is kept for later runs.
        int InitIsOpenAssetsBundleUpdate = isOpen ? 1 : 0;
        KeyValueToolData.Instance.SetInt("isOpenAssetsBundleUpdate", InitIsOpenAssetsBundleUpdate);
        // Requires an object named "ResourcesLoadManager" with that component; the Find and
        // GetComponent results are used without checks.
        GameObject.Find("ResourcesLoadManager").GetComponent<ResourcesLoadManager>().isOpenAssetsBundleUpdate = isOpen;
    }

    public void SetHotFixFileServerIP(string ipAddr)
    {
        Debug.Log("SetHotFixFileServerIP " + ipAddr);
        // Saved as given, with no format check; the hot-fix loader reads it from KeyValueToolData
        // under this key.
        KeyValueToolData.Instance.SetString("fileServerAddr", ipAddr);
    }

    public void SetHotFixRestfulAPIIP(string ipAddr)
    {
        Debug.Log("SetHotFixRestfulAPIIP " + ipAddr);
        KeyValueToolData.Instance.SetString("apiServerAddr", ipAddr);
    }

    public void SetChannelID(string channelId)
    {
        Debug.Log("SetChannelID " + channelId);
        // The property is assigned first and its value is then saved, so memory and storage match.
        ChannelID=channelId;
        KeyValueToolData.Instance.SetString("ChannelID", ChannelID);
    }

    public void SetPushNotificationIOS(string isopen)
    {
        Debug.Log("SetPushNotificationIOS:" + isopen);
        // BuildSetting flags set here are only in memory; this class does not save them.
        BuildSetting.Instance.isOpenPushNotificationIOS=bool.Parse(isopen);      
    }

    public void SetFreeAdvertise(string isopen)
    {
        Debug.Log("FreeAdvertise:" + isopen);
        BuildSetting.Instance.isOpenFreeAdvertise=bool.Parse(isopen); 
    }

    public void SetRedPack(string isopen)
    {
        Debug.Log("RedPack:" + isopen);
        BuildSetting.Instance.isOpenRedPack=bool.Parse(isopen);
    }

    public void IsShowCompanyInfo(string result)
    {
        print("IsShowCompanyInfo:" + result);
        bool isshow = bool.Parse(result);
        // Writes BuildSetting.showCompanyInfo, separate from the PlayerData settings slot that
        // SetCompanyInfoState writes.
        BuildSetting.Instance.showCompanyInfo = isshow;
    }

    public void SetIsFreeGet(string result)
    {
        print("IsFreeGet:" + result);
        bool freeget = bool.Parse(result);
        BuildSetting.Instance.freeGet = freeget;
    }

    public void SetIsShowMoreGame(string result)
    {
        print("SetIsShowMoreGame:" + result);
        bool moreGame = bool.Parse(result);
        // Sets BuildSetting.showMoreGame, not this class's ShowMoreGame property, which
        // SetShowMoreGame writes.
        BuildSetting.Instance.showMoreGame = moreGame;
    }

    public void MoreGame()
    {
        Debug.Log("MoreGame");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Like ExitGame, this depends on the Android activity defining a method with this exact
        // name.
        jo.Call("MoreGame");
    }
}
