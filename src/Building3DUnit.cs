using Script.Data;
using UnityEngine;

/// <summary>
/// One piece of a building: shows the model of its level (levelModels[level]), plays the upgrade
/// effect, and passes each step on to the piece's Building3DItemBase components.
/// </summary>
public class Building3DUnit : MonoBehaviour
{
    [SerializeField]
    private int unitIndex;
    public GameObject[] levelModels = new GameObject[0];
    public GameObject upgradeEffect;

    private Building3DItemBase[] items = new Building3DItemBase[0];
    private int curLevel;
    private bool isUpgrading;

    public int UnitIndex
    {
        get { return unitIndex; }
    }

    public void Init(int level)
    {
        curLevel = level;
        isUpgrading = false;
        items = GetComponentsInChildren<Building3DItemBase>(true);
        upgradeEffect.SetActive(false);
        ShowLevelModel();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(level);
        }
    }

    public void Upgrade()
    {
        curLevel++;
        isUpgrading = true;
        ShowLevelModel();
        upgradeEffect.SetActive(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Upgrade();
        }
    }

    /// <summary>
    /// Ends the upgrade effect now; the controller calls it when the effect time is over too.
    /// </summary>
    public void SkipUpgradeEffect()
    {
        if (!isUpgrading)
        {
            return;
        }
        isUpgrading = false;
        upgradeEffect.SetActive(false);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].AfterUpgrade();
        }
    }

    private void ShowLevelModel()
    {
        for (int i = 0; i < levelModels.Length; i++)
        {
            levelModels[i].SetActive(i == curLevel);
        }
    }
}
