using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Launches the game on the save of a player past the first run and every guide step who has
/// signed in today and finished the weekly sign, so only what a test sets pops up at the main
/// menu; and the taps and reads the tests make there.
/// </summary>
public static class ReturningPlayer
{
    public static string Boot(Action<PlayerData> change = null)
    {
        string folder = TestGame.Boot();
        PlayerData data = PlayerData.Instance;
        data.SetIsFirstEnterGame(false);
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

    /// <summary>Clicks the object and lets the panels' show and hide effects finish.</summary>
    public static void Tap(string name)
    {
        TestGame.Click(name);
        GameScene.RunFrames(30);
    }

    public static string TextOf(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static bool IsShown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy;
    }
}
