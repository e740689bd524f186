/*
 * Shows the one-time gift panel and reports Show, Click and Pay events, each tagged with the
 * player's score multiple. A click passes the pay code to PayBuildPayManage, with PayCallback as
 * the handler for the store's answer. The pay code and the prop arrays come from GiftBase and are
 * read after InitData(12).
 */
using PayBuild;

/// <summary>
/// The standing gift (pay code 12). Bought once: the props are granted only on a "Success" answer,
/// and the main screen's button goes.
/// </summary>
public class ChangXiangGiftPanel : GiftBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData(12);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Show, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // PayCallback runs later, when the store answers, so the panel stays open until then.
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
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
        UIManager.Instance.HidePanel(PanelType.ChangXiangGiftPanel);
    }

    private void PayCallback(string result)
    {
        // Any answer other than "Success" grants nothing and leaves the panel open, so the player
        // can try again or close it.
        if (result.CompareTo("Success") == 0)
        {
            // propTypeArray and propCountArray are parallel arrays, with entry i of each making
            // one grant, so the count array must be at least as long as the type array.
            for (int i = 0; i < propTypeArray.Length; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            SingletonBase<PlayerData>.Instance.SetChangXiangGiftState(true);
            // This runs after the bought flag is set, so the grants and the flag are saved
            // together.
            SingletonBase<PlayerData>.Instance.SaveData();
            MaininterfacePanel.Instance.goChangXiangGiftBtn.SetActive(false);
            CloseOnClick();
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
    }
}
