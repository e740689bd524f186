/*
 * Trigger that counts a skipped roadblock when the player enters it while airborne. It also adds
 * to the car or box counter according to the id of the parent's ItemBase.
 */
using UnityEngine;

public class JumpCheck : MonoBehaviour
{
    private ItemBase itemBase;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player")
            && !PlayerController.Instance.playerMoveController.IsPlayerGrounded())
        {
            SingletonBase<GameData>.Instance.TaskSkipRoadblocks++;
            this.itemBase = base.transform.parent.GetComponent<ItemBase>();
            switch (this.itemBase.id)
            {
                case 17:
                case 24:
                case 43:
                    SingletonBase<GameData>.Instance.TaskSkipCar++;
                    break;
                case 9:
                    SingletonBase<GameData>.Instance.TaskSkipBox++;
                    // Box skips also store the current run time.
                    SingletonBase<GameData>.Instance.PreTimeSkipBox = SingletonBase<GameTime>.Instance.RunTime;
                    break;
            }
        }
    }
}
