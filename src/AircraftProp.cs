/*
 * On pickup, hides the item, starts the player's normal flight through the move controller, plays
 * the shared prop effect, sets the GameData flag IsGetedProp and sends a Level_Prop analytics
 * event.
 */
using UnityEngine;

/// <summary>
/// 披风道具
/// </summary>
public class AircraftProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();

        //披风飞行
        PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly);

        PlayerController.Instance.playerPropController.PropEffect();

        if (!SingletonBase<GameData>.Instance.IsGetedProp)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "披风");

    }

}
