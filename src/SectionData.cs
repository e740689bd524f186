/*
 * Reads level section rows from the "SectionData" table by integer Id and returns each column as a
 * string or as a parsed int or bool. Each getter first checks IsTestSelfLocalData. When that check
 * is true, the same column is read from the SelfLocalSectionData CSV singleton using the Id as a
 * string. Otherwise it is read from the loaded table. RefreshData repeats the constructor's load,
 * so later reads see the reloaded table.
 */
using UnityEngine;

/// <summary>
/// 关卡数据表（打表）
/// </summary>
public class SectionData : IData<SectionData>
{
    public SectionData()
    {
        InitData("SectionData");
    }

    public void RefreshData()
    {
        InitData("SectionData");
    }

    /// <summary>
    /// 添加了动态地块，数据需要处理个本地打的表里，但是测试不要太麻烦
    /// 使用本地逻辑更新完运营再打表快吧
    /// </summary>
    bool IsTestSelfLocalData()
    {
        // Returning false sends every getter and GetDataRow to the loaded table; returning true
        // would switch all of them to the local CSV at once.
        return false;
    }

    /// <summary>
    /// The row count follows the same source switch, so loops over rows stay in step with the
    /// getters.
    /// </summary>
    public override int GetDataRow()
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetDataRow();
        }
        return base.GetDataRow();
    }

    public string GetContent(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetContent(Id.ToString());
        }
        return GetProperty("Content", Id);
    }

    public string GetNote(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetNode(Id.ToString());
        }
        return GetProperty("Note", Id);
    }

    public string GetTypeStr(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetTypeStr(Id.ToString());
        }
        return GetProperty("Type", Id);
    }

    /// <summary>
    /// ItemId and the two boolean columns are parsed strictly: an empty or malformed cell makes
    /// int.Parse or bool.Parse throw instead of yielding a default.
    /// </summary>
    public int GetItemId(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return int.Parse(SelfLocalSectionData.Instance.GetItemId(Id.ToString()));
        }
        return int.Parse(GetProperty("ItemId", Id));
    }

    public string GetStartSceneType(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetStartSceneType(Id.ToString());
        }
        return GetProperty("StartSceneType", Id);
    }

    public bool GetHasTurnDoor(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetHasTurnDoor(Id.ToString());
        }
        return bool.Parse(GetProperty("HasTurnDoor", Id));
    }
    
    
    public string GetEndSceneType(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetEndSceneType(Id.ToString());
        }
        return GetProperty("EndSceneType", Id);
    }
    
    
    public string GetSpeedType(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetSpeedType(Id.ToString());
        }
        return GetProperty("SpeedType", Id);
    }
    
    
    public bool GetHasCheckPoint(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalSectionData.Instance.GetHasCheckPoint(Id.ToString());
        }
        return bool.Parse(GetProperty("HasCheckPoint", Id));
    }
    
}
