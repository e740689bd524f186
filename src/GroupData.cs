/*
 * Reads group content and notes from the table loaded as "GroupData". RefreshData reloads the
 * table by calling InitData again.
 */
using UnityEngine;

public class GroupData : IData<GroupData>
{
    public GroupData()
    {
        InitData("GroupData");
    }

    public void RefreshData()
    {
        InitData("GroupData");
    }

    private bool IsTestSelfLocalData()
    {
        // Returns false, so GetContent always reads this table rather than SelfLocalGroupData.
        return false;
    }

    public string GetContent(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalGroupData.Instance.GetContent(Id.ToString());
        }
        else
        {
            return GetProperty("Content", Id);
        }
    }
    public string GetNode(int Id)
    {
        return GetProperty("Note", Id);
    }
}
