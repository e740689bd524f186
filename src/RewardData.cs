/*
 * Reads reward rows from "RewardData": item id, name, count, drop rate and icon. GetIndex maps an
 * item id back to its row. RefreshData reloads the table.
 */
using System.Globalization;
using UnityEngine;

public class RewardData : IData<RewardData>
{
	public RewardData()
	{
		InitData("RewardData");
	}

	public void RefreshData()
	{
		InitData("RewardData");
	}

	public int GetItemId(int Id)
	{
		return int.Parse(GetProperty("ItemId", Id));
	}

	public string GetItemName(int Id)
	{
		return GetProperty("ItemName", Id);
	}

	public int GetItemCount(int Id)
	{
		return int.Parse(GetProperty("ItemCount", Id));
	}

	public float GetItemRate(int Id)
	{
		// Parsed with the invariant culture, so the rate must use '.' as its decimal separator.
		return float.Parse(GetProperty("ItemRate", Id), CultureInfo.InvariantCulture);
	}

	public int GetIndex(int Id)
	{
		// Scans rows 1 to DataRow and returns the first row whose ItemId equals the argument. It
		// returns -1, not 0, when nothing matches.
		for (int i = 1; i <= DataRow; i++)
		{
			if (GetItemId(i) == Id)
			{
				return i;
			}
		}

		return -1;
	}

    public string GetIconName(int Id)
    {
        return GetProperty("IconName", Id);
    }
}
