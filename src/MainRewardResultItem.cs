using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One result of a main-screen chest, as RewardResultItem is for the treasure panel's chests; a
/// legend reward marks MainTreasureWinningPanel.
/// </summary>
public class MainRewardResultItem : MonoBehaviour
{
    public Image rewardIcon;
    public Text rewardCount;
    public ParticleSystem psSenior, psLegend;

    private PropType type;
    private int rewardPropCount;
    private int id;

    public void Init(int treasureId)
    {
        id = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(treasureId);
        rewardIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TreasureProbabilityData>.Instance.GetIconName(treasureId));
        rewardIcon.SetNativeSize();
        type = SingletonBase<PropTypeData>.Instance.GetPropType(id);
        rewardPropCount = SingletonBase<TreasureProbabilityData>.Instance.GetCount(treasureId);
        rewardCount.text = "+" + rewardPropCount.ToString();
        psSenior.gameObject.SetActive(false);
        psLegend.gameObject.SetActive(false);
        switch (type)
        {
            case PropType.Crystal:
                psSenior.gameObject.SetActive(true);
                break;
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
                psLegend.gameObject.SetActive(true);
                MainTreasureWinningPanel.Instance.isHasLegendReward = true;
                break;
        }
    }

    /// <summary>
    /// Adds one more base amount to the one already granted, for 2x in total.
    /// </summary>
    public void DoubleTreasureReward()
    {
        RewardCountChange(rewardPropCount * 2, "DoubleRewardCountChange");
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// Adds two more base amounts, for 3x in total.
    /// </summary>
    public void TrebleTreasureReward()
    {
        RewardCountChange(rewardPropCount * 3, "TrebleRewardCountChange");
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount * 2);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// The tween writes the shown value back into rewardPropCount on later frames, so the grants
    /// above still read the base amount.
    /// </summary>
    private void RewardCountChange(int num, string tweenId)
    {
        var seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => rewardPropCount, x => rewardPropCount = x, num, 0.6f).OnUpdate(
            () =>
            {
                rewardCount.text = "+" + rewardPropCount.ToString();
            }));
        seq.SetId(tweenId);
        seq.Play();
    }
}
