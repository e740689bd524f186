/*
 * Checks the daily and weekly sign-in flows of a returning player whose sign dates and counters
 * are set before launch. The tests click the sign buttons, check energy, crystals, streaks and
 * panel visibility, and reboot on the same folder to confirm that a sign holds across launches.
 */
using System;
using Xunit;

public class SignInTests
{
    [Fact]
    public void TheDailySignGrantsTodaysRewardOnceAndItsAdDoublingFails()
    {
        string folder = ReturningPlayer.Boot(d => d.SetLastSignTime(""));
        Assert.True(ReturningPlayer.Shows(PanelType.SignPanel));

        TestGame.Click("SignBtn");
        GameScene.RunFrames(30);
        // The doubling click is expected to fail: energy stays at the single 500 and no error is
        // logged.
        TestGame.Click("DoubleRewardBtn");
        GameScene.RunFrames(60);

        Assert.Equal(500, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(1, PlayerData.Instance.GetContinuousSignDays());
        TestGame.Click("DoubleRewardCloseBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.SignPanel));
        Assert.Equal(0, UnityEngine.Debug.errorCount);

        // After a reboot the panel stays closed and energy is unchanged, so the sign was saved and
        // is not paid twice.
        TestGame.Boot(folder);
        Assert.False(ReturningPlayer.Shows(PanelType.SignPanel));
        Assert.Equal(500, PlayerData.Instance.GetPropNum(PropType.Energy));
    }

    [Fact]
    public void ASecondTapOfTheSignButtonOnlyClosesThePanel()
    {
        ReturningPlayer.Boot(d => d.SetLastSignTime(""));

        TestGame.Click("SignBtn");
        // Both taps come before any frame runs; the second only closes the panel, so the reward
        // and the streak count once.
        TestGame.Click("SignBtn");
        GameScene.RunFrames(30);

        Assert.Equal(500, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(1, PlayerData.Instance.GetContinuousSignDays());
        Assert.False(ReturningPlayer.Shows(PanelType.SignPanel));
    }

    [Fact]
    public void TheDayAfterTheFourteenthTheSignOpensTheJewelChestAndStartsOver()
    {
        ReturningPlayer.Boot(d =>
        {
            // With a streak of 14 and the last sign two days back, signing opens the jewel chest
            // instead of the doubling panel, resets the streak to 0 and still marks today signed.
            d.SetContinuousSignDays(14);
            d.SetLastSignTime(DateTime.Now.AddDays(-2).ToString());
        });

        TestGame.Click("SignBtn");
        GameScene.RunFrames(60);

        Assert.True(ReturningPlayer.Shows(PanelType.MainTreasureWinningPanel));
        Assert.False(ReturningPlayer.Shows(PanelType.SignDoubleRewardPanel));
        Assert.Equal(0, PlayerData.Instance.GetContinuousSignDays());
        Assert.True(PlayerData.Instance.GetCurrentDaySignState());
    }

    [Fact]
    public void TheWeeklySignGrantsTheDayAndItsExtraOnlyOnceTheBestScoreReachesTheTarget()
    {
        ReturningPlayer.Boot(d =>
        {
            d.SetWeekLastSignTime("");
            d.SetWeekExtraAwardGetState(new int[7]);
        });
        Assert.True(ReturningPlayer.Shows(PanelType.SignWeekPanel));

        TestGame.Click("SignWeekGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(SignWeekData.Instance.GetAwardCount(1), PlayerData.Instance.GetPropNum(PropType.Energy));
        // Crystals stay at 0 because the best score is still below day 1's target, so only the day
        // award is paid.
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.False(ReturningPlayer.Shows(PanelType.SignWeekPanel));

        // Raising the best score to the target and reopening the panel lets a second Get pay the
        // extra, mark slot 0 claimed and leave the weekly streak at 1.
        PlayerData.Instance.SetScoreHistoryRecord(SignWeekData.Instance.GetTargetScore(1));
        TestGame.Click("goSignWeekBtn");
        GameScene.RunFrames(30);
        TestGame.Click("SignWeekGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(SignWeekData.Instance.GetAwardExtraCount(1), PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, PlayerData.Instance.GetWeekExtraAwardGetState());
        Assert.Equal(1, PlayerData.Instance.GetWeekContinuousSignDays());
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void TheWeeklySignOffersTheNextDayOnlyADayAfterTheLast()
    {
        string folder = ReturningPlayer.Boot(d =>
        {
            d.SetWeekContinuousSignDays(1);
            // Two hours after the last weekly sign the panel does not open.
            d.SetWeekLastSignTime(DateTime.Now.AddHours(-2).ToString());
            d.SetWeekExtraAwardGetState(new[] { 1, 1, 1, 1, 1, 1, 1 });
        });
        Assert.False(ReturningPlayer.Shows(PanelType.SignWeekPanel));

        // Moving the last sign just past one day back and saving before the reboot offers day 2,
        // whose award is checked against crystals.
        PlayerData.Instance.SetWeekLastSignTime(DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
        PlayerData.Instance.SaveData();
        TestGame.Boot(folder);
        TestGame.Click("SignWeekGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(SignWeekData.Instance.GetAwardCount(2), PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.Equal(2, PlayerData.Instance.GetWeekContinuousSignDays());
    }
}
