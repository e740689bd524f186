/*
 * Offers an ad that grants a final flight. The game is paused while the panel is open, and ad
 * analytics are sent on show, click and close. Declining through either the close or the cancel
 * button opens the resurrection panel, and so does an ad that fails.
 */
using DG.Tweening;
using UnityEngine;

public class LastFlyPanel : PanelBase
{
    public GameObject goAdBtn;
    public GameObject goCloseBtn;
    public GameObject goCanelBtn;

    public override void InitPanel()
    {
        base.InitPanel();
        EventTriggerListener.Get(goAdBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCloseBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCanelBtn).onClick = OnClickButton;
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Pause here is paired with Resume in HidePanel.
        GameController.Instance.Pause();
        ADInterface.Instance.SendPointType(ADPointType.LastFlyStart);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_LastFly, AdEventType.Show, new string[] { "state", "Show" });
    }

    public override void HidePanel()
    {
        base.HidePanel();
        GameController.Instance.Resume();
        ADInterface.Instance.SendPointType(ADPointType.LastFlyEnd);
    }

    public override void Back()
    {
        base.Back();
        UIManager.Instance.HidePanel(PanelType.LastFlyPanel);
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void OnClickButton(GameObject go)
    {
        if (go == goAdBtn)
        {           
            // AdvertiseFinish receives the result. Until then, this handler does not close the
            // panel.
            AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adLastFly, AdvertiseFinish);
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_LastFly, AdEventType.Click, new string[] { "state", "Click" });
        }
        else if (go == goCloseBtn)
        {
            UIManager.Instance.HidePanel(PanelType.LastFlyPanel);
            // The close and cancel buttons do exactly the same thing.
            UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_LastFly, AdEventType.Close, new string[] { "state", "Close" });
        }
        else if (go == goCanelBtn)
        {
            UIManager.Instance.HidePanel(PanelType.LastFlyPanel);
            UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_LastFly, AdEventType.Close, new string[] { "state", "Close" });
        }
        // The click sound plays for every button, including the ad button.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void AdvertiseFinish(bool isSuccess)
    {
        UIManager.Instance.HidePanel(PanelType.LastFlyPanel);
        // On failure, the player moves on to the resurrection panel.
        if (isSuccess == false)
        {
            UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
        }
        else
        {
            // On success, the dead flag is cleared, the run restarts, and the LastFly flight
            // begins.
            SingletonBase<GameData>.Instance.IsDead = false;
            MonoSingletonBase<EquipmentMgr>.Instance.StarRun();
            PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.LastFly);
        }
    }
}
