/*
 * Collecting this prop hides it, plays the pickup sound, starts double score on the player's prop
 * controller, plays the shared prop effect, sets the IsGetedProp flag and sends an analytics
 * event.
 */
using UnityEngine;

/// <summary>
/// 双倍积分道具
/// </summary>
public class DoubleScoreProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();

        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);

        PlayerController.Instance.playerPropController.StartDoubleScore();

        PlayerController.Instance.playerPropController.PropEffect();
        
        if (!SingletonBase<GameData>.Instance.IsGetedProp)
        {
            SingletonBase<GameData>.Instance.IsGetedProp = true;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, "type", "双倍积分");
    }
}
