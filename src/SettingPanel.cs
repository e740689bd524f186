/*
 * Drives the settings screen. On init it loads the quality, sound and music state into toggles,
 * lays out the visible row of items, and fills platform text and buttons from PlatformSetting.
 * Toggle handlers write volumes to AudioManager and write quality and language to PlayerData. The
 * quality choice reaches QualitySetting only when the panel is left through Back or CloseOnClick,
 * and both of these save PlayerData. The panel also checks redeem codes typed by the player and
 * shows a short-lived hint when a code is rejected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//设置面板
public class SettingPanel : PanelBase
{
    //按钮
    public GameObject goCloseBtn;
    public GameObject goMoreBtn;
    public GameObject goAboutBtn;

    //文本信息
    public Text gameNameText;
    public Text companyNameText;
    public Text teleText;

    //单选按钮
    public Toggle musicToggle;
    public Toggle soundToggle;

    public Toggle qualityLowToggle;
    public Toggle qualityMidToggle;
    public Toggle qualityHighToggle;

    public Transform[] itemArray;

    /// <summary>
    /// Working copy of the quality level. InitQualityLevel fills it, and the close paths reload it
    /// from PlayerData before applying it.
    /// </summary>
    DeviceQualityLevel curQualityLevel;


    public InputField exchangeInputField;
    public Text HintText;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void InitPanel()
    {
        base.InitPanel();
        // InitData runs only from InitPanel, not from ShowPanel, so toggles and layout reflect the
        // saved state at init time.
        InitData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        PlatformSetting.Instance.SetCompanyInfoState("false");

        //画质读取
        InitQualityLevel();

        //读取音乐和音效开关数据
        soundToggle.isOn = (AudioManager.Instance.SoundVolume = SingletonBase<PlayerData>.Instance.GetSoundVolume()) > 0.001f ? true : false;
        // Each of these two lines assigns the saved volume to AudioManager and turns its toggle on
        // only above 0.001. The handlers below store 0.001 for off, so that value reads back as
        // off and 100 reads back as on.
        musicToggle.isOn = (AudioManager.Instance.MusicVolume = SingletonBase<PlayerData>.Instance.GetMusicVolume()) > 0.001f ? true : false;


        //面板一排按钮的数据初始化
        InitPanelIten();

        //游戏名称初始化
        gameNameText.text = PlatformSetting.Instance.AppName;

        //联系电话信息初始化
        teleText.text = "联系电话：" + PlatformSetting.Instance.TelephoneNumber;

        //开发公司信息初始化
        companyNameText.text = "开发公司：" + PlatformSetting.Instance.CompanyName;

        //关于按钮显示状态初始化
        goAboutBtn.SetActive(PlatformSetting.Instance.ShowAboutInfo);
        //更多按钮显示状态初始化
        goMoreBtn.SetActive(PlatformSetting.Instance.ShowMoreGame);

        //关于按钮和更多按钮位置初始化
        if (PlatformSetting.Instance.ShowAboutInfo && PlatformSetting.Instance.ShowMoreGame)
        {
            goAboutBtn.transform.localPosition = new Vector3(-120, 0, 0);
            goMoreBtn.transform.localPosition = new Vector3(120, 0, 0);
        }
        else if (PlatformSetting.Instance.ShowAboutInfo)
        {
            goAboutBtn.transform.localPosition = Vector3.zero;
        }
        else if (PlatformSetting.Instance.ShowMoreGame)
        {
            goMoreBtn.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 初始化当前设置面板的每个按钮
    /// </summary>
    void InitPanelIten()
    {
        // Entries with state 0 are hidden and take no slot. The others stack from y 350 downward
        // in steps of 135, counted by visible entries only, so hidden ones leave no gap. The
        // animation delay uses the array index instead: with entries 0 and 2 visible, they sit at
        // 350 and 215 with delays 0.4 and 0.5. itemArray needs at least as many entries as the
        // state array.
        int[] itemState = SingletonBase<PlayerData>.Instance.GetSettingItemState();
        int existItemNum = 0;
        for (int i = 0; i < itemState.Length; i++)
        {
            if (itemState[i] == 0)
            {
                itemArray[i].gameObject.SetActive(false);
                continue;
            }
            else
            {
                itemArray[i].gameObject.SetActive(true);
                itemArray[i].localPosition = Vector3.up * (350 - existItemNum * 135);
                itemArray[i].GetComponent<UIDotweenEffect>().delayTime = 0.4f + 0.05f * i;
                existItemNum++;
            }
        }
    }

    void InitQualityLevel()
    {
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        // No saved level yet: the level from QualitySetting is used and stored, so later reads
        // find it.
        if (curQualityLevel == DeviceQualityLevel.Null)
        {
            curQualityLevel = SingletonBase<QualitySetting>.Instance.GetQualityLevel();
            SingletonBase<PlayerData>.Instance.SetQualityLevel(curQualityLevel);
        }

        if (curQualityLevel == DeviceQualityLevel.Low)
        {
            qualityLowToggle.isOn = true;
        }
        else if (curQualityLevel == DeviceQualityLevel.Middle)
        {
            qualityMidToggle.isOn = true;
        }
        else if (curQualityLevel == DeviceQualityLevel.High)
        {
            qualityHighToggle.isOn = true;
        }
    }

    /// <summary>
    /// 声音开关状态改变
    /// </summary>
    public void SoundOnCLick()
    {
        if (soundToggle.isOn)
        {
            AudioManager.Instance.SoundVolume = 100;
        }
        else
        {
            // Off is stored as 0.001 rather than 0. This matches the > 0.001 check in InitData,
            // which reads it back as off.
            AudioManager.Instance.SoundVolume = 0.001f;
        }
    }

    /// <summary>
    /// 音乐开关状态改变
    /// </summary>
    public void MusicOnCLick()
    {
        if (musicToggle.isOn)
        {
            AudioManager.Instance.MusicVolume = 100;
        }
        else
        {
            AudioManager.Instance.MusicVolume = 0.001f;
        }
    }

    /// <summary>
    /// Stores Low only while its toggle is on, so a call made as the toggle turns off leaves the
    /// saved level alone. The level reaches QualitySetting only when the panel closes.
    /// </summary>
    public void QualityLowOnCLick()
    {
        if (qualityLowToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Low);
        }
    }

    public void QualityMidCLick()
    {
        if (qualityMidToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Middle);
        }
    }

    public void QualityHighOnCLick()
    {
        if (qualityHighToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.High);
        }
    }

    public void ChoseChinese()
    {
        // Only records the choice in PlayerData; the close paths save it through SaveData.
        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.Chinese);
    }

    public void ChoseEnglish()
    {
        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.English);
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SettingStart);
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SettingEnd);
    }

    /// <summary>
    /// 点击右上角关闭按钮
    /// </summary>
    public override void Back()
    {
        // After base.Back, this repeats CloseOnClick: the saved quality is applied to
        // QualitySetting, PlayerData is saved, and the main interface is shown again.
        base.Back();
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = curQualityLevel;

        SingletonBase<PlayerData>.Instance.SaveData();
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.SettingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    public void CloseOnClick()
    {
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = curQualityLevel;

        SingletonBase<PlayerData>.Instance.SaveData();
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.SettingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    /// <summary>
    /// 更多按钮回调
    /// </summary>
    public void MoreOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.MoreGame();
    }

    /// <summary>
    /// 关于按钮回调
    /// </summary>
    public void AboutOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.AboutInfo();
    }

    bool CheckInputWordIsOK(char word)
    {
        // Only ASCII lowercase letters and digits pass. ExchangeEvent lowercases first, so
        // uppercase input is accepted, while symbols and non-ASCII characters are rejected.
        if (word >= 'a' && word <= 'z')
        {
            return true;
        }

        if (word >= '0' && word <= '9')
        {
            return true;
        }

        return false;
    }

    void ShowDisableKeyHint()
    {
        HintText.text = "兑换码无效或已被使用";
        HintText.gameObject.SetActive(true);
        // Restarting by name resets the 0.8 second timer, so repeated failures keep the hint up
        // until 0.8 seconds after the latest one.
        StopCoroutine("HideDisableKeyHintIE");
        StartCoroutine("HideDisableKeyHintIE");
    }

    void HideDisableKeyHint()
    {
        HintText.gameObject.SetActive(false);
    }

    IEnumerator HideDisableKeyHintIE()
    {
        yield return new WaitForSeconds(0.8f);
        HideDisableKeyHint();
    }

    void ExchangeEvent()
    {
        string inputCode = exchangeInputField.text;
        // Dashes and spaces are stripped and letters lowercased, so input typed as ABCD-EFGH
        // IJKL-MN becomes the 14 characters abcdefghijklmn.
        inputCode = inputCode.Replace("-", string.Empty);
        inputCode = inputCode.Replace(" ", string.Empty);
        inputCode = inputCode.ToLower();

        for (int i = 0; i < inputCode.Length; i++)
        {
            if (!CheckInputWordIsOK(inputCode[i]))
            {
                ShowDisableKeyHint();
                return;
            }
        }

        // These defaults make any length other than 14, empty input included, fail: codeIsOk stays
        // false and hasGetTypeCode stays true.
        bool codeIsOk = false;
        bool hasGetTypeCode = true;

        if (inputCode.Length == 14)
        {
            codeIsOk = ExchangeCodeTool.CheckExchangeCode(inputCode);
            hasGetTypeCode = ExchangeCodeTool.CheckPlayerHasGetOneTypeCode(inputCode);
        }

        // A code is accepted only if ExchangeCodeTool validates it and reports that the player has
        // not already claimed that type.
        if (!codeIsOk || hasGetTypeCode)
        {
            ShowDisableKeyHint();
        }
        else
        {
            exchangeInputField.text = string.Empty;
            HideDisableKeyHint();
            UIManager.Instance.ShowPanel(PanelType.ExchangeCodeRewardPanel);
            // The accepted code is recorded in PlayerData and saved immediately.
            SingletonBase<PlayerData>.Instance.AddExchangeCode(inputCode);
            SingletonBase<PlayerData>.Instance.SaveData();
        }
    }

    public void ExchangeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ExchangeEvent();
    }
}
