/*
 * Each override just defers to Building3DItemBase, so this piece behaves exactly like the base.
 */
using Script.Data;
using UnityEngine;

public class FiveBuildingItem3 : Building3DItemBase
{
    public override void Init(int level)
    {
        base.Init(level);
    }

    public override void Upgrade()
    {
        base.Upgrade();
    }

    public override void AfterUpgrade()
    {
        base.AfterUpgrade();
    }
}
