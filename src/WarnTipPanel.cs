/*
 * Warning dialog. Callers set its title and description through SetInfo on the Instance assigned
 * in InitPanel. Confirming or going back hides it through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class WarnTipPanel : PanelBase
{
    /// <summary>
    ///   <para>Singleton object in MonoBehavior</para>
    /// </summary>
    public static WarnTipPanel Instance;
    public Text titleText;
    public Text descText;
    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
    }
    /// <summary>
    ///   <para>Called by others.</para>
    /// </summary>
    public void SetInfo(string title, string desc)
    {
        // Each call overwrites both texts, so both Text references must be assigned.
        titleText.text = title;
        descText.text = desc;
    }
    /// <summary>
    ///   <para>Button callback.</para>
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick, false);
        UIManager.Instance.HidePanel(PanelType.WarnTipPanel);
    }
    /// <summary>
    /// Back runs the base handling, then the confirm path, including its click sound.
    /// </summary>
    public override void Back()
    {
        base.Back();
        SureOnClick();
    }
}
