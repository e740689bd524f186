/*
 * Empty virtual hooks for trigger enter and exit, for subclasses to override.
 */
using UnityEngine;

public class RoadTriggerPointBase : MonoBehaviour
{
    public virtual void TriggerPointEnter(Collider col)
    {
    }

    public virtual void TriggerPointExit(Collider col)
    {

    }
}
