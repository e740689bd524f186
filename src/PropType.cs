/// <summary>
/// Numbered 1 to 10 with no zero, so default(PropType) names no prop.
/// </summary>
public enum PropType
{
    /// <summary> 能量 </summary>
    Energy=1,

    /// <summary> 水晶 </summary>
    Crystal=2,

    /// <summary> 钥匙 </summary>
    Key=3,

    /// <summary> 宝箱 </summary>
    Chest=4,

    /// <summary> 能量光柱 </summary>
    EnergyBeam=5,

    /// <summary> 磁铁 </summary>
    Magnet=6,

    /// <summary> 护盾 </summary>
    Shield=7,

    /// <summary> 飞机 </summary>
    Aircraft=8,

    /// <summary> 局内双倍能量 </summary>
    DoubleEnergy=9,

    /// <summary> 局内双倍分数 </summary>
    DoubleScore=10,
}
