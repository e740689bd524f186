using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A returning player: every guide done and today's sign-ins taken, relaunched on the full main menu.</summary>
public static class MenuPlayer
{
    /// <summary>Boots a new save, marks it as such a player's, lets setup change it, and relaunches on it.</summary>
    public static string Boot(Action<PlayerData> setup = null)
    {
        string folder = TestGame.Boot();
        PlayerData p = PlayerData.Instance;
        p.SetIsFirstEnterGame(false);
        p.SetIsNewPlayer(false);
        p.SetUIGuideFirstStarGameState(true);
        p.SetUIGuideBuildUpgradeState(true);
        p.SetUIGuideEnterTreasureState(true);
        p.SetUIGuideOpenTreasureState(true);
        p.SetUIGuideNowOpenTreasureState(true);
        p.SetUIGuideCharacterUpgradeState(true);
        p.SetUIGuideRankingState(true);
        p.SetUIGuideRankingRuleState(true);
        p.SetUIGuideRankingDanState(true);
        p.SetGuideEquipmentState(true);
        string now = DateTime.Now.ToString();
        p.SetCurrentDaySignState(true);
        p.SetLastSignTime(now);
        p.SetWeekCurrentDaySignState(true);
        p.SetWeekLastSignTime(now);
        p.SetWeekFirstSignTime(now);
        p.SetWeekContinuousSignDays(7);
        p.SetWeekExtraAwardGetState(new[] { 1, 1, 1, 1, 1, 1, 1 });
        setup?.Invoke(p);
        p.SaveData();
        TestGame.Boot(folder);
        return folder;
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
