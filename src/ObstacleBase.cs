/*
 * Base for obstacles: on init it shows the shadow unless quality is low, and on collision it
 * either spends the player's protect shield, clearing nearby items, or starts the player's death.
 * Subclasses fall back to this GetItem when their own pass-through checks fail.
 * HideAboveColliderForSec disables the top collider for 0.6 seconds so the player can pass over.
 */
using UnityEngine;

public class ObstacleBase : ItemBase
{
    public enum DeadAnimType
    {
        Back,       // 向后倒
        Screen,     // 撞屏幕
        Drop,       // 摔到地上
        HitFeet,    // 撞到脚
        SitDown,    // 坐下
        Random,     //随机
        MoveControl,
        CarHit,
        Standing,
    }

    /// <summary>
    /// 死亡动作
    /// </summary>
    [Header("死亡动作")]
    public DeadAnimType deadType = DeadAnimType.Random;

    // 阴影对象
    public GameObject shadowGO;

    /// <summary>
    /// Kept between HideAboveColliderForSec and the delayed ShowAboveCollider call so the same
    /// child is re-enabled.
    /// </summary>
    private Transform above;

    public override void InitData(int id)
    {
        base.InitData(id);

        if (shadowGO != null)
        {
            if (QualitySetting.Instance.IsLowQuality)
            {
                shadowGO.SetActive(false);
            }
            else
            {
                shadowGO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 执行碰撞效果
    /// </summary>
    public override void GetItem()
    {
        //UI提示记录
        SingletonBase<GameData>.Instance.PreTimeCollision = SingletonBase<GameTime>.Instance.RunTime;
        if (SingletonBase<GameData>.Instance.IsProtectShield)
        {
            // With a shield the hit is absorbed: the shield ends, a clear effect plays, items
            // within 50 units of the player's z are removed, and PreDead is skipped.
            PlayerController.Instance.playerPropController.EndProtectShield();

            PlayerCamera.Instance.ShowClearPS();
            CreateSectionManager.Instance.RemoveItemByDistance(PlayerController.Instance.transform.position.z, 50, true);
            return;
        }
        PlayerController.Instance.PreDead();
    }

    /// <summary>
    /// 削弱壁障:临时隐藏上方碰撞
    /// </summary>
    public void HideAboveColliderForSec()
    {
        above = transform.Find("AboveBoxClider");
        //上方已经隐藏过的场景壁障(坡道是路的子对象)
        if (above == null)
        {
            above = transform.Find("RoadAboveBoxClider");
        }
        if (above == null)
        {
            return;
        }

        above.gameObject.SetActive(false);
        Invoke("ShowAboveCollider", 0.6f);
    }

    private void ShowAboveCollider()
    {
        if (above != null)
        {
            above.gameObject.SetActive(true);
        }
    }
}
