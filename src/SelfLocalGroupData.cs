/*
 * Lazily creates a singleton over the CSV at SelfLocalData/SelfLocalGroupData.csv. InitData hands
 * that path and a header line to CheckAndInitData, and each getter reads one named column for the
 * row with the given string Id.
 */
using UnityEngine;

public class SelfLocalGroupData : BasicSelfLocalData
{
    public static string fileName = "SelfLocalData/SelfLocalGroupData.csv";
    /// <summary>
    /// The header names Type, Note and Content, the columns the getters query, with Id as the row
    /// key.
    /// </summary>
    private static string csvInitStr = "Id,Type,Note,Content";

    private static SelfLocalGroupData instance;

    public static SelfLocalGroupData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SelfLocalGroupData();
            }
            return instance;
        }
    }
    
    public override void InitData()
    {
        CheckAndInitData(fileName, csvInitStr);
    }
    
    // 地块GroupId类型 Turn-直角Link-连贯 Turn,Link
    public string GetType(string Id)
    {
        return GetProperty("Type", Id);
    }
    
    // GroupId备注
    public string GetNode(string Id)
    {
        return GetProperty("Note", Id);
    }
    
    // GroupId对应不同数量的ItemId配置，数量从上到下，克隆一份从0开始编号 "0-0,1-2"
    public string GetContent(string Id)
    {
        return GetProperty("Content", Id);
    }

}
