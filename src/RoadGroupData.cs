/*
 * Reads road-group content and notes from "RoadGroupData". RefreshData reloads the table by
 * calling InitData again.
 */
using UnityEngine;

public class RoadGroupData : IData<RoadGroupData>
{
	public RoadGroupData()
	{
		InitData("RoadGroupData");
	}

    public void RefreshData()
    {
        InitData("RoadGroupData");
    }

    private bool IsTestSelfLocalData()
    {
        // Returns false, so GetContent always reads the Content column of this table.
        return false;
    }
    
	public string GetContent(int Id)
	{
        if (IsTestSelfLocalData())
        {
            return SelfLocalRoadGroupData.Instance.GetContent(Id.ToString());
        }
        else
        {
            return GetProperty("Content", Id);
        }
	}

	public string GetNote(int Id)
	{
		return GetProperty("Note", Id);
	}
}
