/*
 * Reads the rank-tier table loaded as "DanData": names, score thresholds, rewards and title
 * colours. GetDanIndex maps a score to a tier.
 */
using System.Globalization;
using UnityEngine;

public class DanData : IData<DanData>
{
	public DanData()
	{
		InitData("DanData");
	}
	
	public string GetName(int Id)
	{
		return GetProperty("Name", Id);
	}

	public int GetScore(int Id)
	{
		return GetPropertyToInt("Score", Id);
	}

	public string GetSpriteName(int Id)
	{
		return GetProperty("SpriteName", Id);
	}

    public PropType GetRewardType(int Id)
    {
        return (PropType)System.Enum.Parse(typeof(PropType), GetProperty("RewardType", Id));
    }

    public int GetRewardCount(int Id)
    {
        return GetPropertyToInt("RewardCount", Id);
    }

	public Color GetTitleColor(int Id)
	{
		string HexString = GetProperty("TitleColor", Id);
		float r, g, b, a;
		// Expects "#RRGGBBAA". For example, "#FF8000FF" gives r = 1, g ≈ 0.502, b = 0, a = 1.
		r = int.Parse(HexString.Substring(1, 2), NumberStyles.HexNumber) / 255.0f;
		g = int.Parse(HexString.Substring(3, 2), NumberStyles.HexNumber) / 255.0f;
		b = int.Parse(HexString.Substring(5, 2), NumberStyles.HexNumber) / 255.0f;
		a = int.Parse(HexString.Substring(7, 2), NumberStyles.HexNumber) / 255.0f;
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// Returns the first zero-based i whose row i+1 threshold the score reaches, so rows must run
	/// from the highest threshold down. For thresholds 3000, 1000 and 0, a score of 1500 gives 1,
	/// and 0 is also returned when nothing matches.
	/// </summary>
	public int GetDanIndex(int score)
	{
		int dataRow = GetDataRow();
		for (int i = 0; i < dataRow; i++)
		{
			if (score >= GetScore(i + 1))
			{
				return i;
			}
		}
		return 0;
	}
}
