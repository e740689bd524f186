/*
 * Obstacle the player passes by rolling: a rolling player disables its top collider, counts one
 * slide-through for tasks and records the run time; any other state takes the normal hit.
 */
using UnityEngine;

/// <summary>
/// 该壁障玩家可以翻滚通过
/// 涉及机制-滑行判定宽松
/// </summary>
public class RollObstacle : ObstacleBase
{
    public override void GetItem()
    {
        PlayerMoveController pmc = PlayerController.Instance.playerMoveController;

        if (pmc.playerState == PlayerMoveController.PlayerMoveState.Roll)
        {
            Transform above = transform.Find("AboveBoxClider");
            above.gameObject.SetActive(false);

            SingletonBase<GameData>.Instance.TaskSlideThroughObstacle++;
            SingletonBase<GameData>.Instance.PreTimeGoThroughSlideRoadblocks = SingletonBase<GameTime>.Instance.RunTime;

            return;
        }
        base.GetItem();
    }
}
