using System.Globalization;
using UnityEngine;

public class RandomPropData : IData<RandomPropData>
{
	public RandomPropData()
	{
		InitData("RandomPropData");
	}

	public void RefreshData()
	{
		InitData("RandomPropData");
	}

	public int GetItemId(int Id)
	{
		return int.Parse(GetProperty("ItemId", Id));
	}

	public string GetItemName(int Id)
	{
		return GetProperty("ItemName", Id);
	}

	public float GetItemRate(int Id)
	{
		// float.Parse uses the invariant culture, so the rate cell must use '.' as its decimal
		// separator.
		return float.Parse(GetProperty("ItemRate", Id), CultureInfo.InvariantCulture);
	}
}
