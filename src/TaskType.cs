/// <summary>
/// Numbered from 1, so default(TaskType) names no task. Members up to UseReborn carry explicit
/// values 1 to 22. The last four are implicit and take 23 to 26 from their position after
/// UseReborn, so inserting a member before them renumbers them.
/// </summary>
public enum TaskType
{
    /// <summary> 单局内收集指定数量的金币三次 </summary>
    CollectCoin = 1,
    /// <summary> 单局内单次获得磁铁三个 </summary>
    CollectMagnet = 2,
    /// <summary> 单局内单次获得护盾三个 </summary>
    CollectSheild = 3,
    /// <summary> 单局内收集指定数量的使用磁铁获得的金币 </summary>
    CollectCoinByMagnet = 4,
    /// <summary> 单局内收集指定数量的飞行获得的金币 </summary>
    ColletCoinByFly = 5,

    /// <summary> 单局内利用滑翔翼成功穿过指定数量的障碍物（无惧碰撞1次） </summary>
    SlideThroughObstacle = 6,
    /// <summary> 单局内指定数量的高度的连续爬坡奔跑（无惧受击1次） </summary>
    UpperSlope = 7,
    /// <summary> 单局内使用滑翔翼滑翔分离车厢 </summary>
    SlidCrash = 8,
    /// <summary> 单局内进入跳转门多于1次 </summary>
    EnterTransferGate = 9,
    /// <summary> 单局内通过指定数量的检查点 </summary>
    GoThroughCheckPoint = 10,
    /// <summary> 单局跳转指定数量的车厢 </summary>
    SkipCar = 11,
    /// <summary> 单局内跳过指定数量的箱子 </summary>
    SkipBox = 12,
    /// <summary> 单局跳跃指定数量的路障 </summary>
    SkipRoadblocks = 13,
    /// <summary> 单局收集指定数量的分数 </summary>
    ColletScore = 14,

    /// <summary> 单局内连续奔跑指定的距离且不受到撞击 </summary>
    ContinueNoCollision = 15,
    /// <summary> 单局内连续奔跑指定距离不吃金币 </summary>
    ContinueNoColletCoin = 16,
    /// <summary> 单局内连续奔跑指定距离不碰箱子 </summary>
    ContinueNoSkipBox = 17,
    /// <summary> 单局内连续奔跑指定距离不越过滑翔障碍物和路障 </summary>
    ContinueNoGoThroughSlideRoadblocks = 18,
    /// <summary> 单局内连续左视角（左中间）指定距离 </summary>
    ContinueStayLeftMid = 19,
    /// <summary> 单局内连续右视角（右中间）指定距离 </summary>
    ContinueStayRightMid = 20,
    /// <summary> 单局内拾取指定数量的宝箱 </summary>
    ColletTreasure = 21,
    /// <summary> 单局使用复活次数 </summary>
    UseReborn=22,

    /// <summary> 单局连续奔跑指定时间 </summary>
    SingleRunTime,
    /// <summary> 单局拾取分数 </summary>
    SingleColletScore,
    /// <summary> 单局不使用道具拾取能量 </summary>
    SingleNoUsePropColletEnergy,
    /// <summary> 单局不使用道具拾取分数 </summary>
    SingleNoUsePropColletScore,
}
