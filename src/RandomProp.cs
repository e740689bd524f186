/*
 * A prop with no pickup effect that, unless CreateSectionManager reports isEndFlyTime, asks
 * DropItemManager to drop a prop at its position and returns that dropped transform to
 * DropItemManager on Recycle.
 */
using UnityEngine;

/// <summary>
/// 随机道具（加速，磁铁，护盾）
/// </summary>
public class RandomProp : PropBase
{
    private Transform dropTran;

    public override void InitData(int id)
    {
        base.InitData(id);

        if (!CreateSectionManager.Instance.isEndFlyTime)
        {
            dropTran = DropItemManager.Instance.DropProp(transform.position);
        }
    }

    public override void GetItem()
    {

    }

    public override void Recycle()
    {
        base.Recycle();

        if (dropTran != null)
        {
            DropItemManager.Instance.Recycle(dropTran);
            dropTran = null;
        }
    }
}
