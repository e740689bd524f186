/*
 * Presents the month-card gift offer and starts a payment with the base class's payCode when the
 * player confirms. On a "Success" callback it sets the purchase and auto-renew flags, stores the
 * purchase month and swaps the main screen's month-card button to its bought state. It then
 * credits each listed prop, saves, and closes the panel. Each show, click and completed payment
 * also sends an analytics event tagged with the player's score multiple.
 */
using System;
using UnityEngine;
using PayBuild;

public class MonthCardGiftPanel : GiftBase
{
    public GameObject Hint3Obj;

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Runs on each show, before any button can be pressed; SureOnClick and PayCallback later
        // read the base-class fields payCode, propTypeArray and propCountArray.
        InitData(11);

        // The hint object is visible only when the pay version type is ShenHe and hidden for every
        // other type, and it is set again each time the panel opens.
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            Hint3Obj.SetActive(true);
        }
        else
        {
            Hint3Obj.SetActive(false);
        }
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Show, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The payment outcome arrives in PayCallback; the click event below is sent regardless of
        // that outcome.
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });

    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MonthCardGiftPanel);
    }

    public void InfoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.ShowPanel(PanelType.MonthCardInfoPanel);
    }

    private void PayCallback(string result)
    {
        // Only the exact string "Success" counts as a completed purchase; any other result leaves
        // player data and the main screen untouched.
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftState(true);
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftAutoRenewState(true);
            // Stores only the month number (1–12) of the current local date, not the year.
            SingletonBase<PlayerData>.Instance.SetBuyMonthCardDate(DateTime.Now.Month);
            MaininterfacePanel.Instance.MonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(false);
            MaininterfacePanel.Instance.MonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(true);

            // propTypeArray and propCountArray are paired by index; each stored type id is mapped
            // to a PropType and its matching count is added.
            for (int i = 0, iMax = propTypeArray.Length; i < iMax; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }

            // Persists the flags, purchase month and props set above.
            SingletonBase<PlayerData>.Instance.SaveData();
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(true);
            CloseOnClick();
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
        else
        {
        }
    }
}
