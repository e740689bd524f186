/*
 * Shows the particle object only when the level is above zero, on Init and after an upgrade, while
 * Upgrade itself leaves it as it is.
 */
using Script.Data;
using UnityEngine;

public class FourBuildingItem2 : Building3DItemBase
{
    public Transform particleTran;

    public override void Init(int level)
    {
        base.Init(level);
        SetParticle();
    }

    public override void Upgrade()
    {
        base.Upgrade();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        SetParticle();
    }

    private void SetParticle()
    {
        particleTran.gameObject.SetActive(curLevel != 0);
    }
}
