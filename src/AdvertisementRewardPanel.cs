/*
 * Keeps its own copy of the props and counts an ad earned and shows an icon and a count for each.
 * It adds them to PlayerData and saves only when the player leaves through the get or back button.
 * A successful second ad doubles every held count before that and hides the again button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what an ad earned; the props are granted when the player takes them. After the main
/// screen's ad button the again button offers one more ad (adBtnAgain) that doubles the reward.
/// </summary>
public class AdvertisementRewardPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel, so it points at the last instance that was initialised.
    /// </summary>
    public static AdvertisementRewardPanel Instance = null;
    public Image[] rewardIcon;
    public Text[] rewardCountText;
    public GameObject goAgainBtn;

    /// <summary>
    /// These are empty until SetData and are emptied again after the grant, so a second get or back
    /// adds nothing.
    /// </summary>
    private PropType[] propTypes = new PropType[0];
    private int[] propCounts = new int[0];

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public void SetData(PropType type, int count, bool isShowAgain)
    {
        SetData(new PropType[] { type }, new int[] { count }, isShowAgain);
    }

    /// <summary>
    /// rewardIcon and rewardCountText need a slot for every prop; slots past the props are hidden.
    /// </summary>
    public void SetData(PropType[] types, int[] counts, bool isShowAgain)
    {
        // The arrays are cloned, so doubling the counts after the again ad leaves the caller's
        // arrays unchanged.
        propTypes = (PropType[])types.Clone();
        propCounts = (int[])counts.Clone();
        for (int i = 0; i < rewardIcon.Length; i++)
        {
            rewardIcon[i].gameObject.SetActive(i < propTypes.Length);
            rewardCountText[i].gameObject.SetActive(i < propTypes.Length);
            if (i < propTypes.Length)
            {
                rewardIcon[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName((int)propTypes[i]));
                rewardIcon[i].SetNativeSize();
            }
        }
        RefreshCountText();
        // The again button shows only when the caller asks for it and the adBtnAgain switch is on.
        goAgainBtn.SetActive(isShowAgain && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adBtnAgain));
    }

    private void RefreshCountText()
    {
        // The loop is bounded by both arrays, so counts beyond the available text slots are
        // skipped.
        for (int i = 0; i < propCounts.Length && i < rewardCountText.Length; i++)
        {
            rewardCountText[i].text = "X" + propCounts[i].ToString();
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.AdvertisementRewardStart);
        // This reads whatever the last SetData left, so the show event for the again offer is sent
        // only while that button is visible.
        if (goAgainBtn.activeSelf)
        {
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Reward_Again, AdEventType.Show, "state", "Show");
        }
    }

    public override void HidePanel()
    {
        base.HidePanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.AdvertisementRewardEnd);
    }

    public override void Back()
    {
        base.Back();
        GetOnClick();
    }

    /// <summary>
    /// The props are granted here, once, on leaving the panel.
    /// </summary>
    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Back also lands here, so leaving the panel either way grants the props, once, from the
        // held arrays.
        UIManager.Instance.HidePanel(PanelType.AdvertisementRewardPanel);
        for (int i = 0; i < propTypes.Length; i++)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(propTypes[i], propCounts[i]);
        }
        SingletonBase<PlayerData>.Instance.SaveData();
        propTypes = new PropType[0];
        propCounts = new int[0];
    }

    public void AgainOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adBtnAgain, AgainAdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Reward_Again, AdEventType.Click, "state", "Click");
    }

    private void AgainAdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        goAgainBtn.SetActive(false);
        for (int i = 0; i < propCounts.Length; i++)
        {
            // For example, a reward of 3 becomes 6; nothing reaches PlayerData until GetOnClick.
            propCounts[i] *= 2;
        }
        RefreshCountText();
    }
}
