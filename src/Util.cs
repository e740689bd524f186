using UnityEngine;

/// <summary>
/// Id layouts and small helpers.
/// A building unit id is building * 100 + unit index * 10 + level: 213 is building 2, unit index
/// 1 (0-based), level 3, and its next level is 214. A model id is model index * 100 + level:
/// model index 3 is 300 while locked and 301 once unlocked.
/// </summary>
public static class Util
{
    /// <summary>
    /// 1-based building number.
    /// </summary>
    public static int GetBuildingIndexByUnitId(int unitId)
    {
        return unitId / 100;
    }

    /// <summary>
    /// 0-based slot of the unit in its building's state array.
    /// </summary>
    public static int GetUnitIndex(int unitId)
    {
        return unitId / 10 % 10;
    }

    public static int GetUnitLevel(int unitId)
    {
        return unitId % 10;
    }

    /// <summary>
    /// 1-based model number.
    /// </summary>
    public static int GetModelIndex(int modelId)
    {
        return modelId / 100;
    }

    public static int GetModelLevel(int modelId)
    {
        return modelId % 100;
    }

    /// <summary>
    /// The ModelData row id of the model with the given 1-based number, for example 2 gives 201.
    /// </summary>
    public static int GetModelId(int modelIndex)
    {
        return modelIndex * 100 + 1;
    }

    public static void ChangeLayer(Transform tran, int layer, bool includeChildren)
    {
        tran.gameObject.layer = layer;
        if (!includeChildren)
        {
            return;
        }
        for (int i = 0; i < tran.childCount; i++)
        {
            ChangeLayer(tran.GetChild(i), layer, true);
        }
    }

    /// <summary>
    /// True when the screen is taller than the 720 x 1280 (16:9) layout the UI is made for.
    /// </summary>
    public static bool GetIsLongScreen()
    {
        return Screen.height * 720 > Screen.width * 1280;
    }

    /// <summary>
    /// Height of the screen cutout at the top, in UI units. The device reports no cutout, so it is
    /// 0.
    /// </summary>
    public static int GetScreenNotch()
    {
        return 0;
    }
}
