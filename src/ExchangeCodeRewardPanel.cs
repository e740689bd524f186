/*
 * Shows two exchange-code rewards and grants them. InitPanel reads the count and prop id for slots
 * 1 and 2 from ExchangeCodeRewardData, maps each id to a PropType and an icon, and keeps the type
 * and count in fields. GetOnClick adds both rewards to PlayerData, saves and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeCodeRewardPanel : PanelBase
{
    public Image reward1Image;//奖励1的图片
    public Image reward2Image;//奖励2的图片
    public Text reward1Text; //奖励1的数量
    public Text reward2Text; //奖励2的数量
    private int reward1Count;
    private int reward2Count;
    private PropType reward1Type;
    private PropType reward2Type;

    public override void InitPanel()
    {
        base.InitPanel();
        // Counts and types are read once at init, so GetOnClick grants whatever was loaded then.
        reward1Count = SingletonBase<ExchangeCodeRewardData>.Instance.GetRewardCount(1);
        reward2Count = SingletonBase<ExchangeCodeRewardData>.Instance.GetRewardCount(2);
        reward1Text.text = "X" + reward1Count;        
        reward2Text.text = "X" + reward2Count;
        int rewardId1 = SingletonBase<ExchangeCodeRewardData>.Instance.GetRewardId(1);
        int rewardId2 = SingletonBase<ExchangeCodeRewardData>.Instance.GetRewardId(2);
        reward1Type = SingletonBase<PropTypeData>.Instance.GetPropType(rewardId1);
        reward2Type = SingletonBase<PropTypeData>.Instance.GetPropType(rewardId2);
        reward1Image.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(rewardId1));
        reward1Image.SetNativeSize();
        reward2Image.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(rewardId2));
        reward2Image.SetNativeSize();
    }

    public override void Back()
    {
        base.Back();
        // Runs after base.Back, so backing out also adds and saves both rewards.
        GetOnClick();// 放弃视为领取
    }

    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerData>.Instance.AddPropNum(reward1Type, reward1Count);
        SingletonBase<PlayerData>.Instance.AddPropNum(reward2Type, reward2Count);
        // Saved right after both additions so the grant persists.
        SingletonBase<PlayerData>.Instance.SaveData();
        UIManager.Instance.HidePanel(PanelType.ExchangeCodeRewardPanel);
    }
}
