/*
 * Draws one equipment entry in the list and keeps a canUpgrade flag. SetData loads name, icon and
 * level from the wing or plane table and PlayerData, then works out the key cost, the locked state
 * from the building unlock array and canUpgrade. It then subscribes to PlayerData's key-change
 * event. On each key change, CurrentPropCountChange recomputes the cost, the button sprite and
 * canUpgrade from the level cached by the last SetData. Clicks on an unlocked item either open
 * EquipUpgradePanel or select the item in EquipmentPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备Item
/// </summary>
public class EquipmentPanelItem : MonoBehaviour
{
    public int id;  // 该装备Id
    public EquipType equipType; // 装备类型
    public Text title;  // 名称
    public Text costTxt;    // 升级消耗
    public Text lockTxt;    // 解锁哪个建筑物获得
    public Image iconImg;   // 图标
    public GameObject upgradeBtnGo; // 升级按钮
    public GameObject selectGo; // 选中状态
    public GameObject lockGo;   // 上锁状态
    public GameObject costGo;   // 升满级会隐藏消费栏
    private const int MaxLevel = 5; // 满级
    private int level;  // 当前等级
    public Transform starContainer;   // 星星容器
    public Image btnImg;            // 升级按钮的图片
    /// <summary>
    /// Set only in SetData; while true, both click handlers return early and canUpgrade stays
    /// false.
    /// </summary>
    private bool isLock = false; // 是否是锁状态
    [HideInInspector]
    public bool canUpgrade = false; // 是否可以升级

    /// <summary>
    /// 设置装备信息
    /// </summary>
    /// <param name="id"></param>
    public void SetData(int id, EquipType equipType)
    {
        this.id = id;
        this.equipType = equipType;

        // 名称
        var txt = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetName(id) : SingletonBase<EquipPlaneData>.Instance.GetName(id);
        title.text = txt;

        // icon
        var icon = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetImg(id) : SingletonBase<EquipPlaneData>.Instance.GetImg(id);
        iconImg.sprite = SpriteManager.Instance.GetSpriteByName(icon);
        iconImg.SetNativeSize();

        // 星星等级
        var arrIndex = id - 1;
        var lvlArr = equipType == EquipType.Wing ? SingletonBase<PlayerData>.Instance.GetWingLevel() : SingletonBase<PlayerData>.Instance.GetPlaneLevel();
        // Ids start at 1, so id 1 reads index 0.
        level = lvlArr[arrIndex];
        // The container needs at least MaxLevel children.
        for (int i = 0; i < MaxLevel; i++)
        {
            if (i < level)
            {
                starContainer.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                starContainer.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 满级
        var isMax = level >= MaxLevel;
        costGo.gameObject.SetActive(!isMax); // 满级后隐藏消耗栏
        upgradeBtnGo.SetActive(!isMax); // 满级后隐藏升级按钮

        // 升级消耗
        var cost = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetCost(id) : SingletonBase<EquipPlaneData>.Instance.GetCost(id);
        // A base of 50 at level 1 costs 50 × 2 = 100 keys for the next level.
        cost = cost * (level + 1);
        costTxt.text = string.Format("{0}/{1}", SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key), cost);

        // 局内货币是否可以升级装备， 来修改按钮的状态
        var btnName = "btn_blue"; // 蓝色不能升级 / 黄色可以升级
        // Reset first so an earlier true value does not outlive a drop in keys.
        canUpgrade = false;
        if (cost <= SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key))
        {
            btnName = "btn_yellow";
            canUpgrade = true;
        }
        btnImg.sprite = SpriteManager.Instance.GetSpriteByName(btnName);

        // 建筑物PlayerData.BuildUnitUnlockState的下标是从0开始，unLockId是对应的解锁建筑物id， 所以unlockId需要-1 对应下标
        var unLockId = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetUnLock(id) : SingletonBase<EquipPlaneData>.Instance.GetUnLock(id);
        var unLockArr = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        var index = unLockId - 1;
        // For example, unlock id 4 checks index 3 of the unlock array.
        isLock = unLockArr[index] == 0; // 0为锁定状态， 1为解锁
        lockGo.SetActive(isLock);
        // Applied after the affordability check, so a locked or maxed item never reports
        // canUpgrade, even with enough keys.
        if (isLock || isMax) canUpgrade = false; // 锁定状态或满级不能升级

        // 解锁文字
        var unLockTxt = SingletonBase<BuildingData>.Instance.GetBuildingGroupName(unLockId);
        lockTxt.text = string.Format("解锁{0}获得", unLockTxt);

        // Removes any earlier handler first, so each refresh of the same item keeps only one.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= CurrentPropCountChange;
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += CurrentPropCountChange;
    }

    private void OnDestroy()
    {
        // Unsubscribes so the PlayerData event stops calling this destroyed item.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= CurrentPropCountChange;
    }

    /// <summary>
    /// 监听到道具数量改变
    /// </summary>
    private void CurrentPropCountChange(int num)
    {
        // 升级消耗
        var cost = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetCost(id) : SingletonBase<EquipPlaneData>.Instance.GetCost(id);
        // Uses the level cached by the last SetData; the lock, the stars and the max-level display
        // stay as SetData left them.
        cost = cost * (level + 1);
        costTxt.text = string.Format("{0}/{1}", SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key), cost);

        // 局内货币是否可以升级装备， 来修改按钮的状态
        var btnName = "btn_blue"; // 蓝色不能升级 / 黄色可以升级
        canUpgrade = false;
        if (cost <= SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key))
        {
            btnName = "btn_yellow";
            canUpgrade = true;
        }
        // Same override as in SetData.
        if (isLock || level >= MaxLevel) canUpgrade = false; // 锁定状态或满级不能升级
        btnImg.sprite = SpriteManager.Instance.GetSpriteByName(btnName);
    }

    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="isSelect"></param>
    public void SetSelect(bool isSelect)
    {
        selectGo.SetActive(isSelect);
    }

    /// <summary>
    /// 升级按钮点击
    /// </summary>
    public void UpgradeOnClick()
    {
        // 是锁定状态不能打开
        if (isLock) return;

        // Filled before showing because the upgrade panel's UpgradeClick uses the cost and level
        // cached by SetData.
        EquipUpgradePanel.Instance.SetData(id, equipType);
        UIManager.Instance.ShowPanel(PanelType.EquipUpgradePanel);
    }

    /// <summary>
    /// Item背景按钮点击
    /// </summary>
    public void ItemClick()
    {
        Debug.Log("ItemClick");
        // 是锁定状态不能打开
        if (isLock) return;

        EquipmentPanel.Instance.SetItemSelect(id, equipType);
    }
}
