using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sound or music of the audio container, named by its object (a SoundName or MusicName); each
/// play picks its sub items by subItemPickMode.
/// </summary>
public class AudioItem : MonoBehaviour
{
    public AudioPickSubItemMode subItemPickMode;
    public AudioSubItem[] subItems = new AudioSubItem[0];

    private int lastIndex = -1;

    public List<AudioSubItem> PickSubItems()
    {
        List<AudioSubItem> picked = new List<AudioSubItem>();
        int count = subItems.Length;
        if (count == 0)
        {
            return picked;
        }
        switch (subItemPickMode)
        {
            case AudioPickSubItemMode.Random:
                lastIndex = Random.Range(0, count);
                break;
            case AudioPickSubItemMode.RandomNotSameTwice:
                lastIndex = lastIndex < 0 || count == 1 ? Random.Range(0, count) : (lastIndex + Random.Range(1, count)) % count;
                break;
            case AudioPickSubItemMode.RandomNotSameTwiceOddsEvens:
                // Odd and even positions take turns, so the same entry never plays twice in a row.
                if (lastIndex < 0)
                {
                    lastIndex = Random.Range(0, count);
                }
                else
                {
                    int parity = (lastIndex + 1) % 2;
                    int parityCount = (count - parity + 1) / 2;
                    lastIndex = parityCount > 0 ? parity + 2 * Random.Range(0, parityCount) : 0;
                }
                break;
            case AudioPickSubItemMode.Sequence:
                lastIndex = (lastIndex + 1) % count;
                break;
            case AudioPickSubItemMode.SequenceWithRandomStart:
                lastIndex = lastIndex < 0 ? Random.Range(0, count) : (lastIndex + 1) % count;
                break;
            case AudioPickSubItemMode.StartLoopSequenceWithFirst:
                // The first play takes entry 0; later plays loop over the entries after it.
                lastIndex = lastIndex < 0 || count == 1 ? 0 : lastIndex % (count - 1) + 1;
                break;
            case AudioPickSubItemMode.AllSimultaneously:
                picked.AddRange(subItems);
                return picked;
            case AudioPickSubItemMode.TwoSimultaneously:
                lastIndex = Random.Range(0, count);
                picked.Add(subItems[lastIndex]);
                if (count > 1)
                {
                    picked.Add(subItems[(lastIndex + Random.Range(1, count)) % count]);
                }
                return picked;
            default:
                lastIndex = 0;
                break;
        }
        picked.Add(subItems[lastIndex]);
        return picked;
    }
}
