/*
 * Runs a step-by-step tutorial overlay: Show(step) activates the highlight object for a GuideStep,
 * places the shared finger animation, reports an analytics event and raises GuideShowEvent(true),
 * while Hide(step) turns that object off, hides the finger, deactivates the whole overlay and
 * raises GuideShowEvent(false). The public click handlers are wired to the highlighted buttons;
 * each hides its own step, performs the real action on other panels, and several of them record
 * the step as done in PlayerData and save. For the four swipe steps, Update reads swipes through
 * MouseInput and, when the direction matches, resumes game time and forwards the input to the
 * player controller before hiding. curGuideStep is the state shared by Show, Update and the IEHide
 * coroutine, and guideStepCount ties each analytics label to the order in which steps are shown.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from SingletonMonoBehaviour&lt;UIGuide&gt;, the same Instance pattern this class uses to
/// reach UIManager, PlayerData and the other panels.
/// </summary>
public class UIGuide : SingletonMonoBehaviour<UIGuide>
{
    /// <summary>
    /// Invoked with true at the end of every Show and with false at the end of every Hide; each
    /// call is null-checked, so having no subscriber is allowed.
    /// </summary>
    public Action<bool> GuideShowEvent;

    /// <summary>
    /// One finger is reused by every step; Show reparents it to this overlay first, and some steps
    /// then move it under their target so the positions passed to InitInfo become local to that
    /// target.
    /// </summary>
    public FingerAnimation fingerAnimation;

    //游戏操作
    public GameObject GameUpOperationObj;
    public GameObject GameDownOperationObj;
    public GameObject GameLeftOperationObj;
    public GameObject GameRightOperationObj;

    public GameObject StartGameObj;
    public GameObject CharacterDetailObj;
    public GameObject EnterBuildObj;
    public GameObject BuildUpgradeObj;
    public GameObject EnterTreasureObj;
    public GameObject OpenTreasureObj;
    public GameObject GetTreasureObj;
    public GameObject PropUpgradeObj;

    /// <summary>
    /// Used only by GameStartOperation: it pops in with a tween and is hidden by IEHide after 1.5
    /// seconds instead of by a click.
    /// </summary>
    public GameObject GoObj;
    public GameObject equipmentBtn;
    public GameObject equipPlane;
    public GameObject wingBtn;

    /// <summary>
    /// The backdrop keeps whatever color the last step gave it, so a step that does not set a color
    /// shows the color the previous step left behind.
    /// </summary>
    public Image BgImage;
    /// <summary>
    /// Shown only in SecondStartGame and hidden only by Hide(SecondStartGame).
    /// </summary>
    public ParticleSystem shouzhiPs;

    /// <summary>
    /// This is the last step passed to Show. Update polls it and IEHide hides it. Hide does not
    /// clear it, but Update stops running anyway because Hide deactivates this GameObject.
    /// </summary>
    public GuideStep curGuideStep;
    /// <summary>
    /// Expected swipe direction for the current swipe step; Update overwrites it every frame before
    /// it compares input.
    /// </summary>
    PlayerInputType guideInputType;
    GameObject curObj;

    /// <summary>
    /// Reset to 0 by FirstEnterStartGame and incremented on every Show, so that step counts as 1
    /// and later steps count up from there; GetStepDesc reads it to label repeated steps.
    /// </summary>
    int guideStepCount;//当前行为引导的次数

    const int referenceResolutionWidth = 720;
    const int referenceResolutionHeith = 1280;
    int origScreenWidth;
    int origScreenHeight;

    /// <summary>
    /// Runs once on first activation.
    /// </summary>
    private void Start()
    {
        //初始化自适应全屏
        RectTransform mask = this.transform.GetComponent<RectTransform>();
        // Zero offsets put the RectTransform edges exactly on its anchors, so with stretched
        // anchors the overlay covers its whole parent whatever the screen size.
        mask.offsetMin = new Vector2(0, 0);
        mask.offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// The overlay and backdrop are switched on before the switch statement, so steps that want no
    /// backdrop must turn it off inside their own case. Counting, analytics and the event come
    /// after the switch and run for every step, including ones that have no case.
    /// </summary>
    public void Show(GuideStep step)
    {
        curGuideStep = step;
        this.gameObject.SetActive(true);
        BgImage.gameObject.SetActive(true);
        // Earlier steps may have left the finger parented under a button, so its parent is reset
        // here before any case uses coordinates local to the overlay.
        fingerAnimation.transform.SetParent(this.transform);
        switch (step)
        {
            case GuideStep.GameStartOperation:
                GoObj.SetActive(true);
                // The object starts at zero scale and grows to 1 over 0.4 s with an OutBack
                // overshoot, then shakes for 0.4 s (strength 0.4, vibrato 10, randomness 90). That
                // is 0.8 s in all, which finishes well before the 1.5 s wait in IEHide.
                GoObj.transform.localScale = Vector3.zero;
                Sequence seq = DOTween.Sequence();
                seq.Append(GoObj.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack));
                seq.Append(GoObj.transform.DOShakeScale(0.4f, 0.4f, 10, 90f));
                seq.Play();

                curObj = GoObj;
                // Starting the coroutine by string looks the method up by name at runtime, so
                // renaming IEHide would stop this from working without any compile error.
                StartCoroutine("IEHide");
                break;
            case GuideStep.GameUpOperation:
                GameUpOperationObj.SetActive(true);
                // Up and down strokes keep x at 34 and travel 190 units on y, and left and right
                // strokes keep y at -38 and travel 180 units on x, so the finger traces the swipe
                // it asks for.
                fingerAnimation.InitInfo(new Vector3(34, -125f, 0f), new Vector3(34, 65f, 0f), 1f, Vector3.zero, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.GameDownOperation:
                GameDownOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(34, 45, 0f), new Vector3(34, -135f, 0f), 1f, Vector3.zero, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.GameLeftOperation:
                GameLeftOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(110, -38, 0f), new Vector3(-70, -38f, 0f), 1f, Vector3.zero, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.GameRightOperation:
                GameRightOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(-55, -38, 0f), new Vector3(135f, -38f, 0f), 1f, Vector3.zero, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.FirstEnterStartGame:
                // Alpha 0 leaves the backdrop active but invisible on the first start screen.
                BgImage.color = translucentZero;

                StartGameObj.SetActive(true);
                fingerAnimation.transform.SetParent(StartGameObj.transform);
                // These tap steps share one pattern: the end point is the start plus (30, -30), a
                // short diagonal press. Here that runs from (30, -480) to (60, -510), local to
                // StartGameObj.
                Vector3 startPos = new Vector3(30, -480f, 0f);
                var endPos = startPos + new Vector3(30f, -30f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.SecondStartGame:
                BgImage.gameObject.SetActive(false);
                // The backdrop is hidden here, and the finger stays under the overlay with the
                // particle effect shown alongside it.
                fingerAnimation.InitInfo(new Vector3(-75f, -400f, 0f), new Vector3(-36f, -470, 0f), 1f, Vector3.forward * 180f, 0.8f);
                shouzhiPs.gameObject.SetActive(true);
                fingerAnimation.Show();
                break;
            case GuideStep.EnterCharacterUpgrade:
                BgImage.color = translucentHalf;
                CharacterDetailObj.SetActive(true);
                fingerAnimation.transform.SetParent(CharacterDetailObj.transform);
                // C# switch sections share one scope, so this and later cases assign the startPos
                // and endPos declared in the FirstEnterStartGame case; removing those declarations
                // breaks every later case.
                startPos = new Vector3(20, -20f, 0f);
                endPos = startPos + new Vector3(30f, -30f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                // EnterCharacterUpgrade, EnterBuildUpgrade, BuildItemUpgrade and PropUpgrade set
                // this to false. Only Hide for BuildItemUpgrade and PropUpgrade, and IEHide, set
                // it back to true.
                UIManager.Instance.isCanBack = false;
                break;
            case GuideStep.EnterBuildUpgrade:
                BgImage.color = translucentHalf;
                EnterBuildObj.SetActive(true);
                fingerAnimation.transform.SetParent(EnterBuildObj.transform);
                startPos = new Vector3(-60, 90f, 0f);
                endPos = startPos + new Vector3(30f, -30f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward * 180f, 0f);
                fingerAnimation.Show();
                UIManager.Instance.isCanBack = false;
                break;
            case GuideStep.BuildItemUpgrade:
                BgImage.color = translucentHalf;
                BuildUpgradeObj.SetActive(true);
                // The finger is placed from the target's own localPosition, read in the overlay's
                // space since the finger's parent is the overlay here. A target at (100, 200)
                // gives start (130, 170) and end (150, 150).
                startPos = BuildUpgradeObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                UIManager.Instance.isCanBack = false;
                break;
            case GuideStep.EnterTreasure:
                EnterTreasureObj.SetActive(true);
                BgImage.color = translucentHalf;
                startPos = EnterTreasureObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.OpenTreasure:
                OpenTreasureObj.SetActive(true);
                fingerAnimation.transform.SetParent(OpenTreasureObj.transform);
                startPos = new Vector3(20f, -20f, 0f);
                endPos = startPos + new Vector3(30f, -30f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.QuickOpenTreasure:
                QuickOpenTreasureObj.SetActive(true);
                startPos = QuickOpenTreasureObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.NowOpenTreasure:
                GetTreasureObj.SetActive(true);
                startPos = GetTreasureObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.PropUpgrade:
                PropUpgradeObj.SetActive(true);
                startPos = PropUpgradeObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                // Showing this step already clears the new-player flag and refreshes shop and
                // building items, before the player clicks anything.
                curObj = PropUpgradeObj;
                UIManager.Instance.isCanBack = false;
                PlayerData.Instance.SetIsNewPlayer(false);
                ShopPanel.Instance.RefreshShopItem();
                BuildingDetailPanel.Instance.RefreshBuildingItem();
                break;
            case GuideStep.Ranking:
                RankObj.SetActive(true);
                startPos = RankObj.transform.localPosition + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.RankingRule:
                BgImage.gameObject.SetActive(false);
                // Hard-coded overlay point: (280, 365) plus the offset gives start (310, 335) and
                // end (330, 315).
                startPos = new Vector3(280f, 365, 0f) + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.RankingDan:
                BgImage.gameObject.SetActive(false);
                startPos = new Vector3(164f, -471, 0f) + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.ClickEquipmentBtn:
                BgImage.gameObject.SetActive(true);
                equipmentBtn.SetActive(true);
                fingerAnimation.transform.SetParent(equipmentBtn.transform);
                startPos = new Vector3(20f, -20f, 0f);
                endPos = startPos + new Vector3(30f, -30f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            case GuideStep.ClickPlaneBtn:
                BgImage.gameObject.SetActive(true);

                // Unlike the tap steps, this one uses two explicit points, a stroke from (-92,
                // -399) to (-204, -296).
                startPos = new Vector3(-92f, -399f, 0f);
                endPos = new Vector3(-204, -296f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                equipPlane.SetActive(true);
                // equipPlane is activated first because GetComponentInChildren, by default, only
                // returns components on active objects. The index 1 and Plane type match the
                // SetItemSelect call in ClickPlaneBtn.
                equipPlane.GetComponentInChildren<EquipmentPanelItem>().SetData(1, EquipType.Plane);
                break;
            case GuideStep.ClickWingSwitch:
                BgImage.gameObject.SetActive(true);
                startPos = new Vector3(198f, -68, 0f);
                endPos = new Vector3(184f, -18, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                wingBtn.SetActive(true);
                break;
            case GuideStep.HomeStartHand:
                BgImage.gameObject.SetActive(false);
                startPos = new Vector3(-200f, -170f, 0f) + new Vector3(30f, -30f, 0f);
                endPos = startPos + new Vector3(20f, -20f, 0f);
                fingerAnimation.InitInfo(startPos, endPos, 1f, Vector3.forward, 0f);
                fingerAnimation.Show();
                break;
            default:
                break;

        }

        //步骤计数
        if (step == GuideStep.FirstEnterStartGame)
        {
            // After this reset, the increment below makes FirstEnterStartGame count 1.
            guideStepCount = 0;
        }
        guideStepCount += 1;

        // The array is flat key/value pairs ("type", step name, "step", label); the label depends
        // on the count updated just above, so that update must come first.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Guide, new string[] { "type", step.ToString(), "step", GetStepDesc(step, guideStepCount) });

        if (GuideShowEvent != null)
        {
            GuideShowEvent(true);
        }

    }

    /// <summary>
    /// Started only from the GameStartOperation case. It writes the first-game flags and saves,
    /// re-enables back and touch, and turns off guided input right away, then waits 1.5 s. It hides
    /// curGuideStep rather than GameStartOperation, so a Show for another step within that wait
    /// would be hidden instead.
    /// </summary>
    IEnumerator IEHide()
    {
        PlayerData.Instance.SetIsFirstEnterGame(false);
        PlayerData.Instance.SetUIGuideFirstStarGameState(true);
        PlayerData.Instance.SaveData();
        UIManager.Instance.isCanBack = true;
        PlayerController.Instance.playerInputController.isCanTouch = true;
        PlayerController.Instance.playerInputController.isGuidePlayerInput = false;
        // WaitForSeconds follows Unity's scaled time.
        yield return new WaitForSeconds(1.5f);
        Hide(curGuideStep);
    }

    /// <summary>
    /// The step argument is chosen by the caller and need not equal curGuideStep. Steps with no
    /// case, such as HomeStartHand, still get the shared teardown after the switch.
    /// </summary>
    public void Hide(GuideStep step)
    {
        switch (step)
        {
            case GuideStep.GameUpOperation:
                GameUpOperationObj.SetActive(false);
                break;
            case GuideStep.GameDownOperation:
                GameDownOperationObj.SetActive(false);
                break;
            case GuideStep.GameLeftOperation:
                GameLeftOperationObj.SetActive(false);
                break;
            case GuideStep.GameRightOperation:
                GameRightOperationObj.SetActive(false);
                break;
            case GuideStep.FirstEnterStartGame:
                StartGameObj.SetActive(false);
                break;
            case GuideStep.SecondStartGame:
                shouzhiPs.gameObject.SetActive(false);
                break;
            case GuideStep.EnterCharacterUpgrade:
                CharacterDetailObj.SetActive(false);
                break;
            case GuideStep.EnterBuildUpgrade:
                EnterBuildObj.SetActive(false);
                break;
            case GuideStep.BuildItemUpgrade:
                BuildUpgradeObj.SetActive(false);
                UIManager.Instance.isCanBack = true;
                break;
            case GuideStep.EnterTreasure:
                EnterTreasureObj.SetActive(false);
                break;
            case GuideStep.OpenTreasure:
                OpenTreasureObj.SetActive(false);
                break;
            case GuideStep.QuickOpenTreasure:
                QuickOpenTreasureObj.SetActive(false);
                break;
            case GuideStep.NowOpenTreasure:
                GetTreasureObj.SetActive(false);
                break;
            case GuideStep.PropUpgrade:
                PropUpgradeObj.SetActive(false);
                UIManager.Instance.isCanBack = true;
                break;
            case GuideStep.GameStartOperation:
                GoObj.SetActive(false);
                break;
            case GuideStep.Ranking:
                RankObj.SetActive(false);
                break;
            case GuideStep.RankingRule:
            case GuideStep.RankingDan:
                fingerAnimation.Hide();
                break;
            case GuideStep.ClickEquipmentBtn:
                equipmentBtn.SetActive(false);
                break;
            case GuideStep.ClickPlaneBtn:
                equipPlane.SetActive(false);
                break;
            case GuideStep.ClickWingSwitch:
                wingBtn.SetActive(false);
                break;
            default:
                break;
        }
        // Always runs: the finger is hidden and the whole overlay deactivated whatever the step,
        // which also stops Update from being called.
        fingerAnimation.Hide();
        this.gameObject.SetActive(false);
        if (GuideShowEvent != null)
        {
            GuideShowEvent(false);
        }
    }

    /// <summary>
    /// The guide is hidden before the run starts; the selected scene is read from
    /// MaininterfacePanel before it is hidden below.
    /// </summary>
    public void StartGameOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.FirstEnterStartGame);
        PlayerData.Instance.SetSelectScene(MaininterfacePanel.Instance.SelectSceneIndex);
        BottomParts.Instance.HidePanel();
        GameController.Instance.StartRun();

        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
        UIManager.Instance.HideOthersWithoutGameUIPanel();
    }

    public void CharacterDetailOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.EnterCharacterUpgrade);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.CharacterDetailPanel);
    }

    /// <summary>
    /// Drives the first prop item (index 0) through its own OnClick, then marks the character
    /// upgrade guide done and saves.
    /// </summary>
    public void PropUpgradeOnClick()
    {
        Hide(GuideStep.PropUpgrade);
        CharacterDetailPanel.Instance.propLevelItemArray[0].OnClick();
        PlayerData.Instance.SetUIGuideCharacterUpgradeState(true);
        PlayerData.Instance.SaveData();
    }

    public void EnterBuildPanelOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.EnterBuildUpgrade);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        MainBgController.Instance.ShowInMainPanel();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        UIManager.Instance.ShowPanel(PanelType.BuildingDetailPanel);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
    }

    public void BuildUpradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.BuildItemUpgrade);
        // Calls SuccessUpgrade on the item at keys [1][1]; this lookup relies on that entry
        // existing.
        BuildingDetailPanel.Instance.buildingUpgradItemDic[1][1].SuccessUpgrade();
        PlayerData.Instance.SetUIGuideBuildUpgradeState(true);
        PlayerData.Instance.SaveData();
    }

    public void EnterTreasureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        Hide(GuideStep.EnterTreasure);
        PlayerData.Instance.SetUIGuideEnterTreasureState(true);
        MainBgController.Instance.ShowInMainPanel();
        // Invoke by string calls the method by name after 0.1 s of scaled time, so renaming
        // DelayShowMaininterfacePanel breaks this without a compile error.
        Invoke("DelayShowMaininterfacePanel", 0.1f);
        PlayerData.Instance.SaveData();
    }
    void DelayShowMaininterfacePanel()
    {
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }
    public void OpenTreasureOnClick()
    {
        Hide(GuideStep.OpenTreasure);
        MainTresaure.Instance.mainTreasureItems[0].OnTreasureClick();
    }
    public void QuickOpenTreasureOnClick()
    {
        Hide(GuideStep.QuickOpenTreasure);
        MainTreasureProbabilityPanel.Instance.OnUnlockClick();

        PlayerData.Instance.SetUIGuideOpenTreasureState(true);
        PlayerData.Instance.SaveData();
    }
    public void GetTreasureOnClick()
    {
        Hide(GuideStep.NowOpenTreasure);

        // Tops up by the full cost, not the shortfall, so the buy below can go through. With a
        // cost of 5 and 3 keys held, the balance becomes 8; with 5 or more keys held, nothing is
        // added.
        if (PlayerData.Instance.GetPropNum(PropType.Key) < MainTresaure.nowOpenCost)
        {
            PlayerData.Instance.AddPropNum(PropType.Key, MainTresaure.nowOpenCost);
        }

        MainTreasureProbabilityPanel.Instance.OnBuyOpenClick();

        PlayerData.Instance.SetUIGuideNowOpenTreasureState(true);
        PlayerData.Instance.SaveData();
    }

    public void RankingOnClick()
    {
        Hide(GuideStep.Ranking);
        UIManager.Instance.ShowPanel(PanelType.RankingPanel);
        PlayerData.Instance.SetUIGuideRankingState(true);
        PlayerData.Instance.SaveData();
    }
    /// <summary>
    /// Chained steps call Hide and then Show, so subscribers to GuideShowEvent see false and then
    /// true, and the overlay is switched off and on within the same call.
    /// </summary>
    public void ClickEquipmentBtnClick()
    {
        MaininterfacePanel.Instance.EquitmentClick();
        Hide(GuideStep.ClickEquipmentBtn);
        Show(GuideStep.ClickPlaneBtn);
    }
    public void ClickPlaneBtn()
    {
        EquipmentPanel.Instance.SetItemSelect(1, EquipType.Plane);
        Hide(GuideStep.ClickPlaneBtn);
        Show(GuideStep.ClickWingSwitch);

    }
    public void ClickWingSwitch()
    {
        EquipmentPanel.Instance.WingClick();
        Hide(GuideStep.ClickWingSwitch);
        PlayerData.Instance.SetGuideEquipmentState(true);
    }

    /// <summary>
    /// Acts only during the four swipe steps. For any other step it returns before calling
    /// MouseInput, so swipe tracking is not updated outside them.
    /// </summary>
    void Update()
    {
        switch (curGuideStep)
        {
            case GuideStep.GameLeftOperation:
                guideInputType = PlayerInputType.Left;
                break;
            case GuideStep.GameRightOperation:
                guideInputType = PlayerInputType.Right;
                break;
            case GuideStep.GameUpOperation:
                guideInputType = PlayerInputType.Up;
                break;
            case GuideStep.GameDownOperation:
                guideInputType = PlayerInputType.Down;
                break;
            default:
                return;
        }

        // A tap comes back as Click, which never equals the four expected directions, so taps and
        // wrong-way swipes are ignored and the guide stays up.
        PlayerInputType input = MouseInput();

        if (input == PlayerInputType.Null)
        {
            return;
        }
        else
        {
            if (guideInputType == input)
            {
                // Resets GameTime's own TimeScale and GameData's pause flag, then passes the
                // matched direction on as GuidePlayerInput before the step is hidden.
                SingletonBase<GameTime>.Instance.TimeScale = 1f;
                GameData.Instance.IsPause = false;
                PlayerController.Instance.playerInputController.GuidePlayerInput = input;
                Hide(curGuideStep);
            }
        }
    }

    /// <summary>
    /// A small state machine across frames. A press records the position and arms detection. While
    /// the button is held, a move past minTouch yields one direction and disarms, so one swipe
    /// gives one result. A release while still armed (no qualifying move) yields Click. Every other
    /// frame returns Null.
    /// </summary>
    PlayerInputType MouseInput()
    {
        inputType = PlayerInputType.Null;
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }
        if (Input.GetMouseButton(0) && activeInput)
        {
            moveDeltaPos = Input.mousePosition - currentPos;
            // Comparing squared lengths avoids a square root; with minTouch 2 a move must reach 2
            // pixels, that is a squared length of 4.
            if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
            {
                inputType = PlayerInputType.Null;
                return inputType;
            }

            // Each later direction must beat the best dot product so far, so the dominant axis
            // wins. A delta of (5, -8) gives Down at 8, while Right at 5 loses. On an exact tie
            // such as (5, 5), the earlier check, Up, is kept.
            float operationValue = 0;
            float tempDotValue = Vector3.Dot(moveDeltaPos, Vector3.up);
            if (tempDotValue > operationValue)
            {
                operationValue = tempDotValue;
                inputType = PlayerInputType.Up;
                activeInput = false;
            }
            tempDotValue = Vector3.Dot(moveDeltaPos, Vector3.down);
            if (tempDotValue > operationValue)
            {
                operationValue = tempDotValue;
                inputType = PlayerInputType.Down;
                activeInput = false;
            }
            tempDotValue = Vector3.Dot(moveDeltaPos, Vector3.left);
            if (tempDotValue > operationValue)
            {
                operationValue = tempDotValue;
                inputType = PlayerInputType.Left;
                activeInput = false;
            }
            tempDotValue = Vector3.Dot(moveDeltaPos, Vector3.right);
            if (tempDotValue > operationValue)
            {
                operationValue = tempDotValue;
                inputType = PlayerInputType.Right;
                activeInput = false;
            }
        }
        // Checked even after a direction was found this frame; a release then only disarms,
        // because activeInput is already false.
        if (Input.GetMouseButtonUp(0))
        {
            if (activeInput)
            {
                inputType = PlayerInputType.Click;
            }
            activeInput = false;
        }
        return inputType;
    }

    /// <summary>
    /// These persist between frames so MouseInput can relate the press, the hold and the release.
    /// </summary>
    Vector3 currentPos;
    bool activeInput = false;
    PlayerInputType inputType;
    Vector3 moveDeltaPos = Vector3.zero;
    /// <summary>
    /// Measured in screen pixels, since Input.mousePosition is in pixels.
    /// </summary>
    float minTouch = 2;

    /// <summary>
    /// Maps a step to its analytics label, and unknown steps get an empty string. GameUpOperation
    /// gets the first-jump label only when the count is 2 and GameRightOperation gets the
    /// move-right label only when it is 5; any other count selects the alternative label. These
    /// counts rely on steps being shown in a fixed order after FirstEnterStartGame.
    /// </summary>
    private string GetStepDesc(GuideStep stepType, int stepIndex)
    {
        string result;

        switch (stepType)
        {
            case GuideStep.FirstEnterStartGame:
                result = "第一次进入游戏";
                break;
            case GuideStep.GameUpOperation:
                if (stepIndex == 2)
                {
                    result = "向上跳跃教程";
                }
                else
                {
                    result = "第二次向上跳跃教程";
                }
                break;
            case GuideStep.GameDownOperation:
                result = "向下滑铲教程";
                break;
            case GuideStep.GameLeftOperation:
                result = "向左移动教程";
                break;
            case GuideStep.GameRightOperation:
                if (stepIndex == 5)
                {
                    result = "向右移动教程";
                }
                else
                {
                    result = "空中向右教程";
                }
                break;
            case GuideStep.GameStartOperation:
                result = "完成所有操作教程埋点";
                break;
            case GuideStep.EnterBuildUpgrade:
                result = "进入建筑界面";
                break;
            case GuideStep.BuildItemUpgrade:
                result = "建筑升级";
                break;
            case GuideStep.SecondStartGame:
                result = "第二次开始游戏";
                break;
            case GuideStep.EnterTreasure:
                result = "关闭结算面板";
                break;
            case GuideStep.OpenTreasure:
                result = "进入宝箱界面";
                break;
            case GuideStep.QuickOpenTreasure:
                result = "立刻解锁宝箱";
                break;
            case GuideStep.NowOpenTreasure:
                result = "立即打开宝箱";
                break;
            case GuideStep.EnterCharacterUpgrade:
                result = "进入角色界面";
                break;
            case GuideStep.PropUpgrade:
                result = "角色升级";
                break;
            case GuideStep.Ranking:
                result = "进入排行榜界面";
                break;
            case GuideStep.RankingRule:
                result = "排行榜奖励规则";
                break;
            case GuideStep.RankingDan:
                result = "段位榜";
                break;
            case GuideStep.ClickEquipmentBtn:
                result = "点击装备按钮";
                break;
            case GuideStep.ClickPlaneBtn:
                result = "点击复仇者僚机";
                break;
            case GuideStep.ClickWingSwitch:
                result = "点击翅膀按钮";
                break;
            case GuideStep.HomeStartHand:
                result = "主界面开始手指教程";
                break;
            default:
                result = string.Empty;
                break;
        }
        return result;
    }

    public GameObject QuickOpenTreasureObj;
    public GameObject RankObj;

    /// <summary>
    /// White leaves the backdrop sprite's colors unchanged and only alpha varies: 0 for fully
    /// transparent and 0.65 for the dimmed steps.
    /// </summary>
    Color translucentZero = new Color(1, 1, 1, 0);
    Color translucentHalf = new Color(1, 1, 1, 0.65f);
}
