/*
 * Runs one row of the building upgrade panel for a single unit: five level icons, the cost of the
 * next level, the player's count of that resource, and the upgrade and advert buttons. Init reads
 * the unit id, paints the row and subscribes to the change event of the current cost resource.
 * UpgradeBuilding then swaps that subscription, moves the level and id up by one, saves, and
 * reports the upgrade. OnClick spends the resource and upgrades when the player holds enough, or
 * else opens an advert or gift offer, and AdvertiseFinish upgrades without spending.
 */
using Script.Data;
using UnityEngine;
using UnityEngine.UI;
using VertexEffects;

public class BuildingUpgradItem : MonoBehaviour
{
    public GameObject upgradeBtnObj;
    public GameObject advertiseBtnObj;
    public GameObject maxLevelObj;
    public GameObject hintObj;
    public Text currentPropCountText;
    public Text upgradePropCostText;
    public Text hintNumberText;
    public Text hintText;
    public Text adHintText;
    public Image costTypeImage;
    public Image upgradeBtnImage;
    public CircleOutline upgradePropCostCircleOutline;
    /// <summary>
    /// There are five slots, one per level, and slot i lights up once the level passes i.
    /// </summary>
    public Image[] buildFrontArray = new Image[5];
    public Image[] buildBackArray = new Image[5];
    public int currentLevel = 0;
    public int currentPropCount = 0;
    public int upgradePropCost = 0;
    private int buildUnitId = 0;
    [HideInInspector]
    public int propIndex = 0;
    private bool isInit;
    /// <summary>
    /// The channels are written on a 0 to 255 scale and divided into Color's 0 to 1 range, which
    /// gives the blue one about half alpha.
    /// </summary>
    private Color buleEffectColor = new Color(28f, 109f, 150f, 128f) / 255f;
    private Color yellowEffectColor = new Color(135f, 106f, 46f, 255f) / 255f;

