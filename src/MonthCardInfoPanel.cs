/*
 * Closes the month-card info panel with the close sound, whether from its close button or from
 * back.
 */
using UnityEngine;

public class MonthCardInfoPanel : PanelBase
{
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MonthCardInfoPanel);
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }
}
