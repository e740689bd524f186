/*
 * A chest prop whose visible model depends on its id; on pickup it adds a chest through
 * MainTresaure, sends chest analytics only when chests count as usable, and shows the gained chest
 * in the UI. InitData must run first so the matching model is active.
 */
using DG.Tweening;
using UnityEngine;

public class GiftBoxProp : PropBase
{
    public GameObject normalTreasure;
    public GameObject engryTreasure;

    public override void InitData(int id)
    {
        base.InitData(id);
        // Id 31 shows the normal model and id 104 the other; any other id leaves both hidden.
        normalTreasure.SetActive(this.id == 31);
        engryTreasure.SetActive(this.id == 104);
    }

    public override void GetItem()
    {
        base.GetItem();

        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);

        //检查点
        int index = SingletonBase<RewardData>.Instance.GetIndex(id);

        // Read before AddTreasure so it sees the count prior to this pickup: chests are usable
        // unless the treasure guide is unentered and none are held.
        bool isCanUse = !(!SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState() && MainTresaure.Instance.GetTreasureCount() == 0);

        int count = MainTresaure.Instance.AddTreasure(index);

        if (isCanUse)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Get, "type", "传送门获得");
            if (index == 1)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.SceneChest_Get, "name", "普通宝箱");
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "普通宝箱");
            }
            else if (index == 7)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.SceneChest_Get, "name", "能源宝箱");
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "能源宝箱");
            }
        }

        PlayerController.Instance.playerPropController.PropEffect();

        if (count >= 0)
        {
            GameUIPanel.Instance.GetTreasure(index, count);
        }

        //增加补给专属宝箱获取数量
        SingletonBase<GameData>.Instance.TaskCollectTreasure++;
    }
}
