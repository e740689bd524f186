/*
 * Exit confirmation panel. Confirming quits through PlatformSetting, and cancelling or the back
 * key hides it with a click sound. The reward button plays an ad, then replaces this panel with
 * the ad reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGamePanel : PanelBase
{
    public static bool quitFlag;
    public override void ShowPanel()
    {
        base.ShowPanel();
    }

    public void SureOnClick()
    {
        PlatformSetting.Instance.ExitGame();
    }

    public void CancleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.QuitGamePanel);
    }

    public override void Back()
    {
        base.Back();
        CancleOnClick();
    }

    public void GetRewardBtnOnclick()
    {
        // The callback does not read isSuccess, so quitFlag is set and the 10000 energy and 100
        // crystal reward panel is shown whatever the ad reports.
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.exitAD, (bool isSuccess) => {
            quitFlag = true;
            UIManager.Instance.HidePanel(PanelType.QuitGamePanel);
            AdvertisementRewardPanel.Instance.SetData(new PropType[] { PropType.Energy, PropType.Crystal }
            , new int[] { 10000, 100 }, false);
            UIManager.Instance.ShowPanel(PanelType.AdvertisementRewardPanel);
        });
    }
}
