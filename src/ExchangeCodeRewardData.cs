/*
 * Reads the reward id, count and note for each row of the exchange-code reward table, parsing the
 * numbers with int.Parse.
 */
using UnityEngine;

public class ExchangeCodeRewardData : IData<ExchangeCodeRewardData>
{
	public ExchangeCodeRewardData()
	{
		InitData("ExchangeCodeRewardData");
	}

	public int GetRewardId(int Id)
	{
		return int.Parse(GetProperty("RewardId", Id));
	}

	public int GetRewardCount(int Id)
	{
		return int.Parse(GetProperty("RewardCount", Id));
	}

	public string GetNote(int Id)
	{
		return GetProperty("Note", Id);
	}
}
