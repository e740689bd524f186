/*
 * When the player enters this trigger, it sends a TurnDoorNotGoIn analytics event with the linked
 * gate's scene type.
 */
using UnityEngine;

public class TurnDoorLeftTrigger : MonoBehaviour
{
    public TurnDoorProp turnDoorPropScr;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TurnDoorNotGoIn, "SceneType", turnDoorPropScr.sceneType.ToString());
        }
    }
}
