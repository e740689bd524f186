/*
 * Reads and writes the resource version code and name as properties of the JSON data set up under
 * "ResVersionData".
 */
using UnityEngine;

public class ResVersionData : IJsonData<ResVersionData>
{
	public ResVersionData()
	{
        InitData("ResVersionData");
    }

    public int GetResVerCode()
    {
        // The stored value is turned to text and parsed, so a non-numeric value throws.
        return int.Parse(GetProperty("resVerCode").ToString()); ;
    }

    public void SetResVerCode(int code)
    {
        SetProperty("resVerCode",code);
    }

    public string GetResVerName()
    {
        return GetProperty("resVerName").ToString(); ;
    }

    public void SetResVerName(string verName)
    {
        SetProperty("resVerName", verName);
    }
}
