/*
 * Offers a rewarded ad that doubles the first reward of the next sign-in day. Init loads the
 * rewards for the day after the player's current streak into the icon and count slots. ShowPanel
 * locks the back key and logs the show, and OnClick plays the ad. On a successful ad the first
 * reward is granted again, its count animates to double, and both this panel and the sign panel
 * close 1.8 s later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignDoubleRewardPanel : PanelBase
{
    public Image rightImage;
    public Image[] rewardIcon;
    public Text[] rewardCountText;
    public GameObject goGetBtn;
    private int[] rewardType;
    private int[] rewardCount;


    public override void InitPanel()
    {
        base.InitPanel();

        Init();

    }

    public void Init()
    {
        // The next day to sign is streak + 1. Rewards are filled only for days 1 to 14, so a
        // streak of 14 or more leaves the slots and reward arrays untouched.
        int day = SingletonBase<PlayerData>.Instance.GetContinuousSignDays() + 1;
        if (day < 15)
        {
            rewardType = SingletonBase<SignData>.Instance.GetAwardType(day);
            rewardCount = SingletonBase<SignData>.Instance.GetAwardCount(day);
            // The slot arrays need at least as many entries as the day's reward types.
            for (int i = 0; i < rewardType.Length; i++)
            {
                rewardIcon[i].gameObject.SetActive(true);
                rewardIcon[i].sprite = SpriteManager.Instance.GetSpriteByName(GetSpriteName(rewardType[i]));
                rewardIcon[i].SetNativeSize();
                rewardCountText[i].text = "X" + rewardCount[i].ToString();
            }
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The back key stays disabled while this panel is up and is restored in HidePanel.
        UIManager.Instance.isCanBack = false;

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SignDoubleRewardStart);

        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_SignDoubleReward, AdEventType.Show, "state", "ShowPanel");
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.Instance.isCanBack = true;

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SignDoubleRewardEnd);
    }
    private string GetSpriteName(int type)
    {
        // Types 6 to 9 use fixed treasure icons; all other types use the prop table's icon name.
        switch (type)
        {
            case 6:
                return "icon_treasure_magnet";
            case 7:
                return "icon_treasure_sheild";
            case 8:
                return "icon_trasure_fly";
            case 9:
                return "icon_treasure_doublenergy";
            default:
                return SingletonBase<PropTypeData>.Instance.GetPropIconName(type);
        }
    }

    public void OnClick()
    {
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adSignDoubleReward, SignDoubleRewardAdFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_SignDoubleReward, AdEventType.Click, "Times", SingletonBase<AdvertisementData>.Instance.GetAdvertiseTimes(AdvertisementData.SwitchType.adSignDoubleReward).ToString());
    }
    public void CloseOnClick()
    {
        base.HidePanel();
        UIManager.Instance.HidePanel(PanelType.SignDoubleRewardPanel);

        // Closes the sign panel underneath as well.
        UIManager.Instance.HidePanel(PanelType.SignPanel);

        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_SignDoubleReward, AdEventType.Close, "state", "Close");
    }

    private void SignDoubleRewardAdFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            rightImage.gameObject.SetActive(true);
            goGetBtn.gameObject.SetActive(false);
            // Adds the first reward's count once more, then tweens the shown count from n to 2n
            // over 0.5 s, for example from X3 to X6; only index 0 is affected.
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(rewardType[0]), rewardCount[0]);

            int temp = rewardCount[0] * 2;
            DOTween.To(() => rewardCount[0], x => rewardCount[0] = x, temp, 0.5f)
                .OnUpdate(UpdateRewardCount);

            AudioManager.Instance.PlaySound(SoundName.GetProp);

            // The close is delayed 1.8 s, past the 0.5 s tween, and is called by name through
            // Invoke.
            Invoke("CloseOnClick", 1.8f);
        }
    }
    private void UpdateRewardCount()
    {
        rewardCountText[0].text = "X" + rewardCount[0].ToString();
    }
}
