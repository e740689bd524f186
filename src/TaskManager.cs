/*
 * Keeps a daily set of three tasks, one drawn per difficulty level, and checks progress reports
 * against the current one. Init sorts task rows into per-level pools. It then draws a fresh set
 * when the saved creation date is from another day, or otherwise restores the saved task, and it
 * steps past a task that was already finished. The current id, type and target are cached in
 * fields while PlayerData holds the persisted list, index, target, progress and finish flags, so
 * every method that changes the task writes to both. Check pays out rewards when a report meets
 * the target, and RefrashTask moves on to the next slot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TaskManager : SingletonBase<TaskManager>
{
    public int CurrentTaskId;

    public int CurrentTaskTargetAmount
    {
        get { return currentTaskTargetAmount; }
        set { currentTaskTargetAmount = value; }
    }

    private TaskType currentTaskType;
    private int currentTaskTargetAmount;
    /// <summary>
    /// Row ids grouped by difficulty. Init fills it once, and Dictionary.Add throws if Init runs a
    /// second time.
    /// </summary>
    public Dictionary<TaskLevel, List<int>> TaskPoolDic = new Dictionary<TaskLevel, List<int>>(); //按照等级放入对应列表
    /// <summary>
    /// Ids the player has rerolled away from in the current slot; RefrashCurrentTask avoids them,
    /// and Init and RefrashTask clear the list.
    /// </summary>
    private List<int> refrashedTaskIdList = new List<int>(); //记录因某些原因刷新掉的任务

    public void Init()
    {
        List<int> lowList = new List<int>();
        List<int> middleList = new List<int>();
        List<int> highList = new List<int>();

        var dataRow = SingletonBase<TaskData>.Instance.GetDataRow();
        // Task rows are one-based, and a row with any other level goes into no pool.
        for (int i = 1; i <= dataRow; i++)
        {
            if (SingletonBase<TaskData>.Instance.GetTaskLevel(i) == TaskLevel.Low)
            {
                lowList.Add(i);
            }
            else if (SingletonBase<TaskData>.Instance.GetTaskLevel(i) == TaskLevel.Middle)
            {
                middleList.Add(i);
            }
            else if (SingletonBase<TaskData>.Instance.GetTaskLevel(i) == TaskLevel.High)
            {
                highList.Add(i);
            }
        }

        TaskPoolDic.Add(TaskLevel.Low, lowList);
        TaskPoolDic.Add(TaskLevel.Middle, middleList);
        TaskPoolDic.Add(TaskLevel.High, highList);

        // The pools must be filled first, because CreatTask draws from them.
        CheckCreatTask();

        refrashedTaskIdList.Clear();

        // On startup, a finished current task that is not the last one is skipped by moving to the
        // next slot.
        if (SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState()
            && !SingletonBase<PlayerData>.Instance.GetAllTaskFinishState())
        {
            RefrashTask();
        }
    }

    private void CheckCreatTask()
    {
        var creatTime = SingletonBase<PlayerData>.Instance.GetTaskCreatDate();
        if (string.IsNullOrEmpty(creatTime))
        {
            CreatTask();
        }
        else
        {
            // A new set is drawn only when the saved time is in the past and on another calendar
            // day; otherwise the saved slot is restored. A set created at 23:00 and checked at
            // 01:00 the next day is redrawn, while a check later on the same day keeps it.
            var time = System.DateTime.Now - DateTime.Parse(creatTime, CultureInfo.InvariantCulture);
            if (time.TotalHours > 0)
            {
                if (DateTime.Now.Date != DateTime.Parse(creatTime, CultureInfo.InvariantCulture).Date)
                {
                    CreatTask();
                    return;
                }
            }

      
            // Restores from PlayerData instead of redrawing, which keeps the stored target that
            // was already scaled when the task was set.
            int[] taskList = SingletonBase<PlayerData>.Instance.GetCurrentTaskIds();
            var index = SingletonBase<PlayerData>.Instance.GetCurrentTaskIdsIndex();
            CurrentTaskId = taskList[index];
            currentTaskType = SingletonBase<TaskData>.Instance.GetTaskType(CurrentTaskId);
            CurrentTaskTargetAmount = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount();
        }
    }

    //创建任务
    public void CreatTask()
    {
        // One slot per level, indexed by the TaskLevel value cast to int, so those values must
        // fall in 0..2. Each pool must also be non-empty, since the int overload of Random.Range
        // excludes its upper bound and an empty pool leaves no index to pick.
        int[] list = new int[3];
        foreach (var key in TaskPoolDic.Keys)
        {
            list[(int)key] = TaskPoolDic[key][UnityEngine.Random.Range(0, TaskPoolDic[key].Count)];
        }

        // Slot 0 is always the first task of a new set.
        CurrentTaskId = list[0];
        currentTaskType = SingletonBase<TaskData>.Instance.GetTaskType(CurrentTaskId);

        // Score tasks scale with the player's score multiple, so a table target of 100 at multiple
        // 3 becomes 300; other types use the table value unchanged.
        if (currentTaskType == TaskType.ColletScore
            || currentTaskType == TaskType.SingleColletScore
            || currentTaskType == TaskType.SingleNoUsePropColletScore)
        {
            CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId) *
                                      SingletonBase<PlayerData>.Instance.GetScoreMultiple();
        }
        else
        {
            CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId);
        }

        SingletonBase<PlayerData>.Instance.SetCurrentTaskTargetCount(CurrentTaskTargetAmount);

        //保存
        SingletonBase<PlayerData>.Instance.SetCurrentTaskIds(list);
        // Everything that describes the set is reset together: index, all-finished flag, creation
        // date, progress, finish flag and super-reward flag.
        SingletonBase<PlayerData>.Instance.SetCurrentTaskIdsIndex(0);
        SingletonBase<PlayerData>.Instance.SetAllTaskFinishState(false);
        // Stored in the invariant culture and read back with DateTime.Parse in the same culture.
        SingletonBase<PlayerData>.Instance.SetTaskCreatDate(System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
        SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount();
        SingletonBase<PlayerData>.Instance.SetCurrentTaskFinishState(false);
        SingletonBase<PlayerData>.Instance.SetIsGetedSupperReward(false);
    }

    //刷新任务
    public void RefrashTask()
    {
        //获取当前的TaskId
        int taskInde = SingletonBase<PlayerData>.Instance.GetCurrentTaskIdsIndex();
        // Index 0 moves to 1 and index 1 to 2, loading that slot's id and target; at index 2 no
        // slot follows, so only the all-finished flag is set.
        if (taskInde < 2) //已经是最后一个了 就不会 有刷新
        {
            SingletonBase<PlayerData>.Instance.SetCurrentTaskIdsIndex(taskInde + 1);
            int[] list = SingletonBase<PlayerData>.Instance.GetCurrentTaskIds();
            CurrentTaskId = list[taskInde + 1];
            currentTaskType = SingletonBase<TaskData>.Instance.GetTaskType(CurrentTaskId);

            if (currentTaskType == TaskType.ColletScore
                || currentTaskType == TaskType.SingleColletScore
                || currentTaskType == TaskType.SingleNoUsePropColletScore)
            {
                CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId) *
                                          SingletonBase<PlayerData>.Instance.GetScoreMultiple();
            }
            else
            {
                CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId);
            }

            SingletonBase<PlayerData>.Instance.SetCurrentTaskTargetCount(CurrentTaskTargetAmount);
            SingletonBase<PlayerData>.Instance.SetCurrentTaskFinishState(false);
        }
        else
        {
            //三个任务全部完成
            SingletonBase<PlayerData>.Instance.SetAllTaskFinishState(true);
        }

        // Progress, reroll history and the super-reward flag are reset on both branches.
        refrashedTaskIdList.Clear();
        SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount();
        SingletonBase<PlayerData>.Instance.SetIsGetedSupperReward(false);
    }

    public void RefrashCurrentTask()
    {
        int taskIndex = SingletonBase<PlayerData>.Instance.GetCurrentTaskIdsIndex();
        // The outgoing id is remembered so it is not drawn again for this slot.
        if (!refrashedTaskIdList.Contains(CurrentTaskId))
        {
            refrashedTaskIdList.Add(CurrentTaskId);
        }

        //随机出一个新的任务id 不能刷新重复的ID
        var candidateIds = new List<int>();
        // The slot index is cast to TaskLevel to pick the pool, matching how CreatTask placed each
        // level in the slot of its own value.
        candidateIds.AddRange(TaskPoolDic[(TaskLevel)taskIndex]);
        //判断 如果全部都 被刷新了那么 就必须从刷新列表中随机选一个
        for (int i = candidateIds.Count - 1; i >= 0; i--)
        {
            if (refrashedTaskIdList.Contains(candidateIds[i]))
            {
                candidateIds.Remove(candidateIds[i]);
            }
        }

        int newTaskId;
        if (candidateIds.Count > 0)
        {
            newTaskId = candidateIds[UnityEngine.Random.Range(0, candidateIds.Count)];
        }
        else
        {
            // When every id of this level has been rerolled away, one of them is reused, so the
            // draw can return the task being replaced.
            newTaskId = refrashedTaskIdList[UnityEngine.Random.Range(0, refrashedTaskIdList.Count)];
        }

        // Only this slot is overwritten; the other slots keep their ids.
        SingletonBase<PlayerData>.Instance.SetCurrentTaskIds(taskIndex, newTaskId);
        CurrentTaskId = newTaskId;
        currentTaskType = SingletonBase<TaskData>.Instance.GetTaskType(CurrentTaskId);

        if (currentTaskType == TaskType.ColletScore
            || currentTaskType == TaskType.SingleColletScore
            || currentTaskType == TaskType.SingleNoUsePropColletScore)
        {
            CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId) *
                                      SingletonBase<PlayerData>.Instance.GetScoreMultiple();
        }
        else
        {
            CurrentTaskTargetAmount = SingletonBase<TaskData>.Instance.GetTargetCount(CurrentTaskId);
        }

        SingletonBase<PlayerData>.Instance.SetCurrentTaskTargetCount(CurrentTaskTargetAmount);
        //更新之前任务的完成进度
        SingletonBase<PlayerData>.Instance.ClearCurrentTaskCompleteCount();
        SingletonBase<PlayerData>.Instance.SetCurrentTaskFinishState(false);
        SingletonBase<PlayerData>.Instance.SetIsGetedSupperReward(false);
    }

    public void Check(TaskType type, int amount)
    {
        // Fires only for reports of the current type whose amount reaches the target, and never
        // after all three tasks are done.
        if (type == currentTaskType && amount >= CurrentTaskTargetAmount
                                    && !SingletonBase<PlayerData>.Instance.GetAllTaskFinishState())
        {
            var award = SingletonBase<TaskData>.Instance.GetAwardCount(CurrentTaskId);
            var propType = SingletonBase<TaskData>.Instance.GetAwardType(CurrentTaskId);
            // The counts and award types are read as parallel arrays, with pair i giving the count
            // for type i; the loop length comes from the counts.
            var length = award.Length;
            for (int i = 0; i < length; i++)
            {
                SingletonBase<PlayerData>.Instance
                    .AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propType[i]),
                        award[i]);
            }

            //记录任务完成状态
            SingletonBase<PlayerData>.Instance.SetCurrentTaskFinishState(true);
            SingletonBase<PlayerData>.Instance.SaveData();
            AudioManager.Instance.PlaySound(SoundName.NewRecord);
            //弹出界面
            IconItemShowManager.Instance.ShowTaskCompleteTip(null);

            Debug.Log(type + " finish");

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Complete,
                new[]
                {
                    "CurrentDay",
                    SingletonBase<PlayerData>.Instance.GetContinuousSignDays().ToString()
                });
        }
    }
}
