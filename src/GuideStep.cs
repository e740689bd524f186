/// <summary>
///   <para>Guide step.</para>
/// </summary>
public enum GuideStep
{
    /// <summary>
    /// Values follow declaration order from 0 (FirstEnterStartGame) to 21 (HomeStartHand), so
    /// inserting or reordering members changes the number of every later step.
    /// </summary>
    FirstEnterStartGame,
    GameUpOperation,
    GameDownOperation,
    GameLeftOperation,
    GameRightOperation,
    GameStartOperation,
    EnterBuildUpgrade,
    BuildItemUpgrade,
    SecondStartGame,
    EnterTreasure,
    OpenTreasure,
    QuickOpenTreasure,
    NowOpenTreasure,
    EnterCharacterUpgrade,
    PropUpgrade,
    Ranking,
    RankingRule,
    RankingDan,
    ClickEquipmentBtn,
    ClickPlaneBtn,
    ClickWingSwitch,
    HomeStartHand,
}
