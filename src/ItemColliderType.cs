/*
 * Component on a box collider, running in the editor too, that records which ColType of hit area
 * the collider is.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class ItemColliderType : MonoBehaviour
{
    private ColType preType = ColType.Front;
    public ColType colType = ColType.Front;
    public BoxCollider boxCollider;

    public enum ColType
    {
        Front,
        LeftSide,
        RightSide,
        Above,
        RoadAbove,
        Prop,
        JumpCheck,
    }

    
}
