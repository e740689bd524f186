/*
 * Lazily creates a singleton over the CSV at SelfLocalData/SelfLocalSectionData.csv, holding the
 * same section columns as the SectionData table. InitData hands the path and header to
 * CheckAndInitData. The getters return a column as text for a string Id, except the two flag
 * getters, which parse to bool. SectionData calls these getters when its local-data switch is on.
 */
using UnityEngine;

public class SelfLocalSectionData : BasicSelfLocalData
{
    public static string fileName = "SelfLocalData/SelfLocalSectionData.csv";
    /// <summary>
    /// Ten columns: Id is the row key, and each remaining column is read by one getter below.
    /// </summary>
    private static string csvInitStr = "Id,Type,Note,Content,ItemId,SpeedType,StartSceneType,EndSceneType,HasTurnDoor,HasCheckPoint";

    private static SelfLocalSectionData instance;

    public static SelfLocalSectionData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SelfLocalSectionData();
            }
            return instance;
        }
    }
    
    public override void InitData()
    {
        CheckAndInitData(fileName, csvInitStr);
    }
    
    // 类型，汉字描述，按顺序为Common、Random、RuleRandom、ItemEnd、ClosedCircle，不可乱写
    public string GetTypeStr(string Id)
    {
        return GetProperty("Type", Id);
    }
    
    // 关卡含有的必有物体Id
    public string GetItemId(string Id)
    {
        return GetProperty("ItemId", Id);
    }
    
    // PathMoveType = { Cointinue,Stop,Back}
    public string GetStartSceneType(string Id)
    {
        return GetProperty("StartSceneType", Id);
    }
    
    /// <summary>
    /// The value is parsed with bool.Parse, so the cell must read True or False (any case,
    /// surrounding whitespace allowed), or the call throws; GetHasCheckPoint parses the same way.
    /// </summary>
    public bool GetHasTurnDoor(string Id)
    {
        var result = GetProperty("HasTurnDoor", Id);
        return bool.Parse(result);
    }
    
    // PathMoveType = { Cointinue,Stop,Back}
    public string GetEndSceneType(string Id)
    {
        return GetProperty("EndSceneType", Id);
    }
        
    // 备注
    public string GetNode(string Id)
    {
        return GetProperty("Note", Id);
    }
    
    public string GetContent(string Id)
    {
        return GetProperty("Content", Id);
    }
    
    // 关卡最大速度类型，ConstBrickData中的速度等级
    public string GetSpeedType(string Id)
    {
        return GetProperty("SpeedType", Id);
    }
    
    // 备用
    public bool GetHasCheckPoint(string Id)
    {
        var result = GetProperty("HasCheckPoint", Id);
        return bool.Parse(result);
    }
    
}
