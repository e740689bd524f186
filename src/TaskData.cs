/*
 * Reads task definitions from the "TaskData" table by Id. Descriptions and icons come back as
 * text, award types and counts as '|'-split int arrays, and TaskType and TaskLevel through
 * Enum.Parse, which throws on text that is neither a member name nor a number.
 */
using System;
using UnityEngine;

public class TaskData : IData<TaskData>
{
    public TaskData()
    {
        InitData("TaskData");
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public TaskType GetTaskType(int id)
    {
        return (TaskType) Enum.Parse(typeof(TaskType), GetProperty("TaskType", id));
    }

    //任务目标数量 不填 为填二个 表示 随机一个数
    public int GetTargetCount(int id)
    {
        string targetCountStr = GetProperty("TargetCount", id);
        int[] param = ConvertTool.StringToAnyTypeArray<int>(targetCountStr, '|');
        // Two numbers are needed, and fewer logs an error and yields 0. Equal values give a fixed
        // count. Otherwise the int Random.Range excludes its upper bound, so the +1 makes 3|5
        // return 3, 4 or 5.
        if (param.Length < 2)
        {
            Debug.LogError("TargetCount Format Error");
            return 0;
        }
        else if (param[0] == param[1])
        {
            return param[0];
        }
        else
        {
            return UnityEngine.Random.Range(param[0], param[1] + 1);
        }
    }

    public string GetTaskIcon(int id)
    {
        return GetProperty("TaskIcon", id);
    }

    public int[] GetAwardType(int id)
    {
        string awardTypeStr = GetProperty("AwardType", id);
        return ConvertTool.StringToAnyTypeArray<int>(awardTypeStr, '|');
    }

    public int[] GetAwardCount(int id)
    {
        string awardCountStr = GetProperty("AwardCount", id);
        return ConvertTool.StringToAnyTypeArray<int>(awardCountStr, '|');
    }

    public TaskLevel GetTaskLevel(int id)
    {
        return (TaskLevel) Enum.Parse(typeof(TaskLevel), GetProperty("Level", id));
    }

}
