/*
 * Runs a paid upgrade gift offer. Showing the panel loads its gift data and sends a Show event
 * tagged with the player's score multiple. Confirming starts a payment for payCode. A "Success"
 * result records the bag purchase, grants each configured prop, saves the player data, closes the
 * panel, runs the optional PayCallbackSuccess handler and sends a Pay event. Hiding always drops
 * that handler.
 */
using PayBuild;
using UnityEngine;

public class UpgradeGiftPanel : GiftBase
{
    /// <summary>
    ///   <para>Singleton object in MonoBehavior</para>
    /// </summary>
    public static UpgradeGiftPanel Instance = null;
    /// <summary>
    ///   <para>Init data after get the panel from hierarchy.</para>
    /// </summary>
    public override void InitPanel()
    {
        base.InitPanel();
        // Instance is set only after base init and keeps this panel until another InitPanel runs.
        Instance = this;
    }
    /// <summary>
    ///   <para>Do logic befor show a panel.</para>
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData(10);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Show, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
    }
    /// <summary>
    ///   <para>Do logic befor hide a panel.</para>
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        // Clearing here means a handler registered for one showing never runs for a later
        // purchase.
        PayCallbackSuccess = null;
    }
    /// <summary>
    ///   <para>Button callback.</para>
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick, false);
        // The result arrives later through PayCallback, so the Click event below is sent before
        // any payment outcome.
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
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
    /// <summary>
    ///   <para>Button callback.</para>
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick, false);
        UIManager.Instance.HidePanel(PanelType.UpgradeGiftPanel);
    }

    /// <summary>
    /// Only a result equal to "Success" grants anything; any other result leaves the panel open and
    /// unchanged.
    /// </summary>
    void PayCallback(string result)
    {
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(giftType);
            // The two arrays are read in parallel by index, so propCountArray must be at least as
            // long as propTypeArray.
            for (int i = 0; i < propTypeArray.Length; i++)
            {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            SingletonBase<PlayerData>.Instance.SaveData();
            // The handler is copied before closing because HidePanel nulls PayCallbackSuccess; the
            // local copy still runs.
            var onSuccess = PayCallbackSuccess;
            CloseOnClick();
            if (onSuccess != null)
            {
                onSuccess();
            }
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
    }
}
