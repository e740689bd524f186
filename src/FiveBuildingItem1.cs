/*
 * Spins rotate5 a full turn every 35 seconds, but only at level 5. Rotate first kills any tweens
 * on rotate5, so below level 5 the part stays still and repeated calls never stack spins.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class FiveBuildingItem1 : Building3DItemBase
{
    public Transform rotate5;

    public override void Init(int level)
    {
        base.Init(level);
        Rotate();
    }

    public override void Upgrade()
    {
        base.Upgrade();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        Rotate();
    }

    private void Rotate()
    {
        rotate5.DOKill();
        if (curLevel == 5)
        {
            rotate5.DOLocalRotate(new Vector3(0f, 360f, 0f), 35f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart);
        }
    }
}
