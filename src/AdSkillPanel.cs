/// <summary>
/// Offered early in a run: an ad (adSkill) gives the ad skill, 20 s of double energy. The run is
/// paused while the panel is open, and the pause button that GameController hid before showing it
/// comes back on any hide.
/// </summary>
public class AdSkillPanel : PanelBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        GameController.Instance.Pause();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.AdSkillStart);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill, AdEventType.Show, "state", "Show");
    }

    public override void HidePanel()
    {
        base.HidePanel();
        GameController.Instance.Resume();
        GameUIPanel.Instance.goPauseBtn.SetActive(true);
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.AdSkillEnd);
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    /// <summary>
    /// The panel stays open while the ad plays; it is hidden only on success.
    /// </summary>
    public void AdOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adSkill, AdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill, AdEventType.Click, "state", "Click");
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.AdSkillPanel);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Skill, AdEventType.Close, "state", "Close");
    }

    public void AdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        PlayerController.Instance.playerPropController.StartDoubleCoin(true);
        UIManager.Instance.HidePanel(PanelType.AdSkillPanel);
    }
}
