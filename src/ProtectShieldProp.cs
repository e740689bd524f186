/*
 * Collecting the shield hides it, plays the pickup sound, starts the protect shield on the prop
 * controller, plays the prop effect, bumps the shield task counter, sets IsGetedProp and sends an
 * analytics event.
 */
using UnityEngine;

/// <summary>
/// 防护盾
/// </summary>
public class ProtectShieldProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);

        PlayerController.Instance.playerPropController.StartProtectShield();

        PlayerController.Instance.playerPropController.PropEffect();

        SingletonBase<GameData>.Instance.TaskCollectSheild++;

        if (!SingletonBase<GameData>.Instance.IsGetedProp)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "护盾");

    }
}
