/*
 * Keeps season data as one raw string, read from and written to the SeasonJsonData file through
 * FileTool without parsing.
 */
using UnityEngine;
using MiniJSON;

public class SeasonJsonData : IJsonData<SeasonJsonData>
{
    /// <summary>
    /// 文件名
    /// </summary>
    private string fileName = string.Empty;

    public SeasonJsonData()
	{
        fileName = "SeasonJsonData";
    }

    public string GetJsonData()
    {
        return FileTool.ReadFile(fileName, false);
    }

    public void SetJsonData(string data)
    {
        FileTool.createORwriteFile(fileName, data);
    }
}
