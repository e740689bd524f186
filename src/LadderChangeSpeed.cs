/*
 * A trigger zone that puts the player on ladder speed while inside and restores it on exit,
 * mirroring this in the static isLaddering flag and adding one climbed slope to the task count per
 * exit.
 */
using UnityEngine;

public class LadderChangeSpeed : MonoBehaviour
{
    /// <summary>
    /// 角色是否处于爬坡状态
    /// </summary>
    public static bool isLaddering = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerCon = other.GetComponent<PlayerController>();
            // Only colliders tagged Player that also carry a PlayerController count; the speed
            // change itself goes through the singleton.
            if (playerCon != null)
            {
                PlayerController.Instance.playerMoveController.LadderSpeed(true);
                isLaddering = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerCon = other.GetComponent<PlayerController>();
            if (playerCon != null)
            {
                SingletonBase<GameData>.Instance.TaskUpperSlope++;

                PlayerController.Instance.playerMoveController.LadderSpeed(false);
                isLaddering = false;
            }
        }
    }
}
