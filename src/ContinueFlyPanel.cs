/*
 * Runs the dialog that offers to keep flying by watching an advertisement. ShowPanel pauses the
 * game and HidePanel resumes it, so every path that hides the panel through UIManager also resumes
 * play. showMark picks which analytics event each show, click and close is logged under. The ad
 * button starts an advertisement and, on success, continues the flight and closes the panel. The
 * close button only hides the panel, while the cancel button also stops the flight.
 */
using UnityEngine;

public class ContinueFlyPanel : PanelBase
{
    public static ContinueFlyPanel Instance;
    /// <summary>
    /// 广告按钮
    /// </summary>
    public GameObject goAdBtn;
    /// <summary>
    /// 取消按钮 ：只是隐藏界面
    /// </summary>
    public GameObject goCloseBtn;
    /// <summary>
    /// 取消按钮：会停止道具的飞行
    /// </summary>
    public GameObject goCanelBtn;
    /// <summary>
    /// Selects the analytics event family. AfterTurnDoor logs under AD_Skill_AfterTurnDoor, and
    /// every other value logs under AD_ContinueFly.
    /// </summary>
    public enum ShowMark
    {
        AfterTurnDoor,
        Other
    }
    /// <summary>
    /// Read each time an event is logged, so it should be set before ShowPanel is called.
    /// </summary>
    public ShowMark showMark;
    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
        // All three buttons share one handler, which tells them apart by comparing the clicked
        // GameObject.
        EventTriggerListener.Get(goAdBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCloseBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCanelBtn).onClick = OnClickButton;
    }
    public override void ShowPanel()
    {
        base.ShowPanel();
        GameController.Instance.Pause();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ContinueFlyStart);

        if (showMark == ShowMark.AfterTurnDoor)
        {
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill_AfterTurnDoor, AdEventType.Show, new string[]
            {
                "state","Show"
            });
        }
        else
        {
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_ContinueFly, AdEventType.Show, new string[]
            {
                "state","Show"
            });
        }
    }
    /// <summary>
    /// Resumes the game that ShowPanel paused, whichever button or path closed the panel.
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        GameController.Instance.Resume();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ContinueFlyEnd);
    }
    /// <summary>
    /// Hides the panel like the close button, but logs no close event and does not stop the flight.
    /// </summary>
    public override void Back()
    {
        base.Back();
        UIManager.Instance.HidePanel(PanelType.ContinueFlyPanel);
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }
    public void OnClickButton(GameObject go)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (go == goAdBtn)
        {
            MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(
            AdvertisementData.SwitchType.adContinueFly,AdvertiseFinish);
            if (showMark == ShowMark.AfterTurnDoor)
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill_AfterTurnDoor, AdEventType.Click, new string[]
                {
                "state","Click"
                });
            }
            else
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_ContinueFly, AdEventType.Click, new string[]
                {
                "state","Click"
                });
            }
        }
        else if (go == goCloseBtn)
        {
            UIManager.Instance.HidePanel(PanelType.ContinueFlyPanel);
            if (showMark == ShowMark.AfterTurnDoor)
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill_AfterTurnDoor, AdEventType.Close, new string[]
                {
                "state","Close"
                });
            }
            else
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_ContinueFly, AdEventType.Close, new string[]
                {
                "state","Close"
                });
            }
        }
        else if (go == goCanelBtn)
        {
            UIManager.Instance.HidePanel(PanelType.ContinueFlyPanel);
            PlayerController.Instance.playerMoveController.StopFly();
            if (showMark == ShowMark.AfterTurnDoor)
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill_AfterTurnDoor, AdEventType.Close, new string[]
                {
                "state","Close"
                });
            }
            else
            {
                CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_ContinueFly, AdEventType.Close, new string[]
                {
                "state","Close"
                });
            }
        }
    }
    /// <summary>
    /// On failure the panel stays open, so the player can retry or cancel. On success the flight
    /// continues before the panel hides and the game resumes.
    /// </summary>
    public void AdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        PlayerController.Instance.playerMoveController.ContinueFly();
        UIManager.Instance.HidePanel(PanelType.ContinueFlyPanel);
    }
}
