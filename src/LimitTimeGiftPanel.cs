/*
 * A limited-time gift popup. On show it loads gift data through InitData and reports the view. The
 * confirm button starts a payment, and a successful payment grants the gift's props, saves, and
 * closes the panel. Analytics events carry the player's score multiple under the Level key.
 */
using DG.Tweening;
using PayBuild;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LimitTimeGiftPanel : GiftBase
{
    /// <summary>
    /// Assigned in InitPanel.
    /// </summary>
    public static LimitTimeGiftPanel Instance = null;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData(9);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Show, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    public override void HidePanel()
    {
        base.HidePanel();
        // The success hook is cleared on every hide, so it lasts for a single showing.
        PayCallbackSuccess = null;
    }

    //确定按钮点击
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    //取消按钮点击
    public void CancleOnClick()
    {
        // Cancel, close and Back all end in CloseOnClick, which hides the panel through UIManager.
        CloseOnClick();
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    //关闭按钮点击
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.LimitTimeGiftPanel);
    }

void PayCallback(string result)
    {
        // Only the exact string Success grants anything. Any other result leaves the panel open
        // and changes nothing.
        if (result.CompareTo("Success") == 0)
        {
            // propTypeArray and propCountArray are read in pairs by index, so propCountArray needs
            // at least as many entries.
            int length = propTypeArray.Length;
            SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(giftType);
            //增加道具
            for (int i = 0; i < length; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            // Saves once, after all props are added.
            SingletonBase<PlayerData>.Instance.SaveData();

            // With freeGet set, the gift's entry on the main interface is marked as taken and
            // hidden.
            if (BuildSetting.Instance.freeGet)
            {
                MaininterfacePanel.gotLimitTimeGiftObjFlag = true;
                MaininterfacePanel.Instance.LimitTimeGiftObj.SetActive(false);
            }
            // The success hook is read before closing, because HidePanel clears
            // PayCallbackSuccess.
            var onSuccess = PayCallbackSuccess;
            CloseOnClick();
            if (onSuccess != null)
            {
                onSuccess.Invoke();
            }
            // The pay event is sent after closing and after the hook runs.
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
        else
        {
        }
    }
}
