/*
 * Looks up translated text with the language as the column and the text key as the row id.
 */
using UnityEngine;

public class LocalizationData : IData<LocalizationData>
{
	public LocalizationData()
	{
		InitData("LocalizationData");
	}

    public void RefreshData()
    {
        InitData("LocalizationData");
    }

	public string GetText(string language, string textStr)
	{
		return GetProperty(language, textStr);
	}

	public string GetText(LanguageType language, string textStr)
	{
		// The enum member's name must match a column header exactly.
		return GetText(language.ToString(), textStr);
	}
}
