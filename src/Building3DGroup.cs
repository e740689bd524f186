/*
 * Holds the unit pieces of one building, sets each one up from the saved state and then forwards
 * upgrade and skip requests by unit index. Init must run first, because Upgrade and
 * SkipUpgradeEffect read unitDict and throw KeyNotFoundException for an index that Init never
 * matched.
 */
using Script.Data;
using System.Collections.Generic;
using UnityEngine;

public class Building3DGroup : MonoBehaviour
{
    public Building3DUnit[] buildingUnits;
    public GameObject[] environmentGO;
    private Dictionary<int, Building3DUnit> unitDict = new Dictionary<int, Building3DUnit>();

    public void Init(int buildingIndex)
    {
        int[] buildingUnitItemState = PlayerData.Instance.GetBuildingUnitItemState(buildingIndex);
        unitDict.Clear();
        // Each saved state entry goes to the first non-null unit with the same index, and a second
        // entry with that index makes Dictionary.Add throw.
        for (int i = 0; i < buildingUnitItemState.Length; i++)
        {
            for (int j = 0; j < buildingUnits.Length; j++)
            {
                if (!(buildingUnits[j] == null))
                {
                    int unitIndex = Util.GetUnitIndex(buildingUnitItemState[i]);
                    if (unitIndex == buildingUnits[j].UnitIndex)
                    {
                        buildingUnits[j].Init(Util.GetUnitLevel(buildingUnitItemState[i]));
                        unitDict.Add(unitIndex, buildingUnits[j]);
                        break;
                    }
                }
            }
        }
    }

    public void Upgrade(int unitId)
    {
        unitDict[Util.GetUnitIndex(unitId)].Upgrade();
    }

    public void SkipUpgradeEffect(int unitId)
    {
        unitDict[Util.GetUnitIndex(unitId)].SkipUpgradeEffect();
    }

    public void ShowEnvironment(bool flag)
    {
        for (int i = 0; i < environmentGO.Length; i++)
        {
            environmentGO[i].SetActive(flag);
        }
    }
}
