/*
 * Shows a reward summary of coins and keys, each drawn as "X" followed by its count. Callers fill
 * it through InitData, and both the button and Back hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingRewardPanel : PanelBase
{
    public static RankingRewardPanel Instance;
 
    public Text coinText;
    public Text keyText;
 

    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
   
    }


    public void InitData(int coinCount, int keyCount)
    {
        coinText.text ="X" +  coinCount;
        keyText.text = "X" + keyCount;
    }
    
    #region 点击事件


    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.RankingRewardPanel);
    }

    public override void Back()
    {
        base.Back();
        OnClick();
    }

    #endregion


}
