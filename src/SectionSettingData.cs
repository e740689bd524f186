/*
 * Game-wide tuning asset, loaded lazily from Resources as "Section Setting Data". It supplies
 * section counts and checkpoint patterns per speed tier, coin and camera values, item ids to skip
 * when recycling, the guide section id, and transition road names per scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionSettingData : ScriptableObject
{
    private static SectionSettingData _instance = null;

    /// <summary>
    /// The count of sections spent at each tier before SetNextSectionData moves to the next one;
    /// Four repeats its own count.
    /// </summary>
    [Header("速度等级1的路段组数量")]
    public int Speed1SectionCount = 1;
    [Header("速度等级2的路段组数量")]
    public int Speed2SectionCount = 2;
    [Header("速度等级3的路段组数量")]
    public int Speed3SectionCount = 2;
    [Header("速度等级4的路段组数量")]
    public int Speed4SectionCount = 3;

    /// <summary>
    /// Indexed by the tier's section counter, so each array needs at least as many entries as its
    /// tier's count; only the value 1 means a checkpoint.
    /// </summary>
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed1SectionCondition;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed2SectionCondition;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed3SectionCondition;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed4SectionCondition;

    [Header("0:展示场景，1:Low，2:Middle，3:Hight")]
    public float[] farClipPlaneArr;

    [Header("车灯闪亮的距离")]
    public float lightDistance = 50f;
    [Header("金币初始角度的差值")]
    public float coinDeltaAngle = 15f;
    [Header("金币旋转的速度")]
    public float coinRotateSpeed = 50f;
    [Header("障碍物从空中开始掉落时，与角色的Z轴距离")]
    public float fallDownDistance = 80f;
    [Header("高分榜-用户数量")]
    public float topUserCount = 30f;
    [Header("我的排行榜-用户数量")]
    public float nearUserCount = 30f;
    [Header("赛季榜-用户数量")]
    public float seasonUserCount = 30f;

    [Header("忽略回收的道具id列表")]
    public List<int> ignoreIdList = new List<int>();

    [Header("新手教程的SectionId")]
    public int guideSectionId = 11111;

    [Header("磁铁吸附的前置值")]
    public float[] magnetForwardLevel;


    [Header("传送门的过度道路")]
    public string[] turnRoadNameArr;
    [Header("传送门的过度场景")]
    public string[] turnEnvironmentNameArr;

    /// <summary>
    /// Loads the asset on first access and caches it; it stays null if the resource is missing.
    /// </summary>
    public static SectionSettingData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<SectionSettingData>("Section Setting Data");
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reloads the asset, replacing the cached instance.
    /// </summary>
    public void RefreshData()
    {
        _instance = Resources.Load<SectionSettingData>("Section Setting Data");
    }

    /// <summary>
    /// Returns 0 for any speed value outside One to Four.
    /// </summary>
    public  int GetSectionCountBySpeedType(SpeedType sType)
    {
        int speedCount = 0;
        switch (sType)
        {
            case SpeedType.One:
                speedCount = Speed1SectionCount;
                break;
            case SpeedType.Two:
                speedCount = Speed2SectionCount;
                break;
            case SpeedType.Three:
                speedCount = Speed3SectionCount;
                break;
            case SpeedType.Four:
                speedCount = Speed4SectionCount;
                break;
        }
        return speedCount;
    }

    /// <summary>
    /// Reads the tier's condition array at index; for example, with Speed2SectionCondition {0, 1},
    /// index 1 gives true.
    /// </summary>
    public bool GetHasCheckPointBySpeedTypeIndex(SpeedType sType,int index)
    {
        int condition = 0;
        switch (sType)
        {
            case SpeedType.One:
                condition = Speed1SectionCondition[index];
                break;
            case SpeedType.Two:
                condition = Speed2SectionCondition[index];
                break;
            case SpeedType.Three:
                condition = Speed3SectionCondition[index];
                break;
            case SpeedType.Four:
                condition = Speed4SectionCondition[index];
                break;
        }
        return condition == 1 ? true : false;
    }

    /// <summary>
    /// Indexed by the player's current speed level.
    /// </summary>
    public float GetMagnetForward()
    {
        return magnetForwardLevel[PlayerMoveData.Instance.speedLevelIndex];
    }

    /// <summary>
    /// Both name arrays are indexed by the scene's enum value, so their order must follow
    /// SceneType.
    /// </summary>
    public string GetTurnRoadName(SceneType sceneType)
    {
        return turnRoadNameArr[(int)sceneType];
    }

    public string GetTurnEnvironmentName(SceneType sceneType)
    {
        return turnEnvironmentNameArr[(int)sceneType];
    }
}
