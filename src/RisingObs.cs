/*
 * A wall that starts lowered at hideY and, once the player is within riseDistance on z, rises at
 * riseSpeed per second until its local y reaches 0, then stays up.
 */
using UnityEngine;

/// <summary>
/// 会升起的壁障墙
/// </summary>
public class RisingObs : ObstacleBase
{
    public float riseDistance;
    /// <summary>
    /// 隐藏壁障上升值
    /// </summary>
    public float hideY;
    public float riseSpeed = 10f;
    public Transform riseTran;
    /// <summary>
    /// 是否已升起
    /// </summary>
    private bool hasRise;

    public override void InitData(int id)
    {
        base.InitData(id);

        // With hideY at -3 and riseSpeed 10, the wall reaches y 0 after 0.3 seconds of rising and
        // is snapped to exactly zero.
        riseTran.localPosition = new Vector3(0, hideY, 0);
        hasRise = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (hasRise)
        {
            return;
        }

        Vector3 targetPos = PlayerController.Instance.transform.position;

        if (transform.position.z - targetPos.z < riseDistance)
        {
            riseTran.localPosition += new Vector3(0, riseSpeed * deltaTime, 0);
            if (riseTran.localPosition.y >= 0)
            {
                riseTran.localPosition = Vector3.zero;
                hasRise = true;
            }
        }
    }
}
