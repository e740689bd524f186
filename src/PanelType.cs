/// <summary>
/// Values are implicit, so each panel's number is its position in this list. Adding a panel
/// anywhere but the end shifts every later value and breaks any stored or serialized panel numbers.
/// </summary>
public enum PanelType
{
    MaininterfacePanel,
    CharacterDetailPanel,//角色详情
    BuildingDetailPanel,//建筑详情
    TreasurePanel,//宝箱
    GameUIPanel,//游戏界面

    BottomPartsPanel,//底部选项卡

    SettingPanel,//设置
    TaskPanel,//任务
    PausePanel,//暂停
    ResurreecPanel,//复活
    GameEndingScorePanel,//分数结算
    NewPlayerGiftPanel,//新手礼包
    LimitTimeGiftPanel,//限时礼包
    UpgradeGiftPanel,//升级礼包
    UnlockBuildingPanel,//解锁新的场景建筑
    RankingPanel,//角色排行
    ChangXiangGiftPanel,//常驻礼包
    AdSkillPanel,//广告技能界面
    ContinueFlyPanel,//续飞界面
    LastFlyPanel,//最后飞机界面
    TreasureProbabilityPanel,//宝箱概率界面
    MainTreasureProbabilityPanel,//主界面宝箱概率界面
    EquipmentPanel,//装备界面
    PropNotEnoughPanel,//道具不足
    NickNameSettingPanel,//昵称设置
    RankingRulePanel,//排位规则
    RankingRewardPanel,//排位奖励
    ExchangeCodeRewardPanel,//兑换码
    EquipUpgradePanel,//装备升级
    ShopPanel,//商店(水晶钻石)
    TreasureWinningPanel,//宝箱中将界面
    ShopSecondSurePanel,//商店确认界面
    PropertyDisplayPanel,//属性面板
    QuitGamePanel,//退出游戏
    FreeCheckPointGift,//免费章节
    MonthCardGiftPanel,//月卡礼包
    MonthCardGiftRewardPanel,//月卡礼包奖励
    SignPanel,//签到
    SignWeekPanel,//周签到
    MailBoxPanel,//邮箱
    VersionInfoPanel,//版本信息
    MonthCardInfoPanel,//月卡简介
    AdvertisementRewardPanel,//广告奖励获得
    RedPacketRewardPanel,//微信红包获得
    SignDoubleRewardPanel,//签到双倍奖励
    MainTreasureWinningPanel,//主界面宝箱中将界面
    WaitForPanel,//等待界面
    WarnTipPanel,//错误提示
}
