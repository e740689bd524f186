/*
 * Declares no members, so it behaves exactly as Building3DItemBase.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class JackBuildingItem2 : Building3DItemBase
{
}
