using System;
using UnityEngine;

/// <summary>
/// One entry of an audio item: a clip, or the name of another item to play in its place.
/// </summary>
[Serializable]
public class AudioSubItem
{
    public AudioSubItemType subItemType;
    public AudioClip clip;
    public string itemName;
}
