/*
 * Loads one building group prefab per BuildingData row under this object, keyed 1 to the row
 * count, and keeps only the selected group active, starting from the saved scene index. An upgrade
 * sends the unit id to its group and schedules FinishUpgrade with Invoke. Skipping cancels that
 * schedule and finishes at once, so each upgrade ends and calls back once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the base's 3D building groups (1-based, one per BuildingData row), shows the selected one
/// and runs a unit's upgrade effect for upgradeEffectTime seconds, or until it is skipped, before
/// calling back.
/// </summary>
public class BuildingUpgrade3DController : MonoBehaviour
{
    public static BuildingUpgrade3DController Instance;
    public float upgradeEffectTime = 3f;
    [HideInInspector]
    public int curSelectBuildingIndex = 1;

    private Dictionary<int, Building3DGroup> groupDict = new Dictionary<int, Building3DGroup>();
    private bool isUpgrading;
    private int upgradingUnitId;
    /// <summary>
    /// Held until FinishUpgrade, which clears it before calling it, so a callback that starts
    /// another upgrade keeps its own new callback.
    /// </summary>
    private Action upgradeCallBack;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        int buildingCount = SingletonBase<BuildingData>.Instance.GetDataRow();
        for (int i = 1; i <= buildingCount; i++)
        {
            GameObject groupGO = ResourcesLoadManager.Instance.LoadBuildingPrefab(SingletonBase<BuildingData>.Instance.GetBuildingGroupPrefabName(i));
            groupGO.transform.SetParent(transform, false);
            Building3DGroup group = groupGO.GetComponent<Building3DGroup>();
            group.Init(i);
            groupDict.Add(i, group);
            groupGO.SetActive(false);
        }
        // The saved index must be one of the loaded keys, from 1 to the row count, or the
        // dictionary lookup throws.
        curSelectBuildingIndex = SingletonBase<PlayerData>.Instance.GetSelectScene();
        groupDict[curSelectBuildingIndex].gameObject.SetActive(true);
    }

    public void SelectPre()
    {
        if (curSelectBuildingIndex <= 1)
        {
            return;
        }
        SelectBuilding(curSelectBuildingIndex - 1);
    }

    public void SelectNext()
    {
        // The keys run from 1 to Count with no gaps, so Count is the last index.
        if (curSelectBuildingIndex >= groupDict.Count)
        {
            return;
        }
        SelectBuilding(curSelectBuildingIndex + 1);
    }

    private void SelectBuilding(int buildingIndex)
    {
        groupDict[curSelectBuildingIndex].gameObject.SetActive(false);
        curSelectBuildingIndex = buildingIndex;
        groupDict[curSelectBuildingIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// An upgrade still running when the next one starts is finished first, so its callback is not
    /// lost.
    /// </summary>
    public void Upgrade(int unitId, Action callBack)
    {
        SkipUpgradeEffect();
        isUpgrading = true;
        upgradingUnitId = unitId;
        upgradeCallBack = callBack;
        // Util maps the unit id to the 1-based index of its group, and the group receives the full
        // unit id.
        groupDict[Util.GetBuildingIndexByUnitId(unitId)].Upgrade(unitId);
        // FinishUpgrade is called by name after upgradeEffectTime seconds, 3 by default, unless
        // SkipUpgradeEffect cancels it first.
        Invoke("FinishUpgrade", upgradeEffectTime);
    }

    public void SkipUpgradeEffect()
    {
        if (!isUpgrading)
        {
            return;
        }
        CancelInvoke("FinishUpgrade");
        FinishUpgrade();
    }

    private void FinishUpgrade()
    {
        // The flag is cleared first, so a skip made from the group or the callback does nothing
        // instead of finishing twice.
        isUpgrading = false;
        groupDict[Util.GetBuildingIndexByUnitId(upgradingUnitId)].SkipUpgradeEffect(upgradingUnitId);
        Action callBack = upgradeCallBack;
        upgradeCallBack = null;
        if (callBack != null)
        {
            callBack();
        }
    }
}
