/*
 * Shows version info. Confirming or going back hides the panel, removes its UIManager dictionary
 * entry, destroys its GameObject and unloads unused assets.
 */
using UnityEngine;

public class VersionInfoPanel : PanelBase
{
    /// <summary>
    ///   <para>Button callback.</para>
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick, false);
        UIManager.Instance.HidePanel(PanelType.VersionInfoPanel);
        UIManager.Instance.m_PanelDict.Remove(PanelType.VersionInfoPanel);
        Object.Destroy(base.gameObject);
        Resources.UnloadUnusedAssets();
    }
    public override void Back()
    {
        base.Back();
        SureOnClick();
    }
}
