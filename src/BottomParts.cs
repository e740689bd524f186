/*
 * Drives the bottom button bar that is shared by the main interface and the end-of-run score
 * screen. It reparents itself between canvases and shows or hides its buttons from guide-progress
 * flags in PlayerData. It also pops three notification badges in and out with DOTween. InitPanel
 * must run first: it sets the static Instance and caches the badge transforms that the tip setters
 * and HidePanel tween or kill. BuildingDetailPanel drives the building badge through RefreshTip
 * and SetBuildingTip, while ShowPanel computes the character and equipment badges. Each click
 * handler hides whichever host panel is current and opens its target through UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BottomParts : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel; other panels such as BuildingDetailPanel reach the badges and the
    /// hand pointer through it.
    /// </summary>
    public static BottomParts Instance;

    public GameObject startGameObj;
    public GameObject enterBuildObj;
    public GameObject goCharacterDetailBtn;
    public GameObject equipmentBtn;
    public GameObject startGameLabelGO;

    public GameObject characterTipObj;
    public GameObject buildingTipObj;
    public GameObject equipmentTipGO;
    public UIDotweenEffect buildingHand;
    public GameObject btnContainer;
    public GameObject btnTreasure;

    /// <summary>
    /// Cached from the matching tip objects in InitPanel; the badge tweens are keyed on these
    /// transforms, so they can later be queried and killed by target.
    /// </summary>
    Transform characterTipTran;
    Transform buildingTipTran;
    Transform equipmentTipTran;

    public MainTresaure mainTresaure;
    bool isHasOpenTreasure = false;//是否已开启

    /// <summary>
    /// Moves the bar onto the host panel's canvas and lays out the button container. Panel types
    /// other than the two handled leave both parent and layout unchanged.
    /// </summary>
    public void ChangeParent(PanelType type)
    {
        switch (type)
        {
            case PanelType.MaininterfacePanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                // On the main interface the treasure button first follows the first-start-game
                // guide flag, with the container at y=320.
                btnTreasure.SetActive(SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState());
                btnContainer.transform.localPosition = new Vector3(0, 320, 0);
                // This check runs after the SetActive above and overrides it: until the
                // enter-treasure guide is done, the treasure button is forced off and the
                // container drops to y=70, the same spot the score panel uses.
                if (SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState() == false)
                {
                    btnTreasure.SetActive(false);
                    btnContainer.transform.localPosition = new Vector3(0, 70, 0);
                }

                break;
            case PanelType.GameEndingScorePanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                btnTreasure.SetActive(false);
                btnContainer.transform.localPosition = new Vector3(0, 70, 0);
                break;
            default:
                break;
        }
    }

    public override void InitPanel()
    {
        // Instance is set before base initialization and the treasure init run, so any lookup
        // through BottomParts.Instance during those calls already resolves.
        Instance = this;

        base.InitPanel();

        mainTresaure.Init();

        RectTransform rect = GetComponent<RectTransform>();
        // Zeroing both offsets puts the rect's edges on its anchors, so with stretched anchors the
        // bar fills its parent.
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);

        characterTipTran = characterTipObj.transform;
        buildingTipTran = buildingTipObj.transform;
        equipmentTipTran = equipmentTipGO.transform;
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // All three entry buttons are switched on first and DealUIGuide then turns off those whose
        // guide step is unfinished; DealUIGuide only ever disables them, so this order matters.
        enterBuildObj.SetActive(true);
        goCharacterDetailBtn.SetActive(true);
        equipmentBtn.SetActive(true);
        BuildingDetailPanel.Instance.CheckUpgradeTip();
        DealUIGuide();

        // The character badge is recomputed only once all three guide steps are done; before that
        // it keeps whatever state it last had, which is false after HidePanel.
        if (SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState() &&
            SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState() &&
            SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            CheckPropUpgrade();
        }

        // RefreshTip sets the building badge again, this time from the HasTip results of the
        // selected group, after CheckUpgradeTip has already passed through SetBuildingTip.
        BuildingDetailPanel.Instance.RefreshTip();
        StartCoroutine(IEDelayShowLabel());

        // The equipment badge pops in if either the equipment-tip check or the upgrade-tip check
        // holds.
        EquipmentTipState = (EquipmentPanel.Instance.IsShowEquipTips() ||
            EquipmentPanel.Instance.IsCanUpgradeTips());
    }

    /// <summary>
    /// After a 0.2 s wait, the current panel type is read at that moment rather than when ShowPanel
    /// ran; the start label and its effect appear only on the score panel.
    /// </summary>
    IEnumerator IEDelayShowLabel()
    {
        yield return new WaitForSeconds(0.2f);

        if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            startGameLabelGO.SetActive(true);
            startGameLabelGO.GetComponent<UIDotweenEffect>().Refresh();
        }
        else
        {
            startGameLabelGO.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first start-game guide if it has not been completed, and hides the building,
    /// character and equipment buttons until their guide steps are done.
    /// </summary>
    void DealUIGuide()
    {
        if (SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState() == false)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.FirstEnterStartGame);
        }
        if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState() == false)
        {
            enterBuildObj.SetActive(false);
        }
        if (SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState() == false)
        {
            goCharacterDetailBtn.SetActive(false);
            equipmentBtn.SetActive(false);
        }
    }

    public override void HidePanel()
    {
        base.HidePanel();

        // Only the SecondStartGame step is closed, and only when it is the step currently shown.
        if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.SecondStartGame)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Hide(GuideStep.SecondStartGame);
        }

        if (DOTween.IsTweening(characterTipTran))
        {
            DOTween.Kill(characterTipTran);
        }
        if (DOTween.IsTweening(buildingTipTran))
        {
            DOTween.Kill(buildingTipTran);
        }
        if (DOTween.IsTweening(equipmentTipTran))
        {
            DOTween.Kill(equipmentTipTran);
        }

        // The setters collapse each badge to zero scale but leave its GameObject active.
        CharacterTipState = false;
        BuildingTipState = false;
        EquipmentTipState = false;
    }

    /// <summary>
    /// Backing fields are written only by the setters below; the properties have no getters, so the
    /// state cannot be read from outside.
    /// </summary>
    bool characterTipState = false;
    bool buildingTipState = false;
    bool equipmentTipState = false;

    /// <summary>
    /// Setting true activates the badge, collapses it to zero and, after a 1.5 s delay, scales it
    /// to 0.8 over 0.5 s with an OutBack overshoot. Setting false kills any running tween and snaps
    /// the badge to zero scale.
    /// </summary>
    public bool CharacterTipState
    {
        set
        {
            characterTipState = value;

            if (characterTipState == true)
            {
                characterTipObj.SetActive(true);
                characterTipTran.localScale = Vector3.zero;
                characterTipTran.DOScale(Vector3.one * 0.8f, 0.5f).SetEase(Ease.OutBack).SetDelay(1.5f);
            }
            else
            {
                if (DOTween.IsTweening(characterTipTran))
                {
                    DOTween.Kill(characterTipTran);
                }
                characterTipTran.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Same pop-in and collapse behaviour as CharacterTipState, applied to the building badge.
    /// </summary>
    public bool BuildingTipState
    {
        set
        {
            buildingTipState = value;

            if (buildingTipState == true)
            {
                buildingTipObj.SetActive(true);
                buildingTipTran.localScale = Vector3.zero;
                buildingTipTran.DOScale(Vector3.one * 0.8f, 0.5f).SetEase(Ease.OutBack).SetDelay(1.5f);
            }
            else
            {
                if (DOTween.IsTweening(buildingTipTran))
                {
                    DOTween.Kill(buildingTipTran);
                }
                buildingTipTran.localScale = Vector3.zero;
            }
        }
    }


    /// <summary>
    /// Same pop-in and collapse behaviour as CharacterTipState, applied to the equipment badge.
    /// </summary>
    public bool EquipmentTipState
    {
        set
        {
            equipmentTipState = value;

            if (equipmentTipState == true)
            {
                equipmentTipGO.SetActive(true);
                equipmentTipTran.localScale = Vector3.zero;
                equipmentTipTran.DOScale(Vector3.one * 0.8f, 0.5f).SetEase(Ease.OutBack).SetDelay(1.5f);
            }
            else
            {
                if (DOTween.IsTweening(equipmentTipTran))
                {
                    DOTween.Kill(equipmentTipTran);
                }

                equipmentTipTran.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Checks upgrade ids 1 to 4 and stops at the first affordable one. SetAdvertiseItem is then
    /// called in every case and can turn the badge on by itself.
    /// </summary>
    public void CheckPropUpgrade()
    {
        bool isShow = false;
        //Character Child Prop
        for (int i = 1; i <= 4; i++)
        {
            if (CheckPropUpgradeById(i) == true)
            {
                isShow = true;
                Debug.Log("CheckPropUpgrade");
                break;
            }
        }

        if (CharacterDetailPanel.Instance.SetAdvertiseItem())
        {
            isShow = true;
        }

        CharacterTipState = isShow;
    }

    /// <summary>
    /// upgradeId is 1-based: it is shifted to a 0-based prop index for the level lookups but passed
    /// unchanged to PropUpgradeData. For example, id 2 at level 3 of a maximum of 5 compares the
    /// owned count of its prop type with the cost at (2, 3). A prop already at maximum level
    /// returns false without any cost lookup.
    /// </summary>
    public bool CheckPropUpgradeById(int upgradeId)
    {
        int selectedModel = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        int curLevel = SingletonBase<PlayerData>.Instance.GetCharacterPopLevel(selectedModel, upgradeId - 1);
        int maxLevel = SingletonBase<ModelData>.Instance.GetPropMaxLevel(selectedModel, upgradeId - 1);

        if( curLevel < maxLevel)
        {
            int propType = SingletonBase<PropUpgradeData>.Instance.GetPropTypeId(upgradeId);
            int number = SingletonBase<PlayerData>.Instance.GetPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propType));
            int needNumber = SingletonBase<PropUpgradeData>.Instance.GetPropUpgradeCost(upgradeId, curLevel);

            if (number >= needNumber)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The badge always follows state, but the hand pointer serves only as an early guide. It is
    /// hidden once any build unit at index 1 or above is unlocked. It is also hidden when the
    /// levels of building 1 sum to 10 or more, or when the ranking guide is unfinished. For
    /// example, unit levels 3, 3 and 3 sum to 9, so the hand may show; one more level gives 10 and
    /// hides it.
    /// </summary>
    public void SetBuildingTip(bool state)
    {
        BuildingTipState = state;

        int[] buildState = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState();
        for (int i = 1; i < buildState.Length; i++)
        {
            if (buildState[i] == 1)
            {
                buildingHand.gameObject.SetActive(false);
                // Removing a handler that was never added is a no-op for C# events, so this detach
                // is valid on every path.
                SingletonMonoBehaviour<UIGuide>.Instance.GuideShowEvent -= GuideShowEvent;
                return;
            }
        }

        int[] buildState1 = SingletonBase<PlayerData>.Instance.GetBuildingUnitItemState(1);
        int pos1Sum = 0;
        for (int i = 0; i < buildState1.Length; i++)
        {
            pos1Sum += Util.GetUnitLevel(buildState1[i]);
        }

        bool state2 = SingletonBase<PlayerData>.Instance.GetUIGuideRankingState();

        if (pos1Sum >= 10 || state2 == false)
        {
            buildingHand.gameObject.SetActive(false);
            SingletonMonoBehaviour<UIGuide>.Instance.GuideShowEvent -= GuideShowEvent;
            return;
        }

            buildingHand.gameObject.SetActive(state);
        // While the hand is shown it listens to the guide, so that it hides whenever a guide step
        // is displayed, and its effect restarts from the beginning.
        if (state == true)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.GuideShowEvent += GuideShowEvent;
            buildingHand.InitEffect();
            buildingHand.DotweenEffectPlay(null);
        }

    }

    void GuideShowEvent(bool isshow)
    {
        // The hand's visibility is the inverse of the guide's.
        buildingHand.gameObject.SetActive(!isshow);
    }

    /// <summary>
    /// Hides the current host panel; coming from the score panel it also restores the main
    /// background before the treasure panel opens. The analytics event carries one of two labels
    /// chosen by isHasOpenTreasure.
    /// </summary>
    public void TreasureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        }
        else if(UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
            MainBgController.Instance.ShowInMainPanel();
        }

        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ClickToTreasurePanel, new string[] { "State", isHasOpenTreasure ? "开启" : "关闭" });
    }

    public void BuildingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        }
        else if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
            MainBgController.Instance.ShowInMainPanel();
            
            // Only the path from the score panel switches the camera to SceneShow before the
            // building panel opens.
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        }

        UIManager.Instance.ShowPanel(PanelType.BuildingDetailPanel);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
        EquipmentMgr.Instance.HideCurPlane();

        // The first event records whether the hand pointer was visible at click time; the second
        // event is sent only when it was.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ClickToBuildingDetailPanelWithHand, new string[] { "State", (buildingHand.gameObject.activeSelf == true) ? "手指存在" : "手指不存在" });
        if (buildingHand.gameObject.activeSelf == true)
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ClickToBuildingDetailPanelWithHandActive, new string[] { "State", "1" });
    }

    public void StartGameOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        }
        else if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
            // Coming from the score panel, the main background object is reactivated and reset
            // before the run begins.
            MainBgController.Instance.panelTran.gameObject.SetActive(true);
            MainBgController.Instance.Reset();
        }

        // The scene chosen on the main interface is stored before StartRun is called; afterwards
        // every panel except GameUIPanel is hidden.
        SingletonBase<PlayerData>.Instance.SetSelectScene(MaininterfacePanel.Instance.SelectSceneIndex);
        GameController.Instance.StartRun();
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);

        UIManager.Instance.HideOthersWithoutGameUIPanel();
    }

    /// <summary>
    /// The role jump-in animation plays only when coming from one of the two host panels; the
    /// character panel opens in every case.
    /// </summary>
    public void CharacterDetailOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            CharacterShowManager.Instance.ShowCurRoleJumpIn();
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        }
        else if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            CharacterShowManager.Instance.ShowCurRoleJumpIn();
            UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        }
        UIManager.Instance.ShowPanel(PanelType.CharacterDetailPanel);
    }

    /// <summary>
    /// Follows the same flow as CharacterDetailOnClick but opens the equipment panel.
    /// </summary>
    public void EquipmentOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            CharacterShowManager.Instance.ShowCurRoleJumpIn();
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        }
        else if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel)
        {
            CharacterShowManager.Instance.ShowCurRoleJumpIn();
            UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        }
        UIManager.Instance.ShowPanel(PanelType.EquipmentPanel);
    }
}
