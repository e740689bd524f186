/*
 * Shows the odds view for one chest kind. InitData sets the title and activates exactly one of the
 * three chest objects, and the TreasurePanel buttons call it before showing this panel. InitPanel
 * stores the static instance and defaults the view to the normal chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureProbabilityPanel : PanelBase
{

    public static TreasureProbabilityPanel Instance;


    public GameObject goNormalTreasure;
    public GameObject goFreeTreasure;
    public GameObject goJewelTreasure;

    public Text goTitleText;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        InitData(TreasureType.Normal);
    }
    public void InitData(TreasureType treasureType)
    {
        // A value outside the three handled kinds leaves the previous title and objects in place.
        switch (treasureType)
        {
            case TreasureType.Normal:
                goTitleText.text = "普通宝箱";
                goNormalTreasure.SetActive(true);
                goFreeTreasure.SetActive(false);
                goJewelTreasure.SetActive(false);
                break;
            case TreasureType.Free:
                goTitleText.text = "免费宝箱";
                goNormalTreasure.SetActive(false);
                goFreeTreasure.SetActive(true);
                goJewelTreasure.SetActive(false);
                break;
            case TreasureType.Jewel:
                goTitleText.text = "能量宝箱";
                goNormalTreasure.SetActive(false);
                goFreeTreasure.SetActive(false);
                goJewelTreasure.SetActive(true);
                break;
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
    }

    public override void HidePanel()
    {
        base.HidePanel();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        // Closing goes through UIManager, while Back calls base.Back and then HidePanel directly.
        UIManager.Instance.HidePanel(PanelType.TreasureProbabilityPanel);
    }

    public override void Back()
    {
        base.Back();
        HidePanel();
    }
}
