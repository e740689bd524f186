/*
 * When the player enters this trigger, the linked gate slides its doors open and an analytics
 * event records the gate's scene type.
 */
using UnityEngine;

public class TransforGateTrigger : MonoBehaviour
{
    public TurnDoorProp turnDoorPropScr;
    
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            turnDoorPropScr.PlayDoorAnim();

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TurnDoorShowOpen, "SceneType", turnDoorPropScr.sceneType.ToString());
        }
    }
}
