using UnityEngine;

/// <summary>
/// 会移动的滚动壁障
/// </summary>
public class RollingObs : ObstacleBase
{
    public Transform modelTran;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed;
    /// <summary>
    /// 滚动速度
    /// </summary>
    public float rollSpeed;

    /// <summary>
    /// Rolls forward with no end check. Recycling depends on the pool.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
        // A negative x rotation makes the model roll toward the runner as it moves back.
        modelTran.Rotate(new Vector3(-rollSpeed * deltaTime, 0, 0));
    }
}