    public void Init(int _buildUnitId)
    {
        buildUnitId = _buildUnitId;
        currentLevel = Util.GetUnitLevel(buildUnitId);
        for (int i = 0; i < buildFrontArray.Length; i++)
        {
            // The icon ids run from the level 1 id to the level 5 id: with buildUnitId 103 at
            // level 3, i = 0 gives 103 - 3 + 1 = 101 and i = 4 gives 105.
            buildBackArray[i].sprite = SpriteManager.Instance.GetSpriteByName(BuildingUnitData.Instance.GetIconBgName(buildUnitId - currentLevel + 1 + i));
            buildFrontArray[i].sprite = SpriteManager.Instance.GetSpriteByName(BuildingUnitData.Instance.GetIconName(buildUnitId - currentLevel + 1 + i));
            buildBackArray[i].SetNativeSize();
            buildFrontArray[i].SetNativeSize();
            if (i < currentLevel)
            {
                buildFrontArray[i].gameObject.SetActive(true);
                buildBackArray[i].gameObject.SetActive(false);
            }
            else
            {
                buildFrontArray[i].gameObject.SetActive(false);
                buildBackArray[i].gameObject.SetActive(true);
            }
        }
        // Level 5 has no next cost, so the cost lookups and the event subscription are skipped.
        if (currentLevel >= 5)
        {
            upgradeBtnObj.SetActive(false);
            hintObj.SetActive(false);
            maxLevelObj.SetActive(true);
        }
        else
        {
            upgradeBtnObj.SetActive(true);
            hintObj.SetActive(true);
            maxLevelObj.SetActive(false);
            // Costs are looked up for buildUnitId + 1, the id of the next level.
            propIndex = BuildingUnitData.Instance.GetCostType(buildUnitId + 1);
            costTypeImage.sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(propIndex));
            upgradePropCost = BuildingUnitData.Instance.GetCostCount(buildUnitId + 1);
            upgradePropCostText.text = NumberDeal.Instance.GetNumberFormat(upgradePropCost);
            CurrentPropCountChange(PlayerData.Instance.GetPropNum(PropTypeData.Instance.GetPropType(propIndex)));
            SetDelegate(true);
        }
        // The advert option is offered at levels 0 and 3 and for ids 111 and 101, and only while
        // the building advert switch is on.
        if ((currentLevel == 0 || currentLevel == 3 || buildUnitId == 111 || buildUnitId == 101) && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.building))
        {
            SetAdvertiseBtn(true);
        }
        else
        {
            SetAdvertiseBtn(false);
        }
    }

    public bool HasTip()
    {
        bool result = false;
        // A row whose parent is hidden never reports a tip.
        if (!transform.parent.gameObject.activeSelf)
        {
            return result;
        }
        // This reads the held amount directly instead of currentPropCount, and when the next level
        // can't be afforded, the advert levels still count as a tip without checking the advert
        // switch.
        if (currentLevel < 5 && PlayerData.Instance.GetPropNum(PropTypeData.Instance.GetPropType(BuildingUnitData.Instance.GetCostType(buildUnitId + 1))) >= upgradePropCost)
        {
            result = true;
        }
        else if (currentLevel == 0 || currentLevel == 3 || buildUnitId == 111 || buildUnitId == 101)
        {
            result = true;
        }
        return result;
    }

    public void SetDelegate(bool isAdd)
    {
        // Only Energy and Crystal have change events, so any other cost type leaves the row
        // without live updates.
        switch (PropTypeData.Instance.GetPropType(propIndex))
        {
            case PropType.Energy:
                if (isAdd)
                {
                    PlayerData.Instance.EnergyChangeEvent += CurrentPropCountChange;
                }
                else
                {
                    PlayerData.Instance.EnergyChangeEvent -= CurrentPropCountChange;
                }
                break;
            case PropType.Crystal:
                if (isAdd)
                {
                    PlayerData.Instance.CrystalChangeEvent += CurrentPropCountChange;
                }
                else
                {
                    PlayerData.Instance.CrystalChangeEvent -= CurrentPropCountChange;
                }
                break;
        }
    }

    private void CurrentPropCountChange(int num)
    {
        currentPropCount = num;
        // Appends a counter suffix to the held amount.
        hintNumberText.text = currentPropCount.ToString() + "个";
    }

    public bool CheckUpgradeTip()
    {
        // The button turns yellow only when this row's building is the selected one, the resource
        // covers the cost and a level remains, and it is blue in every other case.
        if (BuildingDetailPanel.Instance.curSelectBuildingIndex == Util.GetBuildingIndexByUnitId(buildUnitId) && currentPropCount >= upgradePropCost && currentLevel < 5)
        {
            upgradeBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn_yellow");
            upgradePropCostCircleOutline.effectColor = yellowEffectColor;
            return true;
        }
        upgradeBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn_blue");
        upgradePropCostCircleOutline.effectColor = buleEffectColor;
        return false;
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // With enough resource the upgrade happens at once, and otherwise the shortfall path
        // depends on the cost type.
        if (currentPropCount >= upgradePropCost)
        {
            SuccessUpgrade();
            return;
        }
        PropType propType = PropTypeData.Instance.GetPropType(propIndex);
        if (propType == PropType.Energy)
        {
            // While fewer than 10 adverts have been watched for this resource and its advert
            // switch is on, the shortage panel is shown, and after that a gift offer is made with
            // SuccessUpgrade passed as the callback.
            if (PlayerData.Instance.GetWatchAdCount(PropType.Energy) < 10 && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.getEnergy))
            {
                PropNotEnoughPanel.Instance.InitData(PropType.Energy);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
                return;
            }
            PropNotEnoughGift.Instance.ShowGift(PayType.LimitedTimeGift, SuccessUpgrade);
        }
        else if (propType == PropType.Crystal)
        {
            if (PlayerData.Instance.GetWatchAdCount(PropType.Crystal) < 10 && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.getCrystal))
            {
                PropNotEnoughPanel.Instance.InitData(PropType.Crystal);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
                return;
            }
            PropNotEnoughGift.Instance.ShowGift(PayType.OneHundredSixtyCrystal, SuccessUpgrade);
        }
    }

    public void SuccessUpgrade()
    {
        // The resource is spent before upgrading, while the advert path calls UpgradeBuilding
        // directly and spends nothing.
        PlayerData.Instance.ReducePropNum(PropTypeData.Instance.GetPropType(propIndex), upgradePropCost);
        UpgradeBuilding();
        BuildingDetailPanel.Instance.RefreshTip();
    }

    private void UpgradeBuilding()
    {
        BuildingUpgrade3DController.Instance.Upgrade(buildUnitId, BuildingDetailPanel.Instance.UpgradeCallBack);
        BottomParts.Instance.SetBuildingTip(false);
        // This indexes with the level before the increment, so going from level 2 to 3 lights slot
        // 2, the third icon.
        buildFrontArray[currentLevel].gameObject.SetActive(true);
        buildBackArray[currentLevel].gameObject.SetActive(false);
        currentLevel++;
        buildUnitId++;
        if (currentLevel >= 5)
        {
            upgradeBtnObj.SetActive(false);
            hintObj.SetActive(false);
            maxLevelObj.SetActive(true);
            // At max level the cost becomes int.MaxValue, so currentPropCount >= upgradePropCost
            // can no longer pass.
            upgradePropCost = int.MaxValue;
        }
        else
        {
            // This unsubscribes while propIndex still names the old cost type, and moving it after
            // the propIndex change would remove the handler from the wrong event and leave the old
            // one attached.
            SetDelegate(false);
            propIndex = BuildingUnitData.Instance.GetCostType(buildUnitId + 1);
            costTypeImage.sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(propIndex));
            upgradePropCost = BuildingUnitData.Instance.GetCostCount(buildUnitId + 1);
            upgradePropCostText.text = NumberDeal.Instance.GetNumberFormat(upgradePropCost);
            CurrentPropCountChange(PlayerData.Instance.GetPropNum(PropTypeData.Instance.GetPropType(propIndex)));
            SetDelegate(true);
        }
        PlayerData.Instance.AddScoreMultiple(1);
        // The saved state gets the incremented id and is then written out.
        PlayerData.Instance.SetBuildingUnitItemState(buildUnitId);
        Debug.Log($"buildUnitId: {buildUnitId}");
        PlayerData.Instance.SaveData();
        BuildingDetailPanel.Instance.UpgradeOnClick();
        int[] buildingUnitItemState = PlayerData.Instance.GetBuildingUnitItemState(BuildingUpgrade3DController.Instance.curSelectBuildingIndex);
        // The selected building's total level is summed from every unit's state for the analytics
        // event.
        int totalLevel = 0;
        for (int i = 0; i < buildingUnitItemState.Length; i++)
        {
            totalLevel += Util.GetUnitLevel(buildingUnitItemState[i]);
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuildingUpgrade, new string[4]
        {
            "State" + BuildingUpgrade3DController.Instance.curSelectBuildingIndex,
            totalLevel.ToString(),
            buildUnitId.ToString(),
            currentLevel.ToString()
        });
        // This is worked out again with the new level and id.
        if ((currentLevel == 0 || currentLevel == 3 || buildUnitId == 111 || buildUnitId == 101) && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.building))
        {
            SetAdvertiseBtn(true);
        }
        else
        {
            SetAdvertiseBtn(false);
        }
        ADInterface.Instance.SendPointType(ADPointType.UpgradeBuilding);
    }

    public void SetAdvertiseBtn(bool isShow)
    {
        advertiseBtnObj.SetActive(isShow);
        adHintText.gameObject.SetActive(isShow);
        hintNumberText.gameObject.SetActive(!isShow);
        hintText.gameObject.SetActive(!isShow);
        // At max level the upgrade button stays hidden whatever the advert state is.
        if (currentLevel < 5)
        {
            upgradeBtnObj.SetActive(!isShow);
        }
    }

    public void AdvertiseBtnOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.building, AdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_BuildingUpgrade, AdEventType.Click, new string[2]
        {
            "Scene",
            BuildingDetailPanel.Instance.curSelectBuildingIndex.ToString()
        });
    }

    public void AdvertiseFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            SetAdvertiseBtn(false);
            UpgradeBuilding();
        }
    }

    public void RefreshAdvertiseBtn()
    {
        if ((currentLevel == 0 || currentLevel == 3 || buildUnitId == 111 || buildUnitId == 101) && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.building))
        {
            SetAdvertiseBtn(true);
        }
        else
        {
            SetAdvertiseBtn(false);
        }
    }
}
