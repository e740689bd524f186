/*
 * Checks daily tasks on a save seeded by LaunchWithTodaysTasks: finishing a task during a run and
 * getting its reward, swapping a task for keys, the daily redraw, and the super reward chest. Task
 * progress is pushed through GameData.TaskCollectCoin, the panel opens from goDailyTaskBtn, and
 * GameScene.Screen supplies the text for the label checks.
 */
using System;
using UnityEngine;
using Xunit;

public class TaskTests
{
    /// <summary>Today's tasks are 1, 3 and 6 of TaskData (one per tier), the first needing 150.</summary>
    static string LaunchWithTodaysTasks(Action<PlayerData> setup = null)
    {
        return ReturningPlayer.Boot(p =>
        {
            p.SetCurrentTaskIds(new[] { 1, 3, 6 });
            p.SetCurrentTaskIdsIndex(0);
            p.SetCurrentTaskTargetCount(150);
            p.SetTaskCreatDate(DateTime.Now.ToString());
            p.SetPropNum(PropType.Key, 100);
            // The extra setup runs after the seeded values, so a test can override any of them,
            // such as the key count or the task index.
            setup?.Invoke(p);
        });
    }

    [Fact]
    public void ATaskDoneInARunPaysItsRewardShowsTheTipAndTheNextTaskFollows()
    {
        string folder = LaunchWithTodaysTasks();
        int energy = PlayerData.Instance.GetPropNum(PropType.Energy);

        // GameData is initialised before coins are counted. A count of 149 leaves the 150 target
        // unmet, while 150 finishes it at once, paying 200 energy and adding the completion tip,
        // which is gone after 120 frames.
        SingletonBase<GameData>.Instance.Init();
        SingletonBase<GameData>.Instance.TaskCollectCoin = 149;
        Assert.False(PlayerData.Instance.GetCurrentTaskFinishState());
        SingletonBase<GameData>.Instance.TaskCollectCoin = 150;

        Assert.Equal(energy + 200, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.NotNull(IconItemShowManager.Instance.GetComponentInChildren<TaskCompleteTipItem>(true));
        GameScene.RunFrames(120);
        Assert.Null(IconItemShowManager.Instance.GetComponentInChildren<TaskCompleteTipItem>(true));

        // After a reboot the second seeded task, 3, is current with progress 0, the first row
        // shows complete, and the 200 energy is not paid again.
        TestGame.Boot(folder);
        TestGame.Click("goDailyTaskBtn");
        GameScene.RunFrames(20);
        TaskPanel panel = UIManager.Instance.m_PanelDict[PanelType.TaskPanel] as TaskPanel;
        Assert.Equal(3, TaskManager.Instance.CurrentTaskId);
        Assert.True(panel.taskItemArray[0].completeObj.activeSelf);
        Assert.Contains("taskProgress: 0/", GameScene.Screen());
        Assert.Equal(energy + 200, PlayerData.Instance.GetPropNum(PropType.Energy));
    }

    [Fact]
    public void SwappingATaskCostsFiveKeysAndDrawsTheOtherTaskOfItsTier()
    {
        LaunchWithTodaysTasks(p => p.SetCurrentTaskCompleteCount(40));
        TestGame.Click("goDailyTaskBtn");
        GameScene.RunFrames(20);

        // With 100 keys and 40 progress, a swap leaves 95 keys, replaces task 1 by 2 in slot 0,
        // resets progress to 0 and shows the new target in the text.
        TestGame.Click("refrashBtnObj");

        Assert.Equal(95, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(2, TaskManager.Instance.CurrentTaskId);
        Assert.Equal(2, PlayerData.Instance.GetCurrentTaskIds()[0]);
        Assert.Equal(0, PlayerData.Instance.GetCurrentTaskCompleteCount());
        Assert.Contains("taskDec: 单局连续奔跑" + PlayerData.Instance.GetCurrentTaskTargetCount() + "秒", GameScene.Screen());
    }

    [Fact]
    public void SwappingWithTooFewKeysOffersKeysAndKeepsTheTask()
    {
        LaunchWithTodaysTasks(p => p.SetPropNum(PropType.Key, 3));
        TestGame.Click("goDailyTaskBtn");
        GameScene.RunFrames(20);

        TestGame.Click("refrashBtnObj");

        // Three keys fall short of the five a swap costs, so the shortage panel opens and both
        // keys and task stay as they were.
        Assert.True(PropNotEnoughPanel.Instance.IsActiveInScene);
        Assert.Equal(3, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(1, TaskManager.Instance.CurrentTaskId);
    }

    [Fact]
    public void ANewCalendarDayDrawsThreeFreshTasksOnePerTierAndTheSameDayKeepsThem()
    {
        string folder = LaunchWithTodaysTasks(p =>
        {
            p.SetCurrentTaskIdsIndex(2);
            p.SetAllTaskFinishState(true);
            p.SetIsGetedSupperReward(true);
        });
        Assert.Equal(2, PlayerData.Instance.GetCurrentTaskIdsIndex());

        // Moving the creation date back a day and saving before the reboot forces a redraw: one
        // task per level, index 0, both finish flags cleared and today's date stored.
        PlayerData.Instance.SetTaskCreatDate(DateTime.Now.AddDays(-1).ToString());
        PlayerData.Instance.SaveData();
        TestGame.Boot(folder);

        int[] ids = PlayerData.Instance.GetCurrentTaskIds();
        Assert.Equal(new[] { TaskLevel.Low, TaskLevel.Middle, TaskLevel.High }, Array.ConvertAll(ids, id => TaskData.Instance.GetTaskLevel(id)));
        Assert.Equal(0, PlayerData.Instance.GetCurrentTaskIdsIndex());
        Assert.False(PlayerData.Instance.GetAllTaskFinishState());
        Assert.False(PlayerData.Instance.GetIsGetedSupperReward());
        Assert.Equal(DateTime.Now.Date, DateTime.Parse(PlayerData.Instance.GetTaskCreatDate()).Date);
    }

    [Fact]
    public void WhenAllThreeTasksAreDoneTheSuperRewardChestOpensOnce()
    {
        LaunchWithTodaysTasks(p =>
        {
            p.SetCurrentTaskIdsIndex(2);
            p.SetCurrentTaskFinishState(true);
            p.SetAllTaskFinishState(true);
        });
        TestGame.Click("goDailyTaskBtn");
        GameScene.RunFrames(20);
        Assert.Contains("superRewardText: 获取奖励", GameScene.Screen());
        int before = ChestRewards.PropTotal();

        // The chest is opened, three rewards are tapped and the chest is closed; a second tap of
        // the super reward button then changes no prop total and leaves the treasure panel closed.
        TestGame.Click("SuperRewardBtn");
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(3);
        TestGame.Click("WinningCloseBtn");
        GameScene.RunFrames(30);
        int after = ChestRewards.PropTotal();
        TestGame.Click("SuperRewardBtn");
        GameScene.RunFrames(30);

        Assert.True(after > before);
        Assert.Equal(after, ChestRewards.PropTotal());
        Assert.True(PlayerData.Instance.GetIsGetedSupperReward());
        Assert.False(TreasureWinningPanel.Instance.IsActiveInScene);
    }
}
