/*
 * Saucer obstacle that lets a grounded, rolling player slide under it by disabling its top
 * collider; otherwise the normal obstacle hit runs.
 */
using UnityEngine;

/// <summary>
/// 会移动的壁障—飞碟
/// </summary>
public class PlaneObs : MovingObs
{
    /// <summary>
    /// 该值以上可滑行通过
    /// 小于该值，不可滑行
    /// </summary>
    [Header("小于这个值,不可下滑")]
    public float groundHight = 1f;

    public override void GetItem()
    {
        PlayerMoveController pmc = PlayerController.Instance.playerMoveController;
        bool isLand = pmc.IsPlayerGrounded();
        // Height is measured from the player's last grounded y; e.g. saucer y 1.5 minus 0 is not
        // below groundHight 1, so sliding passes.
        bool isLow = transform.position.y - pmc.lastGroundedY < groundHight;
        bool isSlide = pmc.playerState == PlayerMoveController.PlayerMoveState.Roll;

        if (isLand && !isLow  && isSlide)
        {
            Transform above = transform.Find("AboveBoxClider");
            above.gameObject.SetActive(false);
            return;
        }
        base.GetItem();
    }
}
