/// <summary>
/// Values run 1 to 12 with no zero, so default(PayType) matches no purchase. Existing numbers
/// should stay fixed when items are added.
/// </summary>
public enum PayType
{
    #region 首充礼包
    /// <summary> 新手礼包 </summary>
    NewPlayerGift=1,

    #endregion

    #region 直冲

    /// <summary> 18钥匙 </summary>
    EighteenKey=2,

    /// <summary> 125钥匙 </summary>
    OneHundredTwentyFiveKey=3,

    /// <summary> 325钥匙 </summary>
    ThreeHundredTwentyFiveKey=4,

    /// <summary> 700钥匙 </summary>
    SevenHundredKey=5,

    /// <summary> 80水晶 </summary>
    EightyCrystal=6,

    /// <summary> 160水晶 </summary>
    OneHundredSixtyCrystal=7,

    /// <summary> 240水晶 </summary>
    TwoHundredFortyCrystal=8,

    #endregion

    #region 礼包

    /// <summary> 限时礼包 </summary>
    LimitedTimeGift=9,

    /// <summary> 升级礼包 </summary>
    UpgradeGift=10,

    /// <summary> 月卡礼包 </summary>
    MonthCardGift=11,

    /// <summary> 常驻礼包 </summary>
    ChangXiangGift=12,

    #endregion
}
