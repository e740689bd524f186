/*
 * Lists the upgrade items of each building group under its own parent transform and lets the
 * player page between groups. The 1-based curSelectBuildingIndex chooses the parent (index − 1),
 * the dictionary key and the title. InitPanel builds every item list from PlayerData and
 * subscribes to energy and unlock-state changes, so each energy change rechecks the tips and
 * refreshes the building badge on BottomParts. UpgradeOnClick locks the back action and shows a
 * double-tap skip overlay, and UpgradeCallBack removes it and returns to the main interface. When
 * every unit of the current group reaches level 5, the next group is unlocked, its characters are
 * unlocked and the data is saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuildingDetailPanel : PanelBase
{
    public static BuildingDetailPanel Instance = null;
    public GameObject goCloseBtn;
    public GameObject clickSkipObj;

    public Text titleText;

    public Transform[] buildItemParentArray;
    /// <summary>
    /// 1-based group number, starting from the scene saved in PlayerData; buildItemParentArray and
    /// buildUnitUnlockState are indexed with one less.
    /// </summary>
    public int curSelectBuildingIndex;

    int buildCount;
    int[] buildUnitUnlockState;
    /// <summary>
    /// Keys run from 1 to buildCount, and each list holds one item per unit of that group, in unit
    /// order.
    /// </summary>
    public Dictionary<int, List<BuildingUpgradItem>> buildingUpgradItemDic = new Dictionary<int, List<BuildingUpgradItem>>();

    /// <summary>
    /// Double-tap tracking: a window of 0.3 s, the time elapsed in it, whether it is open, and the
    /// taps counted.
    /// </summary>
    float doubleClickCumulativeTime = 0;
    float doubleClickTimeInterVal = 0.3f;
    bool isWithinTimeInterVal = false;
    int clickCount = 0;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        clickSkipObj.SetActive(false);
        InitData();

        // Every energy change reruns CheckUpgradeTip, so the badge and hand follow affordability
        // without reopening the panel.
        SingletonBase<PlayerData>.Instance.EnergyChangeEvent += OnEnergyChangeEvent;
    }

    void OnEnergyChangeEvent(int num)
    {
        CheckUpgradeTip();
    }


    /// <summary>
    /// Only the selected group's parent is activated here. buildItemParentArray needs at least
    /// buildCount entries, one per group row in BuildingData.
    /// </summary>
    void InitData()
    {
        buildCount = SingletonBase<BuildingData>.Instance.GetDataRow();
        curSelectBuildingIndex = SingletonBase<PlayerData>.Instance.GetSelectScene();

        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);

        for (int i = 0; i < buildCount; i++)
        {
            int[] arr = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(i + 1);

            List<BuildingUpgradItem> itemList = new List<BuildingUpgradItem>();

            for (int j = 0; j < arr.Length; j++)
            {
                GameObject itemGO = ResourcesLoadManager.Instance.LoadUIItemPrefab("BuildUnitItem");
                itemGO.transform.SetParent(buildItemParentArray[i]);
                // Items stack downward 155 units apart: unit 0 at y=0, unit 2 at y=−310.
                itemGO.transform.localPosition = (float)(-155 * j) * Vector3.up;
                itemGO.transform.localScale = Vector3.one;
                BuildingUpgradItem b = itemGO.GetComponent<BuildingUpgradItem>();
                // Each item receives the raw state value; elsewhere Util.GetUnitLevel extracts the
                // level from such values.
                b.Init(arr[j]);

                itemList.Add(b);
            }

            buildingUpgradItemDic.Add(i + 1, itemList);
        }

        buildUnitUnlockState = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        // The cached unlock array is replaced on each change event, so SelectPre and SelectNext
        // read the current state.
        SingletonBase<PlayerData>.Instance.BuildUnitStateChangeEvent += UnlockBuildUnitState;
        titleText.text = SingletonBase<BuildingData>.Instance.GetBuildingGroupName(curSelectBuildingIndex);
    }

    /// <summary>
    /// Turns the badge on at the first item of the selected group that has a tip. Unlike
    /// CheckUpgradeTip, it neither reruns each item's own check nor touches the hand pointer.
    /// </summary>
    public void RefreshTip()
    {
        List<BuildingUpgradItem> list = buildingUpgradItemDic[curSelectBuildingIndex];

        for(int i = 0; i < list.Count; i++)
        {
            if(list[i].HasTip())
            {
                BottomParts.Instance.BuildingTipState = true;
                return;
            }
        }

        BottomParts.Instance.BuildingTipState = false;
    }

    public void RefreshBuildingItem()
    {
        // GetComponentsInChildren skips inactive children by default, so only items under an
        // active parent are found.
        BuildingUpgradItem[] itemArr = buildItemParentArray[(curSelectBuildingIndex - 1)].gameObject.GetComponentsInChildren<BuildingUpgradItem>();

        foreach (BuildingUpgradItem item in itemArr)
        {
             item.RefreshAdvertiseBtn();
        }
    }

    /// <summary>
    /// Every item reruns its own check, with no early exit, so each item's tip state is refreshed
    /// before the result is handed to SetBuildingTip. A missing key gives false.
    /// </summary>
    public void CheckUpgradeTip()
    {
        bool isShow = false;
        if (buildingUpgradItemDic.ContainsKey(curSelectBuildingIndex))
        {
            for (int i = 0; i < buildingUpgradItemDic[curSelectBuildingIndex].Count; i++)
            {
                buildingUpgradItemDic[curSelectBuildingIndex][i].CheckUpgradeTip();
                if(buildingUpgradItemDic[curSelectBuildingIndex][i].HasTip())
                {
                    isShow = true;
                }
            }
        }

        if(isShow)
        {
            BottomParts.Instance.SetBuildingTip(true);
        }
        else
        {
            BottomParts.Instance.SetBuildingTip(false);
        }
    }

    void UnlockBuildUnitState(int[] state)
    {
        buildUnitUnlockState = state;
    }

    public void SelectPre()
    {
        // Paging stops at group 1; SelectNext likewise stops at buildCount.
        if (curSelectBuildingIndex <= 1)
            return;

        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(false);

        curSelectBuildingIndex -= 1;

        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);

        titleText.text = SingletonBase<BuildingData>.Instance.GetBuildingGroupName(curSelectBuildingIndex);

        // A locked group, state 0, greys the scene, turns off the glow and hides the top and
        // bottom bars; an unlocked group, state 1, reverses all three. Any other value leaves the
        // effects as they were.
        if (buildUnitUnlockState[curSelectBuildingIndex - 1 ]== 0)
        {
            GrayScaleEffect.Instance.TurnOnGrayScale();
            GlowEffectControl.Instance.TurnOffGlowEffect();
            MaininterfacePanel.Instance.HideTopAndBottom();
            
        }
        else if (buildUnitUnlockState[curSelectBuildingIndex - 1 ]== 1)
        {
            GrayScaleEffect.Instance.TurnOffGrayScale();
            GlowEffectControl.Instance.TurnOnGlowEffect();
            MaininterfacePanel.Instance.ShowTopAndBottom();
        }

        CheckUpgradeTip();
    }

    public void SelectNext()
    {
        if (curSelectBuildingIndex >= buildCount)
            return;

        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(false);
        curSelectBuildingIndex += 1;

        buildItemParentArray[curSelectBuildingIndex - 1].gameObject.SetActive(true);

        titleText.text = SingletonBase<BuildingData>.Instance.GetBuildingGroupName(curSelectBuildingIndex);

        if (buildUnitUnlockState[curSelectBuildingIndex- 1] == 0)
        {
            GlowEffectControl.Instance.TurnOffGlowEffect();
            GrayScaleEffect.Instance.TurnOnGrayScale();
            MaininterfacePanel.Instance.HideTopAndBottom();
        }
        else if (buildUnitUnlockState[curSelectBuildingIndex - 1 ]== 1)
        {
            GrayScaleEffect.Instance.TurnOffGrayScale();
            GlowEffectControl.Instance.TurnOnGlowEffect();
            MaininterfacePanel.Instance.ShowTopAndBottom();
        }

        CheckUpgradeTip();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();


        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Building, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });

        ADInterface.Instance.SendPointType(ADPointType.BuildingStart);
    }

    public override void ShowPanelCallBack()
    {
        // The property panel is shown before the base callback, and the building-upgrade guide
        // then starts if it has not been completed.
        PropertyDisplayPanel.Instance.ShowPanel();

        base.ShowPanelCallBack();

        if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState() == false)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.BuildItemUpgrade);
        }
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();

        // Each time this panel gains focus, the building gift check runs.
        SingletonBase<AutoGiftCheck>.Instance.BuildingGift();
    }

    public override void HidePanel()
    {
        base.HidePanel();

        ADInterface.Instance.SendPointType(ADPointType.BuildingEnd);
    }

    public override void Back()
    {
        base.Back();

        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        UIManager.Instance.HidePanel(PanelType.BuildingDetailPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    /// <summary>
    /// The first tap counts 1 and opens a 0.3 s window; a second tap inside that window skips the
    /// upgrade effect and sends an event. For example, taps at 0 s and 0.2 s skip. With taps at 0 s
    /// and 0.4 s, the count is reset when the window closes at about 0.3 s, so the second tap only
    /// opens a new window.
    /// </summary>
    public void DoubleSkipOnClick()
    {
        clickCount++;

        if (isWithinTimeInterVal == false)
        {
            StartCoroutine("IEDoubleClick");
        }
        else
        {
            if (clickCount >= 2)
            {
                BuildingUpgrade3DController.Instance.SkipUpgradeEffect();
                clickCount = 0;

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuildingPass, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
            }
        }
    }

    IEnumerator IEDoubleClick()
    {
        isWithinTimeInterVal = true;
        doubleClickCumulativeTime = 0;

        // Elapsed time is summed from per-frame deltaTime, so the window tracks game time.
        while (doubleClickCumulativeTime < doubleClickTimeInterVal)
        {
            doubleClickCumulativeTime += Time.deltaTime;
            yield return null;
        }

        isWithinTimeInterVal = false;
        clickCount = 0;
    }

    public void UpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.BuildUpgradeStart);

        // Back is disabled until UpgradeCallBack restores it, so the upgrade sequence cannot be
        // left halfway.
        UIManager.Instance.isCanBack = false;

        // Every UIDotweenEffect under the panel is rewound, and the skip overlay then accepts
        // taps.
        UIDotweenEffect[] arr = gameObject.GetComponentsInChildren<UIDotweenEffect>();

        for (int i = 0; i < arr.Length; i++)
        {
            if (i == 0)
            {
                arr[i].DotweenEffectRewind(null);
            }
            else
            {
                arr[i].DotweenEffectRewind(null);
            }
        }

        PropertyDisplayPanel.Instance.HidePanel();
        clickSkipObj.SetActive(true);

        CheckUpgradeTip();
    }

    public void UpgradeCallBack()
    {
        AudioManager.Instance.StopSound(SoundName.BuildUpgradeStart);

        clickSkipObj.SetActive(false);
        UIManager.Instance.isCanBack = true;
        UIManager.Instance.HidePanel(PanelType.BuildingDetailPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);

        PropertyDisplayPanel.Instance.HidePanel();
        // After returning to the main interface, the score-multiple change is animated before the
        // unlock check runs.
        MaininterfacePanel.Instance.ScoreMultipleChangeAnim();

        if(CheckUnlockBuildUnit())
        {
            UnlockNextBuildUnit();
        }
    }

    /// <summary>
    /// Returns false for the last group. It returns true only when every unit of the current group
    /// has reached at least level 5: [5,5,4] gives false. An empty state array gives true.
    /// </summary>
    bool CheckUnlockBuildUnit()
    {
        if (curSelectBuildingIndex >= buildCount)
            return false;

        int[] arr = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(curSelectBuildingIndex);
        for (int i = 0; i < arr.Length; i++)
        {
            if (Util.GetUnitLevel(arr[i]) < 5)
            {
                return false;
            }
        }

        return true;
    }

    public void UnlockNextBuildUnit()
    {
        // curSelectBuildingIndex, read as a 0-based slot, is the next group. From group 2 this
        // unlocks slot 2, sets scene 3 and unlocks the characters of group 3; an already unlocked
        // slot does nothing.
        if (curSelectBuildingIndex < buildUnitUnlockState.Length && buildUnitUnlockState[curSelectBuildingIndex] == 0)
        {
            AudioManager.Instance.PlaySound(SoundName.UnlockNewScene);

            // 5级就开解锁
            SingletonBase<PlayerData>.Instance.SetBuildUnitUnlockState(curSelectBuildingIndex, 1);

            CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(curSelectBuildingIndex + 1);

            SingletonBase<PlayerData>.Instance.SetSceneState(curSelectBuildingIndex + 1, 1);

            SingletonBase<PlayerData>.Instance.SaveData();

            // The data is saved before the view switches right to the newly opened scene.
            MaininterfacePanel.Instance.RightSwitchSceneOnClick();

            if (SingletonBase<PlayerData>.Instance.GetGuideEquipmentState() == false && EquipmentPanel.Instance.IsShowEquipTips())
            {
                SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.ClickEquipmentBtn);
            }

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Unlock, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString(), "Scene", BuildingUpgrade3DController.Instance.curSelectBuildingIndex.ToString() });
        }
    }

    public void UnlockCurrentBuildUnit()
    {
        AudioManager.Instance.PlaySound(SoundName.UnlockNewScene);
        // The current group uses slot index − 1, while the scene and character calls take the
        // 1-based number.
        SingletonBase<PlayerData>.Instance.SetBuildUnitUnlockState(curSelectBuildingIndex - 1, 1);
        SingletonBase<PlayerData>.Instance.SetSceneState(curSelectBuildingIndex, 1);
        CharacterDetailPanel.Instance.UnlockCharacterByBuildUnit(curSelectBuildingIndex);
        SingletonBase<PlayerData>.Instance.SaveData();

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_UnlockNow, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString(), "Scene", BuildingUpgrade3DController.Instance.curSelectBuildingIndex.ToString()});

        MaininterfacePanel.Instance.ShowTopAndBottom();
    }
}
