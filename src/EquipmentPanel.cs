/*
 * Drives the equipment screen, where the player equips one plane and one wing from fixed slot
 * lists and sees the resulting stat and link texts. InitPanel builds the item rows once. Refresh,
 * the tab handlers and SetItemSelect then redraw whichever tab equipType names, write selections
 * back to PlayerData and tell EquipmentMgr or CharacterShowManager to update the shown model.
 * Unlock counts are snapshotted so that ShowPanel can light a tip marker when more planes or wings
 * have been unlocked since that tab was last opened. The upgrade flags are recomputed on each tab
 * refresh and read from outside through IsCanUpgradeTips.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipmentPanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel, so it stays null until the panel has been initialised once.
    /// </summary>
    public static EquipmentPanel Instance = null;
    /// <summary>
    /// The left button belongs to the wing side and is unmasked while the wing tab is active;
    /// rightBtn belongs to the plane side and behaves the opposite way.
    /// </summary>
    public ItemState leftBtn;
    public ItemState rightBtn;

    public GameObject planeContainer;
    public GameObject wingContainer;
    public GameObject planeTipsGO;
    public GameObject wingTipsGO;
    public Transform planeContent;
    public Transform wingContent;

    public Text wingEffectTxt;
    public Text planeEffectTxt;
    public Text linkEffectTxt;

    private EquipType equipType;

    /// <summary>
    /// Unlock counts as of panel initialisation or the last click on the matching tab; a higher
    /// live count means something new was unlocked, and that lights the tip markers.
    /// </summary>
    private int unlockPlaneCount;
    private int unlockWingCount;

    /// <summary>
    /// Each flag is recomputed only when its own tab is refreshed, so the wing flag keeps its last
    /// value while the plane tab is shown.
    /// </summary>
    private bool isPlaneCanUpgrade; // 机器可升级
    private bool isWingCanUpgrade; // 机翼可升级

    private List<EquipmentPanelItem> wingItemList = new List<EquipmentPanelItem>();
    private List<EquipmentPanelItem> planeItemList = new List<EquipmentPanelItem>();

    /// <summary>
    /// Fixed slot counts: they size the item lists in the Init methods and bound the refresh loops,
    /// which map slot i to equipment id i + 1.
    /// </summary>
    int wingCount = 3;
    int planeCount = 4;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        // The rows must exist before Refresh runs, because it indexes both lists by slot.
        InitWingContent();
        InitPlaneContent();

        // The initial snapshot means no tip shows on first open; a tip appears only after a
        // further unlock.
        unlockPlaneCount = GetUnlockPlaneCount();
        unlockWingCount = GetUnlockWingCount();

        isPlaneCanUpgrade = false;
        isWingCanUpgrade = false;

        // The plane tab is the default, so this Refresh fills only the plane rows and the plane
        // upgrade flag.
        equipType = EquipType.Plane;
        Refresh();
    }


    public override void ShowPanel()
    {
        base.ShowPanel();

        int selectedModel = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        // The stored model number is passed shifted down by one, so model 2 becomes 1.
        MainBgController.Instance.ShowDetailPanel(selectedModel - 1);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_equip,
            new[]
            {
                "Level",
                SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()
            });

        // Tips compare the live counts with the snapshots, and only WingClick and PlaneClick move
        // a snapshot forward, so a marker stays lit until its tab is clicked.
        bool isShowPlaneTips = GetUnlockPlaneCount() > unlockPlaneCount;
        planeTipsGO.SetActive(isShowPlaneTips);
        bool isShowWingTips = GetUnlockWingCount() > unlockWingCount;
        wingTipsGO.SetActive(isShowWingTips);

        RefreshWingEffect();
        RefreshPlaneEffect();
        // Every show resets to the plane tab and scrolls the plane list back to its origin.
        DoActivePlane();
        planeContent.localPosition = Vector3.zero;
    }

    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();

        PropertyDisplayPanel.Instance.ShowPanel();

        CharacterShowManager.Instance.ShowCurRoleJumpOut();
        EquipmentMgr.Instance.ShowCurPlane();
        EquipmentMgr.Instance.SetShowType(EquipPlaneModel.ShowType.EquipPanel);
    }

    public override void OnResume()
    {
        base.OnResume();
        Refresh();
    }

    /// <summary>
    /// Same comparison as in ShowPanel, but it leaves the markers and snapshots untouched.
    /// </summary>
    public bool IsShowEquipTips()
    {
        bool isShowPlaneTips = GetUnlockPlaneCount() > unlockPlaneCount;
        bool isShowWingTips = GetUnlockWingCount() > unlockWingCount;
        return isShowWingTips || isShowPlaneTips;
    }

    /// <summary>
    /// Reflects the flags left by the most recent refresh of each tab; it runs no fresh check.
    /// </summary>
    public bool IsCanUpgradeTips()
    {
        return isWingCanUpgrade || isPlaneCanUpgrade;
    }

    void InitWingContent()
    {
        for (int i = 0; i < wingCount; i++)
        {
            // Each row is a new instance of the shared item prefab; its scale is reset to one
            // after parenting so it keeps its prefab size under the content transform.
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("EquipmentPanelItem");
            go.transform.SetParent(wingContent);
            go.transform.localScale = Vector3.one;
            EquipmentPanelItem item = go.GetComponent<EquipmentPanelItem>();
            wingItemList.Add(item);
        }
    }

    void InitPlaneContent()
    {
        for (int i = 0; i < planeCount; i++)
        {
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("EquipmentPanelItem");
            go.transform.SetParent(planeContent);
            go.transform.localScale = Vector3.one;
            EquipmentPanelItem item = go.GetComponent<EquipmentPanelItem>();
            planeItemList.Add(item);
        }
    }

    public void Refresh()
    {
        if (equipType == EquipType.Wing)
        {
            RefreshWingContent();
        }
        else
        {
            RefreshPlaneContent();
        }
    }

    void RefreshWingContent()
    {
        // Cleared first so the flag ends true only if some row reports canUpgrade after SetData.
        isWingCanUpgrade = false;
        int currentWingId = SingletonBase<PlayerData>.Instance.GetWingId();
        for (int i = 0; i < wingCount; i++)
        {
            var id = i + 1;
            wingItemList[i].SetData(id, EquipType.Wing);
            // At most one row is selected; when the wing id is 0 none match, since ids start at 1.
            wingItemList[i].SetSelect(id == currentWingId);
            if (wingItemList[i].canUpgrade)
            {
                isWingCanUpgrade = true;
            }
        }

        RefreshWingEffect();
        RefreshLinkEffect();
        CharacterShowManager.Instance.RefreshWing();
    }


    void RefreshWingEffect()
    {
        int currentWingId = SingletonBase<PlayerData>.Instance.GetWingId();
        // Id 0 means nothing is equipped, so the placeholder text is shown instead of a stat.
        if (currentWingId != 0)
        {
            string desc = SingletonBase<EquipWingData>.Instance.GetDesc(currentWingId);
            int value = SingletonBase<EquipWingData>.Instance.GetPropValue(currentWingId);
            int up = SingletonBase<EquipWingData>.Instance.GetPropUp(currentWingId);
            // Level arrays are zero-based while wing ids start at 1.
            int index = currentWingId - 1;
            var levelArray = SingletonBase<PlayerData>.Instance.GetWingLevel();
            int currentWingLevel = levelArray[index];
            // The stat grows linearly with level: base 10, per-level gain 5 and level 2 give 10 +
            // 2 * 5 = 20, which fills the description's format slot.
            int currentValue = value + currentWingLevel * up;
            wingEffectTxt.text = string.Format(desc, currentValue);
        }
        else
        {
            wingEffectTxt.text = "未激活";
        }
    }

    void RefreshPlaneContent()
    {
        isPlaneCanUpgrade = false;
        int currentPlaneId = SingletonBase<PlayerData>.Instance.GetPlaneId();
        for (int i = 0; i < planeCount; i++)
        {
            var id = i + 1;
            planeItemList[i].SetData(id, EquipType.Plane);
            planeItemList[i].SetSelect(id == currentPlaneId);
            if (planeItemList[i].canUpgrade)
            {
                isPlaneCanUpgrade = true;
            }
        }

        RefreshPlaneEffect();
        RefreshLinkEffect();
        EquipmentMgr.Instance.RefreshModel();
        EquipmentMgr.Instance.SetShowType(EquipPlaneModel.ShowType.EquipPanel);
    }

    void RefreshPlaneEffect()
    {
        int currentPlaneId = SingletonBase<PlayerData>.Instance.GetPlaneId();
        if (currentPlaneId != 0)
        {
            string desc = SingletonBase<EquipPlaneData>.Instance.GetDesc(currentPlaneId);
            int baseValue = SingletonBase<EquipPlaneData>.Instance.GetBaseValue(currentPlaneId);
            int planeUp = SingletonBase<EquipPlaneData>.Instance.GetPropUp(currentPlaneId);
            // Same zero-based level lookup and linear formula as for wings, using the plane's base
            // value and per-level gain.
            int index = currentPlaneId - 1;
            var levelArray = SingletonBase<PlayerData>.Instance.GetPlaneLevel();
            int currentPlaneLevel = levelArray[index];
            int currentValue = baseValue + currentPlaneLevel * planeUp;
            planeEffectTxt.text = string.Format(desc, currentValue);
        }
        else
        {
            planeEffectTxt.text = "未激活";
        }
    }

    void RefreshLinkEffect()
    {
        var currentPlaneId = SingletonBase<PlayerData>.Instance.GetPlaneId();
        if (currentPlaneId <= 0)
        {
            linkEffectTxt.text = "未激活";
            return;
        }

        // The link bonus applies only when the equipped wing is the one the equipped plane names;
        // any other wing, or none, shows the placeholder.
        int needWingId = SingletonBase<EquipPlaneData>.Instance.GetWingId(currentPlaneId);
        var currentWingId = SingletonBase<PlayerData>.Instance.GetWingId();
        if (currentWingId == needWingId)
        {
            linkEffectTxt.text = SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(currentPlaneId);
        }
        else
        {
            linkEffectTxt.text = "未激活";
        }
    }


    /// <summary>
    /// Clicking the item that is already equipped unequips it by storing id 0, and any other id
    /// replaces the current one. The matching tab is then redrawn so the selection, effects and
    /// model follow the new id.
    /// </summary>
    public void SetItemSelect(int id, EquipType equipType)
    {
        if (equipType == EquipType.Wing)
        {
            var wingId = SingletonBase<PlayerData>.Instance.GetWingId();
            if (wingId == id)
            {
                wingId = 0;
            }
            else
            {
                wingId = id;
            }

            SingletonBase<PlayerData>.Instance.SetWingId(wingId);
            RefreshWingContent();
        }
        else
        {
            var planeId = SingletonBase<PlayerData>.Instance.GetPlaneId();
            if (planeId == id)
            {
                planeId = 0;
            }
            else
            {
                planeId = id;
            }

            SingletonBase<PlayerData>.Instance.SetPlaneId(planeId);
            RefreshPlaneContent();
        }
    }

    /// <summary>
    /// Counts configuration rows whose unlock condition is met. Each row names a one-based build
    /// unit whose entry in the unlock-state list is nonzero once unlocked; rows pointing at units 1
    /// and 3 with states [1,0,0] give a count of 1.
    /// </summary>
    public int GetUnlockPlaneCount()
    {
        int count = 0;
        var list = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        for (int i = 1, length = SingletonBase<EquipPlaneData>.Instance.GetDataRow(); i <= length; i++)
        {
            int unLockId = SingletonBase<EquipPlaneData>.Instance.GetUnLock(i);
            int index = unLockId - 1;
            bool isLock = list[index] == 0;
            if (!isLock)
            {
                count++;
            }
        }

        return count;
    }

    public int GetUnlockWingCount()
    {
        int count = 0;
        var list = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        for (int i = 1, length = SingletonBase<EquipWingData>.Instance.GetDataRow(); i <= length; i++)
        {
            int unLockId = SingletonBase<EquipWingData>.Instance.GetUnLock(i);
            int index = unLockId - 1;
            bool isLock = list[index] == 0;
            if (!isLock)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// isLeft picks the active side: the wing side shows the wing container and unmasks the left
    /// button, and the plane side does the opposite.
    /// </summary>
    void DoActiveWing()
    {
        equipType = EquipType.Wing;
        bool isLeft = true;
        leftBtn.SetMask(!isLeft);
        rightBtn.SetMask(isLeft);
        wingContainer.SetActive(isLeft);
        planeContainer.SetActive(!isLeft);
        RefreshWingContent();
    }

    void DoActivePlane()
    {
        equipType = EquipType.Plane;
        bool isLeft = false;
        leftBtn.SetMask(!isLeft);
        rightBtn.SetMask(isLeft);
        wingContainer.SetActive(isLeft);
        planeContainer.SetActive(!isLeft);
        RefreshPlaneContent();
    }

    /// <summary>
    /// Opening a tab raises its snapshot to the live count and hides its marker, so the tip stays
    /// off until a further unlock.
    /// </summary>
    public void WingClick()
    {
        DoActiveWing();
        unlockWingCount = GetUnlockWingCount();
        wingTipsGO.SetActive(false);
    }

    public void PlaneClick()
    {
        DoActivePlane();
        unlockPlaneCount = GetUnlockPlaneCount();
        planeTipsGO.SetActive(false);
    }

    /// <summary>
    /// Besides swapping panels, this switches the shown character and plane model back to their
    /// main-interface presentation.
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.EquipmentPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);

        CharacterShowManager.Instance.Reset();
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
        EquipmentMgr.Instance.SetShowType(EquipPlaneModel.ShowType.MainInterface);
    }
}
