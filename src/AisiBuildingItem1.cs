/*
 * Drives the level-dependent animation of a building piece: at level 0 the light is hidden, and
 * each level from 1 to 5 places the light, with levels 2 and up also spinning and bobbing one of
 * three alternative parts. Init and AfterUpgrade both go through RotateObj, and Upgrade hides the
 * light in between, so the light stays off while an upgrade plays and comes back in place for the
 * new level. The tweens carry shared string ids, so each RotateObj call can kill the previous
 * loops before it starts new ones.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class AisiBuildingItem1 : Building3DItemBase
{
    public Transform rotateObj2;
    public Transform rotateObj3;
    public Transform rotateObj4;
    public Transform lightPS;

    public override void Init(int level)
    {
        base.Init(level);
        // At level 0 the light is only hidden, because RotateObj would switch it back on.
        if (curLevel > 0)
        {
            RotateObj();
        }
        else
        {
            lightPS.gameObject.SetActive(value: false);
        }
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        RotateObj();
    }

    public override void Upgrade()
    {
        base.Upgrade();
        if ((bool)lightPS)
        {
            lightPS.gameObject.SetActive(value: false);
        }
    }

    private void RotateObj()
    {
        lightPS.gameObject.SetActive(value: true);
        // Killing by id first keeps loops from stacking when RotateObj runs again after an
        // upgrade, so level 2's rotateObj2 spin ends before level 3 starts rotateObj3.
        DOTween.Kill("RotateAisiBuildingItem1");
        DOTween.Kill("MoveAisiBuildingItem1");
        switch (curLevel)
        {
            case 1:
                lightPS.localPosition = new Vector3(0.06f, 1.87f, 0f);
                break;
            case 2:
                lightPS.localPosition = new Vector3(0.06f, 2.9f, 0f);
                // This makes one full relative 360 degree turn every 90 seconds and restarts
                // forever, and the linear ease keeps the speed constant across the loop seam.
                rotateObj2.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart)
                    .SetId("RotateAisiBuildingItem1");
                // This bobs the part up 0.2 units from its local position at tween start over 4
                // seconds and back down, forever.
                rotateObj2.DOLocalMoveY(0.2f, 4f).SetRelative().SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetId("MoveAisiBuildingItem1");
                break;
            case 3:
                lightPS.localPosition = new Vector3(0.06f, 2.5f, 0f);
                rotateObj3.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart)
                    .SetId("RotateAisiBuildingItem1");
                rotateObj3.DOLocalMoveY(0.2f, 4f).SetRelative().SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetId("MoveAisiBuildingItem1");
                break;
            case 4:
                lightPS.localPosition = new Vector3(0.06f, 2.5f, 0f);
                rotateObj4.localPosition = new Vector3(0f, 1.95f, 0f);
                rotateObj4.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart)
                    .SetId("RotateAisiBuildingItem1");
                rotateObj4.DOLocalMoveY(0.2f, 4f).SetRelative().SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetId("MoveAisiBuildingItem1");
                break;
            case 5:
                lightPS.localPosition = new Vector3(0.06f, 3.25f, 0f);
                rotateObj4.localPosition = new Vector3(0f, 2.2f, 0f);
                rotateObj4.DOLocalRotate(new Vector3(0f, 360f, 0f), 90f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart)
                    .SetId("RotateAisiBuildingItem1");
                rotateObj4.DOLocalMoveY(0.2f, 4f).SetRelative().SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetId("MoveAisiBuildingItem1");
                break;
        }
    }
}
