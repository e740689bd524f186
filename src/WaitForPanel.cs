using UnityEngine;
using UnityEngine.UI;
public class WaitForPanel : PanelBase
{
    /// <summary>
    ///   <para>Singleton object in MonoBehavior</para>
    /// </summary>
    public static WaitForPanel Instance;
    public GameObject goHintText;
    /// <summary>
    ///   <para>Init data after get the panel from hierarchy.</para>
    /// </summary>
    public override void InitPanel()
    {
        // Unlike the other panels, Instance is set before base.InitPanel.
        Instance = this;
        base.InitPanel();
    }
    /// <summary>
    ///   <para>Do logic befor show a panel.</para>
    /// </summary>
    public override void ShowPanel()
    {
        // Back input stays blocked while this panel shows, and only HidePanel turns it back on.
        // Each show therefore needs a matching hide.
        UIManager.Instance.isCanBack = false;
        base.gameObject.SetActive(true);
        // goHintText must carry a UIDotweenEffect, or this call throws.
        goHintText.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
    }
    /// <summary>
    ///   <para>Do logic befor hide a panel.</para>
    /// </summary>
    public override void HidePanel()
    {
        UIManager.Instance.isCanBack = true;
        base.gameObject.SetActive(false);
    }
}
