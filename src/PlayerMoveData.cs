/*
 * Holds the runner's tunable movement values (jump speed, gravity phases, fall and fly speeds,
 * lane change speed, timers) as one ScriptableObject asset loaded from Resources. It also keeps an
 * ordered speed table, with the current step tracked in speedLevelIndex. Callers read the values
 * through the static Instance; AddSpeedLevel steps forward through the table and GetCurLevelSpeed
 * reads the current step.
 */
using UnityEngine;

public class PlayerMoveData : ScriptableObject
{
    private static PlayerMoveData _instance = null;
    /// <summary>
    /// Loads the asset on first access and caches it. If Resources.Load finds nothing, the cache
    /// stays null and the next access tries again.
    /// </summary>
    public static PlayerMoveData Instance  
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<PlayerMoveData>("Player Move Data");
            }
            return _instance;
        }
    } 

    /// <summary>
    /// Replaces the cached instance with a fresh load, whether or not one was already cached.
    /// </summary>
    public void RefreshData()
    {
        _instance = Resources.Load<PlayerMoveData>("Player Move Data");
    }

    //速度
    [Header("跳起来的速度")]
    public float jumpUpInitSpeed = 10.0f;
    [Header("跳起来的重力")]
    public float gravityUp = 25.0f;
    [Header("跳起来的重力变化")]
    public float gravityUpChange = 0;
    [Header("下落速度达到这个值时，改变重力")]
    public float downGravityChangeSpeedThreshold = -0.8f;
    [Header("半空重力")]
    public float gravityHight = 60.0f;
    [Header("下降重力")]
    public float gravityDown = 60.0f;
    [Header("下降重力变化")]
    public float gravityDownChange = 0.0f;
    [Header("加速下滑的速度")]
    public float jumpDownSpeed = 20.0f;
    [Header("从平台掉落的速度")]
    public float fallDownSpeed = 14.0f;
    [Header("眩晕掉落的速度")]
    public float hurtFallDownSpeed = 14.0f;
    [Header("飞行的速度")]
    public float flySpeed = 30.0f;
    [Header("角色死亡下落的速度")]
    public float deadFallDownSpeed = -3.0f;
    [Header("眩晕死亡下落的速度")]
    public float dizzDeadFallDownSpeed = -9.0f;
    [Header("角色左右切道的速度")]
    public float changeLaneSpeed = 8.8f;

    [Header("速度等级")]
    public float[] speedLevel;

    public int speedLevelIndex = 0;

    [Space(10)]
    [Header("楼梯角度 （上楼梯减速）"), Range(10.0f, 90.0f)]
    public float LadderAngle = 60f;
    //眩晕时间
    [Header("眩晕时间 s")]
    public float DizzTime = 7.0f;
    //检查点加速的时间
    [Header("检查点加速的时间 (秒)")]
    public float checkPointAddSpeedTime = 8.0f;
    //空中转弯，角色模型转动的角度
    [Header("半空切道 角色转动的角度")]
    public float turnAngle = 30.0f;

    [Header("传送门空间，角色真实的移动速度")]
    public float playerTurnRealMoveSpeed = 80f;
    [Header("传送门空间，角色空间的移动速度")]
    public float playerTurnSpaceMoveSpeed = 25f;


    public float GetSpeedByLevel(int level)
    {
        return speedLevel[level];
    }
    public float GetCurLevelSpeed()
    {
        return speedLevel[speedLevelIndex];
    }
    /// <summary>
    /// Advances one step and stays on the last entry once it is reached: with four levels, index 3
    /// stays 3.
    /// </summary>
    public void AddSpeedLevel()
    {
        speedLevelIndex++;
        if (speedLevelIndex >= speedLevel.Length)
        {
            speedLevelIndex = speedLevel.Length - 1;
        }

    }
}
