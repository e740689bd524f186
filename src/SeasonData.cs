/*
 * Reads season names and two colours, text and outline, from "SeasonData". Each colour is stored
 * as a hex string.
 */
using UnityEngine;
using System.Globalization;

public class SeasonData : IData<SeasonData>
{
	public SeasonData()
	{
		InitData("SeasonData");
	}

	public string GetName(int Id)
	{
		return GetProperty("Name", Id);
	}

	public Color GetTextColor(int Id)
	{
		// Expects "#RRGGBBAA", with each byte divided by 255. For example, "#00FF0080" gives g = 1
		// and a ≈ 0.502. A string shorter than nine characters makes Substring throw.
		string HexString = GetProperty("TextColor", Id);
		float r, g, b, a;
		r = int.Parse(HexString.Substring(1, 2), NumberStyles.HexNumber) / 255.0f;
		g = int.Parse(HexString.Substring(3, 2), NumberStyles.HexNumber) / 255.0f;
		b = int.Parse(HexString.Substring(5, 2), NumberStyles.HexNumber) / 255.0f;
		a = int.Parse(HexString.Substring(7, 2), NumberStyles.HexNumber) / 255.0f;
		return new Color(r, g, b, a);
	}
	public Color GetOutColor(int Id)
	{
		// Parsed the same way as the text colour, from the OutColor column.
		string HexString = GetProperty("OutColor", Id);
		float r, g, b, a;
		r = int.Parse(HexString.Substring(1, 2), NumberStyles.HexNumber) / 255.0f;
		g = int.Parse(HexString.Substring(3, 2), NumberStyles.HexNumber) / 255.0f;
		b = int.Parse(HexString.Substring(5, 2), NumberStyles.HexNumber) / 255.0f;
		a = int.Parse(HexString.Substring(7, 2), NumberStyles.HexNumber) / 255.0f;
		return new Color(r, g, b, a);
	}
}
