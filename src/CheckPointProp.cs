/*
 * Checkpoint pickup that spawns a reward drop when it is set up. When the player reaches it, it
 * raises the speed level, bumps the checkpoint counters, runs the gift check and sends the ad
 * point event. Recycle hands the drop back to DropItemManager.
 */
using UnityEngine;

public class CheckPointProp : PropBase
{
    private ItemBase dropTran;
    private int dropIndex = 0;

    public override void InitData(int id)
    {
        base.InitData(id);
        bool isLastPoint = false;
        // The point counts as the last one when the treasure count has reached
        // maxNormalTreasureCount.
        if ((MainTresaure.Instance.GetTreasureCount() == MainTresaure.maxNormalTreasureCount)){
            isLastPoint = true;
        }
        
        // The drop is placed 2 units back along z from the checkpoint. DropReward fills dropIndex,
        // which GetItem later turns into a reward id by adding 1.
        dropTran = SingletonBase<DropItemManager>.Instance.DropReward(transform.position - new Vector3(0, 0, 2), ref dropIndex,isLastPoint);
    }

    public override void GetItem()
    {
        if (SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState())
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Reward_Get, new string[] { "type", SingletonBase<RewardData>.Instance.GetItemName(dropIndex + 1) });
        }

        if (!SingletonBase<GameData>.Instance.IsAircraft)
        {
            CharacterShowManager.Instance.GetProp();
        }
        SingletonBase<GameData>.Instance.TaskGoThroughCheckPoint++;
        // The speed level is raised in both PlayerMoveData and the player's move controller.
        PlayerMoveData.Instance.AddSpeedLevel();
        PlayerController.Instance.playerMoveController.AddSpeedLevel();

        SingletonBase<AutoGiftCheck>.Instance.CheckPointGift();


        SingletonBase<GameData>.Instance.checkPointCount++;
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CheckPoint);
      
    }

    public override void Recycle()
    {
        base.Recycle();
        if (dropTran != null)
        {
            SingletonBase<DropItemManager>.Instance.Recycle(dropTran.transform);
            // Cleared so a repeated Recycle does not return the same drop twice.
            dropTran = null;
        }
    }

}
