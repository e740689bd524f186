/*
 * Spins rotateObj a full turn every 90 seconds at every level and restarts the loop on Init and
 * after each upgrade, and killing by the shared id first keeps repeated calls from stacking spins.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class AisiBuildingItem3 : Building3DItemBase
{
    public Transform rotateObj;

    public override void Init(int level)
    {
        base.Init(level);
        RotateObj();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        RotateObj();
    }

    private void RotateObj()
    {
        DOTween.Kill("RotateAisiBuildingItem3");
        rotateObj.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart)
            .SetId("RotateAisiBuildingItem3");
    }
}
