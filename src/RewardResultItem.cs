/*
 * Shows one entry of a treasure result summary. Init fills the icon and the "+count" label and
 * picks a particle effect by prop category: four categories light the legend effect and set
 * TreasureWinningPanel.isHasLegendReward, Crystal lights the senior effect, and the rest show
 * none. The two reward methods credit the player, save, and animate the label to a multiple of the
 * base count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardResultItem : MonoBehaviour
{
    //奖励图标
    public Image rewardIcon;
    //奖励道具数量
    public Text rewardCount;

    private PropType type;
    private int rewardPropCount;
    private int id;
    /// <summary>
    /// 泡泡粒子
    /// </summary>
    public ParticleSystem psSenior, psLegend;

    public void Init(int treasureId)
    {
        id = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(treasureId);
        rewardIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TreasureProbabilityData>.Instance.GetIconName(treasureId));
        rewardIcon.SetNativeSize();
        type = SingletonBase<PropTypeData>.Instance.GetPropType(id);
        rewardPropCount = SingletonBase<TreasureProbabilityData>.Instance.GetCount(treasureId);
        rewardCount.text = "+" + rewardPropCount.ToString();
        // Both effects are switched off first, so a reused item does not keep the effect of a
        // previous reward.
        psSenior.gameObject.SetActive(false);
        psLegend.gameObject.SetActive(false);
        switch (type)
        {
            case PropType.Energy:
            case PropType.Key:
            case PropType.Chest:
            case PropType.EnergyBeam:
            case PropType.DoubleScore:
                break;
            case PropType.Crystal:
                psSenior.gameObject.SetActive(true);
                break;
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
                psLegend.gameObject.SetActive(true);
                TreasureWinningPanel.Instance.isHasLegendReward = true;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 第一次获得奖励
    /// </summary>
    public void DoubleTreasureReward()
    {
        // Adds the base count to the player while the label tweens to twice that value.
        DoubleRewardCountChange();
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount);
        SingletonBase<PlayerData>.Instance.SaveData();
    }
    /// <summary>
    /// 观看广告后获取2倍奖励
    /// </summary>
    public void TrebleTreasureReward()
    {
        TrebleRewardCountChange();
        // Adds twice the base count while the label tweens to three times it; for example, a base
        // of 4 credits 8 and the label goes from +4 to +12.
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount * 2);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// 两倍奖励叠加
    /// </summary>
    private void DoubleRewardCountChange()
    {
        // The tween writes straight into rewardPropCount, so after 0.6 s the field holds the
        // doubled value, for example 8 instead of 4.
        int num = rewardPropCount * 2;
        var seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => rewardPropCount, x => rewardPropCount = x, num, 0.6f).OnUpdate(
            () =>
            {
                rewardCount.text = "+" + rewardPropCount.ToString();
            }));
        seq.SetId("DoubleRewardCountChange");
        seq.Play();
    }
    /// <summary>
    /// 3倍奖励叠加
    /// </summary>
    private void TrebleRewardCountChange()
    {
        // As with doubling, the field ends at three times its value once the tween completes.
        int num = rewardPropCount * 3;
        var seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => rewardPropCount, x => rewardPropCount = x, num, 0.6f).OnUpdate(
            () =>
            {
                rewardCount.text = "+" + rewardPropCount.ToString();
            }));
        seq.SetId("TrebleRewardCountChange");
        seq.Play();
    }
}
