/*
 * Toggles a light child by the building's level: it shows once the level is above zero, goes dark
 * when an upgrade starts and comes back after the upgrade finishes. Each step is skipped when
 * lightPS is unassigned.
 */
using DG.Tweening;
using Script.Data;
using UnityEngine;

public class AisiBuildingItem2 : Building3DItemBase
{
    public Transform lightPS;

    public override void Init(int level)
    {
        base.Init(level);
        if ((bool)lightPS)
        {
            if (curLevel > 0)
            {
                lightPS.gameObject.SetActive(value: true);
            }
            else
            {
                lightPS.gameObject.SetActive(value: false);
            }
        }
    }

    public override void Upgrade()
    {
        base.Upgrade();
        if ((bool)lightPS)
        {
            lightPS.gameObject.SetActive(value: false);
        }
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
        if ((bool)lightPS)
        {
            lightPS.gameObject.SetActive(value: true);
        }
    }
}
