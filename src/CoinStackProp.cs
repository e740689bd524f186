/*
 * Collecting the coin stack finds this item's reward entry from its id, adds that entry's item
 * count to GameData.EnergyCount, plays the prop effect and shows the entry's icon and count in the
 * game UI.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 金币堆
/// </summary>
public class CoinStackProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);

        //检查点
        int index = SingletonBase<RewardData>.Instance.GetIndex(id);

        // The same index feeds both the credited count and the UI icon name.
        int count = SingletonBase<RewardData>.Instance.GetItemCount(index);
        SingletonBase<GameData>.Instance.EnergyCount += count;

        PlayerController.Instance.playerPropController.PropEffect();

        GameUIPanel.Instance.GetPropItem(SingletonBase<RewardData>.Instance.GetIconName(index), count);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "金币堆");
    }
}
