using System;

/// <summary>
/// Launches the game on the save of a player past every guide step who has signed in today and
/// finished the weekly sign, so only what a test sets pops up at the main menu.
/// </summary>
public static class ReturningPlayer
{
    public static string Boot(Action<PlayerData> change = null)
    {
        string folder = TestGame.Boot();
        PlayerData data = PlayerData.Instance;
        data.SetIsNewPlayer(false);
        data.SetUIGuideFirstStarGameState(true);
        data.SetUIGuideBuildUpgradeState(true);
        data.SetUIGuideEnterTreasureState(true);
        data.SetUIGuideOpenTreasureState(true);
        data.SetUIGuideNowOpenTreasureState(true);
        data.SetUIGuideCharacterUpgradeState(true);
        data.SetUIGuideRankingState(true);
        data.SetUIGuideRankingRuleState(true);
        data.SetUIGuideRankingDanState(true);
        data.SetGuideEquipmentState(true);
        data.SetCurrentDaySignState(true);
        data.SetLastSignTime(DateTime.Now.ToString());
        data.SetWeekLastSignTime(DateTime.Now.AddDays(-3).ToString());
        data.SetWeekContinuousSignDays(7);
        data.SetWeekExtraAwardGetState(new int[] { 1, 1, 1, 1, 1, 1, 1 });
        if (change != null)
        {
            change(data);
        }
        data.SaveData();
        return TestGame.Boot(folder);
    }

    public static bool Shows(PanelType type)
    {
        return UIManager.Instance.m_PanelDict[type].IsActiveInScene;
    }
}
