using System;

/// <summary>
/// One of the main screen's chest slots, saved through JsonUtility.
/// </summary>
[Serializable]
public class MainTreasureItemData
{
    public MainTreasureState state;
    public int index;
    /// <summary>
    /// The RewardData row of the chest: 1 normal, 7 energy.
    /// </summary>
    public int itemId;
    public string openTimeStr = string.Empty;
}
