/*
 * Loads the banned-word list from the Resources text asset Data/BleakWord once, through a lazily
 * created single instance. IsIllegal tests a name against every word in that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BleakWordData : MonoBehaviour
{
    private BleakWordData()
    {
        nameList = new List<string>();

        TextAsset asset = Resources.Load("Data/BleakWord", typeof(TextAsset)) as TextAsset;
        // Splits on '\r' first and falls back to '\n' when the text has no '\r'.
        string[] infoArr = asset.text.Split('\r');
        if (infoArr.Length <= 1)
        {
            infoArr = asset.text.Split('\n');
        }
        nameList.Add(infoArr[0]);
        for (int i = 1; i < infoArr.Length; i++)
        {
            // After a '\r' split of CRLF text, each piece is "\nword", so index 1 holds the word.
            // After a '\n' split there is no '\n' left, so index 0 is used.
            string[] lineArr = infoArr[i].Split('\n');
            if (lineArr.Length > 1)
            {
                nameList.Add(lineArr[1]);
            }
            else
            {
                nameList.Add(lineArr[0]);
            }
        }
    }

    private static BleakWordData instance;
    private List<string> nameList;

    public static BleakWordData GetInstance()
    {
        if (null == instance)
        {
            instance = new BleakWordData();
        }

        return instance;
    }

    /// <summary>
    /// Uses string.Contains, so the match is case-sensitive and no entry is trimmed.
    /// </summary>
    public bool IsIllegal(string name)
    {
        bool isIllegal = false;

        for (int i = 0; i < nameList.Count; i++)
        {
            string item = nameList[i];

            // Substring match, so a banned word anywhere in the name makes it illegal. An empty
            // entry is skipped.
            if (!string.IsNullOrEmpty(item) && name.Contains(item))
            {
                isIllegal = true;
                break;
            }
        }

        return isIllegal;
    }
}
