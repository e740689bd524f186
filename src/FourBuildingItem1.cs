/*
 * Sets the heights of two parts by level and shows a particle object once the level is above zero,
 * applying this again on Init, when an upgrade starts and after it ends.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class FourBuildingItem1 : Building3DItemBase
{
    public Transform qiuTran;
    public Transform taTran;
    public Transform particleTran;

    public override void Init(int level)
    {
        base.Init(level);
        SetPartPosition();
    }

    public override void Upgrade()
    {
        base.Upgrade();
        SetPartPosition();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        SetPartPosition();
    }

    private void SetPartPosition()
    {
        // Level 2 uses the lower heights and every other level, including 0, uses the higher ones.
        // Only y is changed, so the x and z set in the scene are kept.
        if (curLevel == 2)
        {
            Vector3 localPosition = qiuTran.localPosition;
            localPosition.y = 3.51f;
            qiuTran.localPosition = localPosition;
            Vector3 localPosition2 = taTran.localPosition;
            localPosition2.y = 3.56f;
            taTran.localPosition = localPosition2;
        }
        else
        {
            Vector3 localPosition3 = qiuTran.localPosition;
            localPosition3.y = 4.35f;
            qiuTran.localPosition = localPosition3;
            Vector3 localPosition4 = taTran.localPosition;
            localPosition4.y = 4.39f;
            taTran.localPosition = localPosition4;
        }
        particleTran.gameObject.SetActive(curLevel != 0);
    }
}
