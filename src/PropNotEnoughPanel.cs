/*
 * Offers the player an ad to watch when a prop runs short, in exchange for a reward amount that
 * depends on the prop type. InitPanel clears the per-day ad counters in PlayerData once the stored
 * reset date falls on another calendar day. InitData then records the prop type, computes
 * propCount, and fills the title, description, daily-count text, icon and particle objects. The
 * confirm button plays an ad through AdvertisementControl. On success, AdvertiseFinish raises the
 * counters and passes propType and propCount to AdvertisementRewardPanel, and show, close and
 * click each send an analytics event chosen by prop type.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PropNotEnoughPanel : PanelBase
{
    /// <summary>
    /// Static handle assigned in InitPanel, so it refers to the most recently initialized panel.
    /// </summary>
    public static PropNotEnoughPanel Instance;
    public Text titleText;
    public Text propCountText;
    public Text timeCountText;
    public Image propIconImage;
    /// <summary>
    /// Reward amount set by SetPropCount during InitData and handed to the reward panel after a
    /// successful ad.
    /// </summary>
    int propCount;
    private PropType propType;
    public GameObject yellowPS;
    public GameObject pinkPS;
    /// <summary>
    /// Daily limit template: InitData replaces every "N" with the prop's watch count, so a count of
    /// 3 shows "3/10" inside the color tag.
    /// </summary>
    private string timeCountStr = "今天限制次数（<color=#FEFF00FF>N/10</color>）";

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // The date is written with the invariant culture so that the DateTime.Parse below can read
        // it back regardless of the device locale.
        string resetDateStr = SingletonBase<PlayerData>.Instance.GetWatchAdResetDate();

        // An empty date means no reset has been stored yet, so the counters are cleared and the
        // current time becomes the reset date.
        if (string.IsNullOrEmpty(resetDateStr))
        {
            SingletonBase<PlayerData>.Instance.ResetWatchAdCount();
            SingletonBase<PlayerData>.Instance.SetWatchAdResetDate(DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            DateTime currentTime = DateTime.Now;
            DateTime resetTime = DateTime.Parse(resetDateStr, CultureInfo.InvariantCulture);

            // Only year, month and day are compared, so the reset fires once per local calendar
            // day; a date stored at 23:59 triggers a reset at 00:01 the next day.
            if (currentTime.Year != resetTime.Year || currentTime.Month != resetTime.Month || currentTime.Day != resetTime.Day)
            {
                SingletonBase<PlayerData>.Instance.ResetWatchAdCount();
                SingletonBase<PlayerData>.Instance.SetWatchAdResetDate(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
        }
    }

    public void InitData(PropType propType)
    {
        this.propType = propType;
        SetPropCount();
        titleText.text = GetTitleName();
        propCountText.text = GetDescText();
        timeCountText.text = timeCountStr.Replace("N", SingletonBase<PlayerData>.Instance.GetWatchAdCount(propType).ToString());
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(GetSpriteName());
        // The yellow effect shows for every prop except Key and Crystal, and the pink effect only
        // for Crystal, so Key shows neither.
        yellowPS.SetActive(propType != PropType.Key && propType != PropType.Crystal);
        pinkPS.SetActive(propType == PropType.Crystal);
    }

    /// <summary>
    /// Key and Crystal amounts shrink with the number of ad rewards already taken for that prop
    /// (Key 70, 50, 40, Crystal 45, 35, 25), then become random. Energy is fixed at 2000 and all
    /// other props get 20.
    /// </summary>
    private void SetPropCount()
    {
        int number = 0;

        switch (propType)
        {
            case PropType.Energy:
                propCount = 2000;
                break;
            case PropType.Key:
                number = SingletonBase<PlayerData>.Instance.GetAdRewardCount(PropType.Key);

                if (number == 0)
                {
                    propCount = 70;
                }
                else if (number == 1)
                {
                    propCount = 50;
                }
                else if (number == 2)
                {
                    propCount = 40;
                }
                else
                {
                    // The integer overload of Random.Range excludes the upper bound, so this
                    // yields 30 to 35 inclusive.
                    propCount = UnityEngine.Random.Range(30, 36);
                }

                break;
            case PropType.Crystal:
                number = SingletonBase<PlayerData>.Instance.GetAdRewardCount(PropType.Crystal);

                if (number == 0)
                {
                    propCount = 45;
                }
                else if (number == 1)
                {
                    propCount = 35;
                }
                else if (number == 2)
                {
                    propCount = 25;
                }
                else
                {
                    // Same exclusive bound, so 20 to 23 inclusive.
                    propCount = UnityEngine.Random.Range(20, 24);
                }

                break;
            default:
                propCount = 20;
                break;
        }
    }

    /// <summary>
    /// The four fragment props share one title; any other prop uses its name from PropTypeData plus
    /// the suffix.
    /// </summary>
    private string GetTitleName()
    {
        switch (propType)
        {
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
                return "碎片不足";
            default: return SingletonBase<PropTypeData>.Instance.GetName((int)propType) + "不足";
        }
    }

    /// <summary>
    /// Fixed text per prop type; a type with no case returns the empty string.
    /// </summary>
    public string GetDescText()
    {
        string result = string.Empty;

        switch (propType)
        {
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
                result = "获得20个" + SingletonBase<PropTypeData>.Instance.GetName((int)propType) + "碎片";
                break;
            case PropType.Energy:
                result = "获得2000个能量石";
                break;
            case PropType.Key:
                result = "获得30-100个导弹";
                break;
            case PropType.Crystal:
                result = "获得20-50个能源";
                break;
            default: break;
        }

        return result;
    }

    /// <summary>
    /// Starts from the icon name in PropTypeData and overrides it with a larger icon for Energy,
    /// Key and Crystal.
    /// </summary>
    public string GetSpriteName()
    {
        string spriteStr = SingletonBase<PropTypeData>.Instance.GetPropIconName((int)propType);

        if (propType == PropType.Energy)
        {
            spriteStr = "icon_prop_manyenergy";
        }

        if (propType == PropType.Key)
        {
            spriteStr = "icon_shop_bigkey";
        }

        if (propType == PropType.Crystal)
        {
            spriteStr = "icon_shop_bigcrystal";
        }

        return spriteStr;
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The Show event uses whatever propType was last set, so InitData should run before the
        // panel is shown.
        SendEvent(AdEventType.Show);
    }

    public override void HidePanel()
    {
        base.HidePanel();
    }

    public override void Back()
    {
        base.Back();
        // Back goes through the close-button path, so the sound, hiding, Close event and countdown
        // resume all happen.
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        SendEvent(AdEventType.Close);

        // When the panel beneath is the ResurreecPanel, its paused countdown resumes once this
        // panel is hidden.
        if (UIManager.Instance.CurrentPanelType == PanelType.ResurreecPanel)
        {
            ResurreecPanel.Instance.isPauseCountDown = false;
        }
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowAds();
        // The Click event is sent right after the ad request, whatever the ad's outcome.
        SendEvent(AdEventType.Click);
    }

    private void SendEvent(AdEventType eventState)
    {
        // AD_GetCrystal is also the fallback for prop types without a case.
        CollectInfoEvent.EventType eventType = CollectInfoEvent.EventType.AD_GetCrystal;

        switch (propType)
        {
            case PropType.Energy:
                eventType = CollectInfoEvent.EventType.AD_GetEnergy;
                break;
            case PropType.Crystal:
                eventType = CollectInfoEvent.EventType.AD_GetCrystal;
                break;
            case PropType.Key:
                eventType = CollectInfoEvent.EventType.AD_GetKey;
                break;
            case PropType.Magnet:
                eventType = CollectInfoEvent.EventType.AD_GetMagnet;
                break;
            case PropType.Shield:
                eventType = CollectInfoEvent.EventType.AD_GetShield;
                break;
            case PropType.Aircraft:
                eventType = CollectInfoEvent.EventType.AD_GetAircraft;
                break;
            case PropType.DoubleEnergy:
                eventType = CollectInfoEvent.EventType.AD_GetDoubleEnergy;
                break;
            default: break;
        }

        // The state goes both as a typed argument and as a "state" key/value string pair.
        CollectInfoEvent.SendAdEvent(eventType, eventState, new string[] { "state", eventState.ToString() });
    }

    private void ShowAds()
    {
        // getCrystal is also the fallback for prop types without a case.
        AdvertisementData.SwitchType switchType = AdvertisementData.SwitchType.getCrystal;

        switch (propType)
        {
            case PropType.Energy:
                switchType = AdvertisementData.SwitchType.getEnergy;
                break;
            case PropType.Crystal:
                switchType = AdvertisementData.SwitchType.getCrystal;
                break;
            case PropType.Key:
                switchType = AdvertisementData.SwitchType.getKey;
                break;
            case PropType.Magnet:
                switchType = AdvertisementData.SwitchType.getMagnet;
                break;
            case PropType.Shield:
                switchType = AdvertisementData.SwitchType.getShield;
                break;
            case PropType.Aircraft:
                switchType = AdvertisementData.SwitchType.getAircraft;
                break;
            case PropType.DoubleEnergy:
                switchType = AdvertisementData.SwitchType.getDoubleEnergy;
                break;
            default: break;
        }

        // AdvertiseFinish is the callback and receives the ad's success flag.
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(switchType, AdvertiseFinish);

    }

    public void AdvertiseFinish(bool isSuccess)
    {
        // An unsuccessful ad changes no counters and leaves this panel open.
        if (!isSuccess)
        {
            return;
        }

        // This per-prop count is what InitData shows in place of N in the daily limit text.
        SingletonBase<PlayerData>.Instance.AddWatchAdCount(propType);

        //钥匙以及晶石能改变其掉落数量
        if (propType == PropType.Key || propType == PropType.Crystal)
        {
            // Only these two props advance the reward tier read by SetPropCount, so their next
            // offer is smaller.
            SingletonBase<PlayerData>.Instance.AddAdRewardCount(propType);
        }

        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        // Passes the propCount computed in InitData, so a random Key or Crystal amount is fixed
        // before the ad plays.
        AdvertisementRewardPanel.Instance.SetData(propType, propCount, false);
        UIManager.Instance.ShowPanel(PanelType.AdvertisementRewardPanel);
    }
}
