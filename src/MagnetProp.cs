/*
 * Collecting the magnet hides it, starts the magnet on the prop controller, plays the prop effect,
 * increments the magnet task counter, plays the pickup sound, sets IsGetedProp and sends an
 * analytics event.
 */
using UnityEngine;

/// <summary>
/// 磁铁
/// </summary>
public class MagnetProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();

        PlayerController.Instance.playerPropController.StartMagnet();

        PlayerController.Instance.playerPropController.PropEffect();

        SingletonBase<GameData>.Instance.TaskCollectMagnet++;

        AudioManager.Instance.PlaySound(SoundName.GetProp);

        if (!SingletonBase<GameData>.Instance.IsGetedProp)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "磁铁");
    }
}
