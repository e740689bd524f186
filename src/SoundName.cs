/// <summary>
/// Only ButtonClick to PropUpgrade and GameStart have explicit numbers; OpenTreasureGetProp falls
/// on 3, keeping GameStart's 4 contiguous. Everything after GameStart is numbered by position, so
/// inserting a member shifts all later sounds.
/// </summary>
public enum SoundName
{
    #region UI音效

    /// <summary> 按钮点击音效 </summary>
    ButtonClick = 0,
    /// <summary> 界面关闭按钮点击音效 </summary>
    CloseBtClick = 1,
    /// <summary> 属性升级音效 </summary>
    PropUpgrade = 2,

    /// <summary> 打开宝箱获得道具音效 </summary>
    OpenTreasureGetProp,

    #endregion

    #region 玩家音效

    /// <summary> 游戏开始音效 </summary>
    GameStart = 4,
    /// <summary> 解锁新的场景音效 </summary>
    UnlockNewScene,
    /// <summary> 确认建筑增生算分时音效 </summary>
    ScoreMultiAdd,
    /// <summary> 切换场景音效 </summary>
    SwitchScene,
    /// <summary> 击晕音效 </summary>
    Stun,
    /// <summary> 受伤音效 </summary>
    Hurt,
    /// <summary> 撞击静态障碍物音效 </summary>
    HitStaticObstacle,
    /// <summary> 撞击动态障碍物音效 </summary>
    HitMoveObstacle,
    /// <summary> 飞行音效 </summary>
    Fly,
    /// <summary> 飞行结束音效 </summary>
    FlyEnd,
    /// <summary> 跨过高障碍音效 </summary>
    UpObstacle,
    /// <summary> 跳过移动障碍物音效 </summary>
    MoveObstacle,
    /// <summary> 开始建筑增生音效 </summary>
    BuildUpgradeStart,
    /// <summary> 游戏结束音效 </summary>
    GameOver,
    /// <summary> 游戏胜利音效 </summary>
    Win,
    /// <summary> 玩家移动音效 </summary>
    Move,
    /// <summary> 刷新纪录音效 </summary>
    NewRecord,
    /// <summary> 弹出能量值 </summary>
    JackShow1,
    /// <summary> 拾取检查点产生的道具音效 </summary>
    GetCheckPointProp,
    /// <summary> 拾取普通道具音效 </summary>
    GetProp,
    /// <summary> 爆出章节开始宝箱音效 </summary>
    BurstTreasure,
    /// <summary> 打开章节开始宝箱音效 </summary>
    OpenTreasure,

    /// <summary> 获取brain系列音效 </summary>
    GetEnergy,
    /// <summary>
    /// GetEnergy0 to GetEnergy20 are consecutive (27 to 47), so GetEnergy0 + n gives GetEnergyn.
    /// Inserting inside this run breaks that arithmetic.
    /// </summary>
    GetEnergy0,
    GetEnergy1,
    GetEnergy2,
    GetEnergy3,
    GetEnergy4,
    GetEnergy5,
    GetEnergy6,
    GetEnergy7,
    GetEnergy8,
    GetEnergy9,
    GetEnergy10,
    GetEnergy11,
    GetEnergy12,
    GetEnergy13,
    GetEnergy14,
    GetEnergy15,
    GetEnergy16,
    GetEnergy17,
    GetEnergy18,
    GetEnergy19,
    GetEnergy20,
    /// <summary>
    /// NomalDie follows the energy run at 48; new sounds belong after it.
    /// </summary>
    NomalDie,
    #endregion
}
