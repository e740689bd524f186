/*
 * Collecting this prop grants keys: the reward entry found from the item id gives a base count,
 * the equipped wing may change it, and the result is added to PlayerData as PropType.Key.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 导弹
/// </summary>
public class CrackerProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);
        // 检查点
        int index = SingletonBase<RewardData>.Instance.GetIndex(id);
        
		int count = SingletonBase<RewardData>.Instance.GetItemCount(index);
		// 设置翅膀装备加成
		count = EquipmentMgr.Instance.SetEquipWingEffectInCrackerProp(count);
		SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Key, count);

        PlayerController.Instance.playerPropController.PropEffect();

        GameUIPanel.Instance.GetPropItem(SingletonBase<RewardData>.Instance.GetIconName(index), SingletonBase<RewardData>.Instance.GetItemCount(index));
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "导弹");
    }
}
