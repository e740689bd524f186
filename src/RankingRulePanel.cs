/*
 * Shows the rules text for the season or dan tab. Confirming marks the rule guide as done and
 * hides the panel. Hiding then shows the dan guide if it is still pending, which chains the two
 * ranking guides in order.
 */
using UnityEngine;

public class RankingRulePanel : PanelBase
{
    public static RankingRulePanel Instance;

    public GameObject seasonGO;
    public GameObject danGO;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public override void HidePanel()
    {
        base.HidePanel();

        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingDanState())
        {
            UIGuide.Instance.Show(GuideStep.RankingDan);
        }
    }


    /// <summary>
    /// One block is visible for Season or Hight; any other value hides both.
    /// </summary>
    public void SetContent(RankType rankType)
    {
        seasonGO.SetActive(rankType == RankType.Season);
        danGO.SetActive(rankType == RankType.Hight);
    }


    #region 点击事件

    /// <summary>
    /// 确定
    /// </summary>
    public void SureOnClick()
    {
   
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);


        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingRuleState())
        {
            SingletonBase<PlayerData>.Instance.SetUIGuideRankingRuleState(true);
            UIGuide.Instance.Hide(GuideStep.RankingRule);
        }

        UIManager.Instance.HidePanel(PanelType.RankingRulePanel);
    }

    public override void Back()
    {
        base.Back();
        SureOnClick();
    }

    #endregion

}
