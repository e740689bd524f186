/*
 * Grants the month card's 600 keys, records the current month, marks the rewards as collected,
 * saves and closes; pressing back claims the reward too instead of skipping it.
 */
using System;
using UnityEngine;

public class MonthCardGiftRewardPanel : PanelBase
{
    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Key, 600);
        SingletonBase<PlayerData>.Instance.SetBuyMonthCardDate(DateTime.Now.Month);
        SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
        UIManager.Instance.HidePanel(PanelType.MonthCardGiftRewardPanel);
    }

    public override void Back()
    {
        base.Back();
        GetOnClick();
    }
}
