/*
 * Pickup handler that hides the item, plays the prop sound, starts double coins on the player's
 * prop controller with a false argument, plays the prop effect, sets IsGetedProp and sends an
 * analytics event.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 双倍金币
/// </summary>
public class DoubleCoinProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();

        AudioManager.Instance.PlaySound(SoundName.GetProp);
        PlayerController.Instance.playerPropController.StartDoubleCoin(false);

        PlayerController.Instance.playerPropController.PropEffect();

        if (!SingletonBase<GameData>.Instance.IsGetedProp)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }


        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "双倍金币");

    }
}
