/*
 * Offers the new-player gift. Each show loads gift data with InitData(1), and the confirm button
 * starts a payment with the loaded pay code. A "Success" callback credits every listed prop,
 * updates the auto-gift purchase record, flags the gift as bought, saves, and hides the shop's
 * entry for it. Cancel, back and close all take the same close path.
 */
using PayBuild;
using UnityEngine;
using System;
using UnityEngine.UI;

public class NewPlayerGiftPanel : GiftBase
{
    /// <summary>
    /// Set in InitPanel so other code can reach the live panel; it stays null until the panel is
    /// first initialised.
    /// </summary>
    public static NewPlayerGiftPanel Instance;
    public Text cancleText;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        cancleText.text = "取消";
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Runs on each show, before any click, so payCode and the prop arrays read by SureOnClick
        // and PayCallback come from this call.
        InitData(1);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Show, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    public void CancleOnClick()
    {
        CloseOnClick();
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.NewPlayerGiftPanel);
    }

    private void PayCallback(string result)
    {
        // Any result other than exactly "Success" does nothing, so the gift stays on offer.
        if (result.CompareTo("Success") == 0)
        {
            for (int i = 0, iMax = propTypeArray.Length; i < iMax; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }

            // The purchase is recorded against this panel's giftType before the new-player flag is
            // set and everything is saved.
            SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(giftType);
            SingletonBase<PlayerData>.Instance.SetNewPlayerGiftState(true);
            SingletonBase<PlayerData>.Instance.SaveData();
            // Hides the shop's new-player gift item so the shop no longer lists it.
            ShopPanel.Instance.newPlayerGiftItem.SetActive(false);
            CloseOnClick();
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
        else
        {
        }
    }
}
