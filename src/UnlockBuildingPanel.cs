/*
 * Shows the unlock screen for the building selected in BuildingDetailPanel, with its icon, its
 * title and up to two slots for the plane and wing equipment tied to that building. From here the
 * player can close back to the main interface or start a run. InitPanel must run before ShowPanel,
 * because it collects the equipment slots that RefreshNewEquipItem fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 功能：解锁建筑界面
/// </summary>
public class UnlockBuildingPanel : PanelBase
{
    public static UnlockBuildingPanel Instance;

    public Text unlockBuildingTitle; //看广告解锁建筑的标题
    public Image buildingIcon; //建筑图片

    public Transform newEquipItemContainer;
    private List<NewEquipItem> newEquipItemList = new List<NewEquipItem>(); //解锁的装备

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        // The slots are the container's direct children in hierarchy order, and each child needs a
        // NewEquipItem component.
        for (int i = 0; i < newEquipItemContainer.childCount; i++)
        {
            Transform child = newEquipItemContainer.GetChild(i);
            NewEquipItem newEquipItem = child.GetComponent<NewEquipItem>();
            newEquipItemList.Add(newEquipItem);
        }
    }

    /// <summary>
    /// Reads BuildingDetailPanel.Instance.curSelectBuildingIndex, so it must be called after a
    /// building is selected; ShowPanel does not call it.
    /// </summary>
    public void InitData()
    {
        string unlockIcon = SingletonBase<BuildingData>.Instance.GetUnlockIcon(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        buildingIcon.sprite = SpriteManager.Instance.GetSpriteByName(unlockIcon);
        buildingIcon.SetNativeSize();
        unlockBuildingTitle.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupTitle(BuildingDetailPanel.Instance.curSelectBuildingIndex);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshNewEquipItem();
    }

    /// <summary>
    /// An id of 0 means the building unlocks no item of that kind. The plane fills the first free
    /// slot, the wing the next, and all remaining slots are hidden. For example, plane 0 and wing
    /// 12 put the wing in slot 0 and hide every other slot. At least two slots are needed when both
    /// ids are nonzero.
    /// </summary>
    private void RefreshNewEquipItem()
    {
        int index = 0;

        int equipPlaneId = SingletonBase<EquipPlaneData>.Instance.GetIdByBuildingIndex(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        if (equipPlaneId != 0)
        {
            newEquipItemList[index].gameObject.SetActive(true);
            newEquipItemList[index].SetData(equipPlaneId, EquipType.Plane);
            index++;
        }

        int equipWingId = SingletonBase<EquipWingData>.Instance.GetIdByBuildingIndex(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        if (equipWingId != 0)
        {
            newEquipItemList[index].gameObject.SetActive(true);
            newEquipItemList[index].SetData(equipWingId, EquipType.Wing);
            index++;
        }

        for (int i = index; i < newEquipItemList.Count; i++)
        {
            newEquipItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 功能：关闭按钮
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.UnlockBuildingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    public void StartGameOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The selected scene is saved before StartRun, so the run begins with the scene picked on
        // the main interface.
        SingletonBase<PlayerData>.Instance.SetSelectScene(MaininterfacePanel.Instance.SelectSceneIndex);
        UIManager.Instance.HidePanel(PanelType.UnlockBuildingPanel);
        GameController.Instance.StartRun();
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
        UIManager.Instance.HideOthersWithoutGameUIPanel();
    }

    /// <summary>
    /// Scenes 1–5 map to their own background tracks, and any other value falls back to
    /// GameBackground1.
    /// </summary>
    private MusicName GetMusicNameByScene()
    {
        switch (SingletonBase<PlayerData>.Instance.GetSelectScene())
        {
            case 1:
                return MusicName.GameBackground1;
            case 2:
                return MusicName.GameBackground2;
            case 3:
                return MusicName.GameBackground3;
            case 4:
                return MusicName.GameBackground4;
            case 5:
                return MusicName.GameBackground5;
            default:
                return MusicName.GameBackground1;
        }
    }
}
