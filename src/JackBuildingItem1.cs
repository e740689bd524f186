/*
 * Starts three endless loops on Init: moveObj bobs toward local y 1.5 over 8 seconds, rotateObj
 * spins once every 90 seconds and bgRotateObj turns slowly once every 350 seconds. Upgrade calls
 * the base only when isUpgrading is false.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class JackBuildingItem1 : Building3DItemBase
{
    public Transform rotateObj;
    public Transform moveObj;
    public Transform bgRotateObj;

    public override void Init(int level)
    {
        base.Init(level);
        moveObj.DOLocalMoveY(1.5f, 8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        rotateObj.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        bgRotateObj.DOLocalRotate(new Vector3(0f, 360f, 0f), 350f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public override void Upgrade()
    {
        if (!isUpgrading)
        {
            base.Upgrade();
        }
    }
}
