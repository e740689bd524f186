/*
 * Drives the main menu screen: it picks the scene shown with left/right arrows, gates buttons
 * behind tutorial-guide progress, and queues panels that pop up automatically when the screen
 * regains focus. It also shows the building-unlock overlay, runs the score-multiplier animation,
 * and runs the ad-driven buttons (free reward, floating red packet, video unlock). InitPanel must
 * run first: it sets the static Instance, wires click handlers and reads player data. The data
 * comes from PlayerData, BuildingData and the other singletons. ShowPanel, CurrentFocusPanel and
 * HidePanel then refresh or tear down this state each time the panel is entered, refocused or
 * left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from PanelBase, so UIManager drives InitPanel, ShowPanel, CurrentFocusPanel,
/// ShowPanelCallBack and HidePanel; each override here calls the base method too.
/// </summary>
public class MaininterfacePanel : PanelBase {
	/// <summary>
	/// Set in InitPanel, so it is null until the panel has been initialised once.
	/// </summary>
	public static MaininterfacePanel Instance;
	public GameObject goSettingBtn;
	public GameObject goDailyTaskBtn;
	public GameObject goCharacterDetailBtn;
	public GameObject goLeftBtn;
	public GameObject goRightBtn;
	public GameObject MonthCardGiftBtn;
	public GameObject goChangXiangGiftBtn;
	public GameObject goRedPacketBtn;
	public GameObject goSignWeekBtn;
	public GameObject goMailBoxBtn;
	public GameObject goShopBtn;
	public GameObject UnlockBuildObj;
	public GameObject LimitTimeGiftObj;
	public GameObject taskTipObj;
	public GameObject signWeekTipObj;
	public GameObject mailBoxTipObj;
	public GameObject goRankBtn;
	public GameObject startGameBtnGO;
	public Transform newEquipItemContainer;

	[HideInInspector]
	public bool isCanOnclickCharacter = true;
	/// <summary>
	/// Static, so once the free-reward ad has been claimed the button stays hidden for as long as
	/// the process runs, even if the panel is rebuilt.
	/// </summary>
	public static bool gotAdvertiseBtnFlag = false;
	/// <summary>
	/// Static; when true, ShowPanel keeps the limited-time gift object hidden after the guide
	/// checks.
	/// </summary>
	public static bool gotLimitTimeGiftObjFlag = false;
	public bool isHasShowRedPacketBtn = false;
	public UIDotweenEffect headContainerEffct;
	public Text scoreText;
	public Text scoreMultipleText;
	public Text unlockBuildingCostText;
	public Text scoreChangeText;
	public ParticleSystem scoreChangeParticle;
	public Image unlockIcon;
	public GameObject AdvertiseBtn;
	public GameObject TransparentAdvertiseBtn;
	private PropType unlockbuildingCostType;
	public Text unlockBuildingName;
	public Text unlockBuildingTitle;
	/// <summary>
	/// Overwritten from BuildingData in ShowUnlockBuildPanel before any unlock attempt reads it.
	/// </summary>
	private int unlockBuildingCostCount = 10;
	private int buildingCount;
	private int selectSceneIndex;
	private List<NewEquipItem> newEquipItemList = new List<NewEquipItem>();
	/// <summary>
	/// Each entry is a dictionary from a pay id (or one of the negative keys pushed in
	/// CurrentFocusPanel) to the panel to open. Because it is a stack, the last pushed entry is the
	/// first shown.
	/// </summary>
	private Stack<Dictionary<int, PanelType>> autoPopPanelStack = new Stack<Dictionary<int, PanelType>>();
	public GameObject moreGameBtn;
	public Text advertiseRewardText;
	public Image advertiseRewardImage;
	/// <summary>
	/// Re-runs the SelectSceneIndex setter with the current value so arrow visibility and positions
	/// follow the latest guide and unlock state.
	/// </summary>
	void RefreshLeftRightBtnShow ()
	{
		this.SelectSceneIndex = this.selectSceneIndex;
	}

	/// <summary>
	/// Set by SetMonthCardGiftBtn; ShowPanel reads it to decide whether to activate the month card
	/// button once the guide is finished.
	/// </summary>
	private bool isShowMonthCardGiftBtn = false;

	private bool isShowChangXiangGiftBtn = false;

	/// <summary>
	/// The scene index is 1-based and is clamped by the setter to the range 1..buildingCount.
	/// </summary>
	public int SelectSceneIndex {
		get {
			return this.selectSceneIndex;
		}
	
		// SetLeftRightBtn is called with the value as assigned, before clamping. Arrows stay
		// hidden until the ranking guide step is done. At index 1 only the right arrow shows, at
		// buildingCount only the left one, and in between both show. An arrow plays its slide-in
		// effect only when it was not already visible. Example with buildingCount 5: setting 0
		// stores 1 and hides the left arrow; setting 6 stores 5 and hides the right arrow.
		set {
			this.selectSceneIndex = value;
			this.SetLeftRightBtn (this.selectSceneIndex);
			bool isOpen = SingletonBase<PlayerData>.Instance.GetUIGuideRankingState ();
			if (!isOpen) {
				this.goLeftBtn.SetActive (isOpen);
				this.goRightBtn.SetActive (isOpen);
				return;
			}
			if (this.selectSceneIndex <= 1) {
				this.selectSceneIndex = 1;
				this.goLeftBtn.gameObject.SetActive (false);
				if (!this.goRightBtn.activeInHierarchy) {
					this.goRightBtn.gameObject.SetActive (true);
					this.goRightBtn.GetComponent<UIDotweenEffect> ().DotweenEffectPlay (null);
				}
			} else if (this.selectSceneIndex >= this.buildingCount) {
				this.selectSceneIndex = this.buildingCount;
				if (!this.goLeftBtn.activeInHierarchy) {
					this.goLeftBtn.gameObject.SetActive (true);
					this.goLeftBtn.GetComponent<UIDotweenEffect> ().DotweenEffectPlay (null);
				}
				this.goRightBtn.gameObject.SetActive (false);
			} else {
				if (!this.goLeftBtn.activeInHierarchy) {
					this.goLeftBtn.gameObject.SetActive (true);
					this.goLeftBtn.GetComponent<UIDotweenEffect> ().DotweenEffectPlay (null);
				}
				if (!this.goRightBtn.activeInHierarchy) {
					this.goRightBtn.gameObject.SetActive (true);
					this.goRightBtn.GetComponent<UIDotweenEffect> ().DotweenEffectPlay (null);
				}
			}
		}
	}
	/// <summary>
	/// The button is always deactivated here, and ShowPanel activates it later only if
	/// isShowMonthCardGiftBtn is set. That flag is true only when the button state is on and the
	/// platform is LianTong. The BeforeGetBtn and AfterGetBtn children are then switched to show
	/// whether the card is owned.
	/// </summary>
	void SetMonthCardGiftBtn ()
	{
		if (!SingletonBase<PlayerData>.Instance.GetMonthCardGiftBtnState ()) {
			this.MonthCardGiftBtn.SetActive (false);
			return;
		}else
		{
			this.MonthCardGiftBtn.SetActive(false);
			if(PlatformSetting.Instance.PlatformType==PlatformItemType.LianTong)
			{
				isShowMonthCardGiftBtn = true;
			}else
			{
				isShowMonthCardGiftBtn = false;
				this.MonthCardGiftBtn.SetActive(false);
			}
		}

	     // Off LianTong during the ShenHe pay version, the child buttons are left as they were.
	     if(PlatformSetting.Instance.PlatformType!= PlatformItemType.LianTong && PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
		{
			return;
		}
	
	
		if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftState ()) {
			// Only the month number is compared with the stored purchase month. When it differs,
			// an auto-renewing card has its reward state reset, and a non-renewing card is marked
			// as no longer owned.
			if (DateTime.Now.Month != SingletonBase<PlayerData>.Instance.GetBuyMonthCardDate ()) {
				if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftAutoRenewState ()) {
					SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState (false);
					this.MonthCardGiftBtn.transform.Find ("BeforeGetBtn").gameObject.SetActive (false);
					this.MonthCardGiftBtn.transform.Find ("AfterGetBtn").gameObject.SetActive (true);
				} else {
					SingletonBase<PlayerData>.Instance.SetMonthCardGiftState (false);
					this.MonthCardGiftBtn.transform.Find ("BeforeGetBtn").gameObject.SetActive (true);
					this.MonthCardGiftBtn.transform.Find ("AfterGetBtn").gameObject.SetActive (false);
				}
			} else {
				this.MonthCardGiftBtn.transform.Find ("BeforeGetBtn").gameObject.SetActive (false);
				this.MonthCardGiftBtn.transform.Find ("AfterGetBtn").gameObject.SetActive (true);
			}
		} else {
			this.MonthCardGiftBtn.transform.Find ("BeforeGetBtn").gameObject.SetActive (true);
			this.MonthCardGiftBtn.transform.Find ("AfterGetBtn").gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// The gift button can be shown only if the gift has been shown before and its state flag is
	/// still false. Otherwise it is hidden now, and ShowPanel will not turn it back on.
	/// </summary>
	void SetChangXiangGiftBtn ()
	{
		if (SingletonBase<PlayerData>.Instance.GetIsShowedChangXiangGift () && !SingletonBase<PlayerData>.Instance.GetChangXiangGiftState ()) {
			this.isShowChangXiangGiftBtn = true; 
		} else {
			this.isShowChangXiangGiftBtn = false;
			this.goChangXiangGiftBtn.SetActive (false);
		}
	}

	/// <summary>
	/// Instance is assigned before base.InitPanel and InitData, so anything those trigger can
	/// already reach the panel. InitData runs before the button setup because it sets
	/// buildingCount, which the SelectSceneIndex setter clamps against.
	/// </summary>
	public override void InitPanel ()
	{
		MaininterfacePanel.Instance = this;
		base.InitPanel ();
		EventTriggerListener.Get (this.goSettingBtn).onClick = this.OnClickButton;
		EventTriggerListener.Get (this.goCharacterDetailBtn).onClick = this.OnClickButton;
		EventTriggerListener.Get (this.goDailyTaskBtn).onClick = this.OnClickButton;
		EventTriggerListener.Get (this.goMailBoxBtn).onClick = this.OnClickButton;
		this.InitData ();
		this.SetMonthCardGiftBtn ();
		this.SetChangXiangGiftBtn ();
		// Caches one NewEquipItem for each child of the container. RefreshNewEquipItem fills these
		// slots by position.
		for(int i=0;i<newEquipItemContainer.childCount;++i)
		{
			Transform trans = newEquipItemContainer.GetChild(i);
			NewEquipItem item = trans.GetComponent<NewEquipItem>();
			newEquipItemList.Add(item);
		}

		moreGameBtn.SetActive(BuildSetting.Instance.showMoreGame);
	}
	
	private void InitData ()
	{
		// buildingCount has to be assigned before SelectSceneIndex, because the setter clamps the
		// index against it.
		this.buildingCount = SingletonBase<BuildingData>.Instance.GetDataRow ();
		this.SelectSceneIndex = SingletonBase<PlayerData>.Instance.GetSelectScene ();
		this.scoreText.text = "最高分 " + SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord ();
		this.scoreMultipleText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple ();
		// Subscribes to score changes so the high-score text updates live. Nothing in this class
		// unsubscribes.
		SingletonBase<PlayerData>.Instance.ScoreChangeEvent += this.ScoreChange;
	}
	private void ScoreChange (int score)
	{
		this.scoreText.text = "最高分 " + score;
	}

	/// <summary>
	/// True while IEScoreMultipleChange runs; HidePanel uses it to cut the animation short.
	/// </summary>
	bool isScoreMultipleChanging = false;

	//分数倍增动画
	public void ScoreMultipleChangeAnim ()
	{
		// Started by name so that HidePanel can stop it with StopCoroutine by the same name.
		this.StartCoroutine ("IEScoreMultipleChange");
	}
	
	/// <summary>
	/// Takes about 3.7 s in all (0.8 + 1 + 1.1 + 0.5 + 0.3). The floating text shows the new
	/// multiplier first, and scoreMultipleText gets the new value only after the particle burst.
	/// The label grows to 1.6x over 0.3 s and shrinks back to normal size later.
	/// </summary>
	IEnumerator IEScoreMultipleChange ()
	{
		this.isScoreMultipleChanging = true;
		this.scoreChangeText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple ();
		yield return new WaitForSeconds (0.8f);
		this.scoreChangeText.gameObject.SetActive (true);
		AudioManager.Instance.PlaySound (SoundName.ScoreMultiAdd);
		this.scoreChangeText.GetComponent<UIDotweenEffect> ().DotweenEffectPlay (null);
		yield return new WaitForSeconds (1f);
		this.scoreChangeText.gameObject.SetActive (false);
		this.scoreChangeParticle.gameObject.SetActive (true);
		this.scoreChangeParticle.Play ();
		yield return new WaitForSeconds (1.1f);
		this.scoreMultipleText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple ();
		this.scoreMultipleText.transform.DOScale (Vector3.one * 1.6f, 0.3f);
		yield return new WaitForSeconds (0.5f);
		this.scoreChangeParticle.gameObject.SetActive (false);
		this.scoreMultipleText.transform.DOScale (Vector3.one, 0.3f);
		yield return new WaitForSeconds (0.3f);
		this.isScoreMultipleChanging = false;
	}

	/// <summary>
	/// Arrow effects are reset before the index changes, so the setter sees the arrows as inactive
	/// and can replay their slide-in. The detail panel and the 3D controller are each stepped once,
	/// in the same direction as the index.
	/// </summary>
	public void LeftSwitchSceneOnClick ()
	{
		this.goLeftBtn.GetComponent<UIDotweenEffect> ().Reset ();
		this.goRightBtn.GetComponent<UIDotweenEffect> ().Reset ();
		this.SelectSceneIndex--;
		PlayerCamera.Instance.ShowChangeScenePS ();
		BuildingDetailPanel.Instance.SelectPre ();
		BuildingUpgrade3DController.Instance.SelectPre ();
		CharacterShowManager.Instance.HideCurRoleShowParticle ();
		AudioManager.Instance.PlaySound (SoundName.SwitchScene);
	}
	
	/// <summary>
	/// Mirror of LeftSwitchSceneOnClick for the next scene.
	/// </summary>
	public void RightSwitchSceneOnClick ()
	{
		this.goLeftBtn.GetComponent<UIDotweenEffect> ().Reset ();
		this.goRightBtn.GetComponent<UIDotweenEffect> ().Reset ();
		this.SelectSceneIndex++;
		PlayerCamera.Instance.ShowChangeScenePS ();
		BuildingDetailPanel.Instance.SelectNext ();
		BuildingUpgrade3DController.Instance.SelectNext ();
		CharacterShowManager.Instance.HideCurRoleShowParticle ();
		AudioManager.Instance.PlaySound (SoundName.SwitchScene);
	}

	/// <summary>
	/// Guide order when the first-game guide is done: if the build-upgrade or enter-treasure step
	/// is unfinished, the buttons are hidden. Then come the treasure-opening hint, the
	/// character-upgrade hint, and the equipment hint. Only after all of these are the daily task,
	/// limited-time gift and optional gift buttons shown. The property display, arrows, equipment
	/// plane and ad buttons are set up only in that first-game-done branch.
	/// </summary>
	public override void ShowPanel ()
	{
		this.SetButtonPosition ();
		BottomParts.Instance.ShowPanel ();
		if(SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState())
		{
			if(!SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState()
			   ||!SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState())
			{
				this.HideButton();
				if(!SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState())
				{
					SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.HomeStartHand);
				}
				
			}else
			{
				if(SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState()
				   &&(!SingletonBase<PlayerData>.Instance.GetUIGuideOpenTreasureState()
				   ||!SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState()))
				{
					SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.OpenTreasure);
				}
				else if(!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
				{
					this.HideButton();
					SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.EnterCharacterUpgrade);
				}else
				{
					if(!SingletonBase<PlayerData>.Instance.GetGuideEquipmentState()
					&&EquipmentPanel.Instance.IsShowEquipTips())
					{
						SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.ClickEquipmentBtn);
					}else{
						
						this.goDailyTaskBtn.SetActive (true);
						this.LimitTimeGiftObj.SetActive (true);
						if (this.isShowMonthCardGiftBtn) {
							this.MonthCardGiftBtn.SetActive (true);
						}
						if (this.isShowChangXiangGiftBtn) {
							this.goChangXiangGiftBtn.SetActive (true);
						}
						
					}
					
				}
			}
			PropertyDisplayPanel.Instance.ShowPanel ();
			base.ShowPanel ();
			this.RefreshLeftRightBtnShow ();
			MonoSingletonBase<EquipmentMgr>.Instance.ShowCurPlane ();
			MonoSingletonBase<EquipmentMgr>.Instance.SetShowType (EquipPlaneModel.ShowType.MainInterface);
			// Runs after the guide branches, so gotLimitTimeGiftObjFlag decides the final
			// visibility of LimitTimeGiftObj, even where HideButton hid it.
			this.LimitTimeGiftObj.SetActive (!MaininterfacePanel.gotLimitTimeGiftObjFlag);
		}
		MainBgController.Instance.ShowInMainPanel ();
		PlayerCamera.Instance.SetCameraType (PlayerCamera.CameraType.SceneShow);
		ADInterface.Instance.SendPointType (ADPointType.MainStart);
		// Until the first game has been played, the ad and red-packet buttons stay hidden.
		if (!SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState ()) {
			this.AdvertiseBtn.SetActive (false);
			this.TransparentAdvertiseBtn.SetActive (false);
			goRedPacketBtn.SetActive (false);
		} else {
			this.SetAdvertiseBtn ();
			this.SetRedPacketBtn ();
		}
		this.goSignWeekBtn.SetActive (!SingletonBase<PlayerData>.Instance.IsSignWeekUnuse ());
		this.goRankBtn.SetActive (SingletonBase<PlayerData>.Instance.GetUIGuideRankingState ());
		// Restarting the idle timer here means the 30-second count begins fresh on each entry to
		// the panel.
		if (base.gameObject.activeSelf) {
			this.StopCoroutine ("VideoADShowCountTime");
			this.StartCoroutine ("VideoADShowCountTime");
		}
	}

	/// <summary>
	/// Makes the week sign-in panel auto-pop at most once per panel instance.
	/// </summary>
	private bool hasShowSignWeekPanel = false;

	private bool isShowVersionInfoPanel = false;
	/// <summary>
	/// Never set true in this class; the version-info popup is queued only if it becomes true.
	/// </summary>
	private bool isCanShowVersionInfoPanel=false;

	/// <summary>
	/// Refills the popup stack only when it is empty. Entries are pushed in this order: month card
	/// reward, gift checks, daily sign-in, week sign-in, version info. Because it is a stack, the
	/// last one pushed pops first. Each call then shows one entry through CheckAutoPopPanel, and
	/// later focus calls show the rest.
	/// </summary>
	public override void CurrentFocusPanel ()
	{
		base.CurrentFocusPanel ();
		if (this.autoPopPanelStack.Count == 0) {
			// Queued when the card is owned but today's card reward has not been collected.
			if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftState () && !SingletonBase<PlayerData>.Instance.GetMonthCardGiftRewardsState ()) {
				Dictionary<int, PanelType> dictMonthCard = new Dictionary<int, PanelType> ();
				dictMonthCard.Add (-200, PanelType.MonthCardGiftRewardPanel);
				this.autoPopPanelStack.Push (dictMonthCard);
			}
			// Pushed in list order, so the last gift in the returned list is shown before the
			// earlier ones.
			List<Dictionary<int, PanelType>> giftPopStack = SingletonBase<AutoGiftCheck>.Instance.CheckPopGift ();
			if (giftPopStack != null) {
				for (int i = 0; i < giftPopStack.Count; i++) {
					this.autoPopPanelStack.Push (giftPopStack [i]);
				}
			}
			if(!SingletonBase<PlayerData>.Instance.GetCurrentDaySignState()
			   &&SingletonBase<PlayerData>.Instance.GetUIGuideRankingState())
			{
				Dictionary<int,PanelType> dictSign=new Dictionary<int, PanelType>();
				dictSign.Add(-90,PanelType.SignPanel);
				this.autoPopPanelStack.Push(dictSign);
			}

			if (!hasShowSignWeekPanel 
				    &&!SingletonBase<PlayerData>.Instance.IsSignWeekStop () 
				&& !SingletonBase<PlayerData>.Instance.GetWeekCurrentDaySignState()
			&&SingletonBase<PlayerData>.Instance.GetUIGuideRankingState()) {
				this.hasShowSignWeekPanel = true;
				Dictionary<int,PanelType> dictSignWeek=new Dictionary<int, PanelType>();
				dictSignWeek.Add(-150,PanelType.SignWeekPanel);
				this.autoPopPanelStack.Push(dictSignWeek);    
			}
			
			if(!this.isShowVersionInfoPanel&&this.isCanShowVersionInfoPanel){
				this.isShowVersionInfoPanel=true;
					Dictionary<int,PanelType> dictVersion=new Dictionary<int, PanelType>();
				dictVersion.Add(-100,PanelType.VersionInfoPanel);
					this.autoPopPanelStack.Push(dictVersion);          
				
			}
		}
		this.CheckAutoPopPanel ();
		this.taskTipObj.SetActive (this.CheckTaskTip ());
	}

	/// <summary>
	/// Reads the top entry and, for each key in it, opens the mapped panel and pops one entry. The
	/// entries pushed in CurrentFocusPanel each have a single key. The key is passed on as a pay
	/// id: ShopSecondSurePanel is initialised with it, and A and C bag pay codes set their gift
	/// flag before the panel opens.
	/// </summary>
	private void CheckAutoPopPanel ()
	{
		if (this.autoPopPanelStack.Count > 0) {

			Dictionary<int, PanelType> dictAutoShowPanel = this.autoPopPanelStack.Peek ();
			foreach (int payID in dictAutoShowPanel.Keys) {
				if(dictAutoShowPanel[payID]==PanelType.ShopSecondSurePanel)
				{
					ShopSecondSurePanel.Instance.InitData(payID);
				}

				if(payID == SingletonBase<PlayerData>.Instance.GetATypeBagPayCode())
				{
					SingletonBase<AutoGiftCheck>.Instance.SetABCBagFlag(GiftType.ABag);
				}else if(payID == SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode())
				{
					SingletonBase<AutoGiftCheck>.Instance.SetABCBagFlag(GiftType.CBag);
				}
				UIManager.Instance.ShowPanel (dictAutoShowPanel [payID]);
				this.autoPopPanelStack.Pop ();
				
				SingletonBase<AutoGiftCheck>.Instance.CollectInfoEventFun (payID);
			}
		
		}
	}

	/// <summary>
	/// Hides the buttons that guide steps must keep out of reach; ShowPanel re-enables them once
	/// the guide is complete.
	/// </summary>
	private void HideButton ()
	{
		this.goDailyTaskBtn.SetActive (false);
		this.goCharacterDetailBtn.SetActive (false);
		this.LimitTimeGiftObj.SetActive (false);

		this.goChangXiangGiftBtn.SetActive (false);
	}

	/// <summary>
	/// Runs when the panel is shown again through a callback. It restores the equipment plane and
	/// jumps the character back out if it had jumped in for a detail or equipment panel. Arrow
	/// positions are refreshed for the current scene.
	/// </summary>
	public override void ShowPanelCallBack ()
	{
		PropertyDisplayPanel.Instance.ShowPanel ();
		base.ShowPanelCallBack ();
		MonoSingletonBase<EquipmentMgr>.Instance.ShowCurPlane ();
		MonoSingletonBase<EquipmentMgr>.Instance.SetShowType (EquipPlaneModel.ShowType.MainInterface);
		if (CharacterShowManager.Instance.isCurRoleJumpIn) {
			CharacterShowManager.Instance.ShowCurRoleJumpOut ();
		}
		this.SetLeftRightBtn (this.selectSceneIndex);
	}
	/// <summary>
	/// The score animation is stopped and snapped to its end state: multiplier text updated, scale
	/// 1, effects off. Reopening the panel then never shows a half-scaled label. The guide hints
	/// tied to this screen are hidden, and the red packet's float coroutine is stopped.
	/// </summary>
	public override void HidePanel ()
	{
		PropertyDisplayPanel.Instance.HidePanel ();
		ADInterface.Instance.SendPointType (ADPointType.MainEnd);
		CharacterShowManager.Instance.CurRoleIdle ();
		MonoSingletonBase<EquipmentMgr>.Instance.HideCurPlane ();
		base.HidePanel ();
		this.goCharacterDetailBtn.SetActive (false);


		BottomParts.Instance.HidePanel ();
		if (this.isScoreMultipleChanging || DOTween.IsTweening (this.scoreMultipleText.transform)) {
			this.StopCoroutine ("IEScoreMultipleChange");
			DOTween.Kill (this.scoreMultipleText.transform);
			this.scoreChangeParticle.gameObject.SetActive (false);
			this.scoreChangeText.gameObject.SetActive (false);
			this.scoreMultipleText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple ();
			this.scoreMultipleText.transform.localScale = Vector3.one;
			this.isScoreMultipleChanging = false;
		}
		if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.EnterCharacterUpgrade) {
			SingletonMonoBehaviour<UIGuide>.Instance.Hide (GuideStep.EnterCharacterUpgrade);
		}
		if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.Ranking) {
			SingletonMonoBehaviour<UIGuide>.Instance.Hide (GuideStep.Ranking);
		}
		if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.HomeStartHand) {
			SingletonMonoBehaviour<UIGuide>.Instance.Hide (GuideStep.HomeStartHand);
		}
		this.goRedPacketBtn.SetActive (false);
		this.StopCoroutine ("FloatGiftAnim");
        this.startGameBtnGO.SetActive(false);
	}
	//top bottom btn
	public void HideTopAndBottom ()
	{
		this.headContainerEffct.DotweenEffectRewind (
			delegate {
				this.headContainerEffct.gameObject.SetActive (false);
		});
		BottomParts.Instance.HidePanel ();
		this.ShowUnlockBuildPanel ();
		this.goCharacterDetailBtn.SetActive (false);
		ADInterface.Instance.SendPointType (ADPointType.MainHideTopAndBottom);
	}

	public void ShowTopAndBottom ()
	{
		this.headContainerEffct.gameObject.SetActive (true);
		this.headContainerEffct.DotweenEffectPlay (null);
		BottomParts.Instance.ShowPanel ();
		this.HideUnlockBuildPanel ();
		ADInterface.Instance.SendPointType (ADPointType.MainShowTopAndBottom);
	}

	/// <summary>
	/// buildingIndex is 1-based and the unlock state is read at buildingIndex-1; a state of 0 means
	/// locked. Locked scenes put the arrows at y 290 and unlocked ones at y 490. The effect start
	/// values at x ±600 make the arrows slide in from the sides. The start-game button shows only
	/// for unlocked scenes.
	/// </summary>
	private void SetLeftRightBtn (int buildingIndex)
	{
		bool isLocked = SingletonBase<PlayerData>.Instance.GetBuildUnitUnlockState(buildingIndex-1)==0;
		if (isLocked) {
			this.goLeftBtn.transform.localPosition = new Vector3 (-295f, 290f, 0f);
			UIDotweenEffect uidte = this.goLeftBtn.GetComponent<UIDotweenEffect> ();
			uidte.startValue = new Vector3 (-600f, 290f, 0f);
			uidte.endValue = new Vector3 (-295f, 290f, 0f);

			this.goRightBtn.transform.localPosition = new Vector3 (295f, 290f, 0f);
			uidte = this.goRightBtn.GetComponent<UIDotweenEffect> ();
			uidte.startValue = new Vector3 (600f, 290f, 0f);
			uidte.endValue = new Vector3 (295f, 290f, 0f);
        }
        else {
			this.goLeftBtn.transform.localPosition = new Vector3 (-295f, 490f, 0f);
			UIDotweenEffect uidte = this.goLeftBtn.GetComponent<UIDotweenEffect> ();
			uidte.startValue = new Vector3 (-600f, 490f, 0f);
			uidte.endValue = new Vector3 (-295f, 490f, 0f);

			this.goRightBtn.transform.localPosition = new Vector3 (295f, 490f, 0f);
			uidte = this.goRightBtn.GetComponent<UIDotweenEffect> ();
			uidte.startValue = new Vector3 (600f, 490f, 0f);
			uidte.endValue = new Vector3 (295f, 490f, 0f);
        }

        bool isCanRun = !isLocked;
        this.startGameBtnGO.SetActive(isCanRun);
        // The button's effect is refreshed only when the button is actually visible in the
        // hierarchy.
        if (this.startGameBtnGO.activeInHierarchy)
        {
            UIDotweenEffect uidte = this.startGameBtnGO.GetComponentInChildren<UIDotweenEffect>();
            if (uidte != null)
            {
                uidte.Refresh();
            }
        }
    }

	/// <summary>
	/// All values come from the building currently selected in BuildingDetailPanel. The cost type
	/// and count stored here are read later by UnlockBuildOnClick and UnlockBaseAdFinish.
	/// </summary>
	public void ShowUnlockBuildPanel ()
	{
		

		this.unlockbuildingCostType=SingletonBase<PropTypeData>.Instance.GetPropType (SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupCostTypeId (BuildingDetailPanel.Instance.curSelectBuildingIndex));
		
		this.unlockBuildingCostCount = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupCostCount (BuildingDetailPanel.Instance.curSelectBuildingIndex);
		this.unlockBuildingCostText.text = this.unlockBuildingCostCount.ToString ();
		this.unlockBuildingName.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupName (BuildingDetailPanel.Instance.curSelectBuildingIndex);
		// Turns a literal backslash-n in the data text into a real line break.
		this.unlockBuildingName.text = this.unlockBuildingName.text.Replace("\\n","\n");
		this.unlockBuildingTitle.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupTitle (BuildingDetailPanel.Instance.curSelectBuildingIndex);
		
		this.unlockIcon.sprite=SpriteManager.Instance.GetSpriteByName (SingletonBase<BuildingData>.Instance.GetUnlockIcon (BuildingDetailPanel.Instance.curSelectBuildingIndex));
		this.unlockIcon.SetNativeSize ();
		// The overlay is placed at y 1100, and earlier tweens on it are killed before its child
		// effects are reset and replayed. A half-finished hide tween therefore cannot fight the
		// new show.
		this.UnlockBuildObj.transform.localPosition = new Vector3 (0, 1100, 0);
		this.UnlockBuildObj.transform.DOKill ();
		this.UnlockBuildObj.SetActive (true);
		
		
		UIDotweenEffect[] empDte = UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect> ();
		for (int i = 0; i < empDte.Length; i++) {
			empDte [i].Reset ();
			empDte [i].DotweenEffectPlay (null);
		}

        if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.EnterCharacterUpgrade)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Hide(GuideStep.EnterCharacterUpgrade);
        }
        if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.Ranking)
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Hide(GuideStep.Ranking);
        }
		ADInterface.Instance.SendPointType (ADPointType.UnlockBuildStart);

		// The video unlock route is offered only for building index 2, and only when the
		// adUnlockBase ad switch is on.
		if (BuildingDetailPanel.Instance.curSelectBuildingIndex == 2 
		    && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch (AdvertisementData.SwitchType.adUnlockBase)) {
			goVideoUnlockBtn.SetActive (true);
			VideoAdInit ();
		} else {
			goVideoUnlockBtn.SetActive (false);
		}
		RefreshNewEquipItem ();
	}
	/// <summary>
	/// Fills the slots in order: first the plane tied to the building, then its wing. An id of 0
	/// means there is none. Example: no plane but a wing fills slot 0 with the wing and hides every
	/// slot after it.
	/// </summary>
	void RefreshNewEquipItem ()
	{
		int index = 0;
		int id = SingletonBase<EquipPlaneData>.Instance.GetIdByBuildingIndex (BuildingDetailPanel.Instance.curSelectBuildingIndex);
		if (id != 0) {
			newEquipItemList [index].gameObject.SetActive (true);
			newEquipItemList [index].SetData (id, EquipType.Plane);
			index++;
		}
		int wingid = SingletonBase<EquipWingData>.Instance.GetIdByBuildingIndex (BuildingDetailPanel.Instance.curSelectBuildingIndex);
		if (wingid != 0) {
			newEquipItemList [index].gameObject.SetActive (true);
			newEquipItemList [index].SetData (wingid, EquipType.Wing);
			index++;
		}
		for (int i = index; i < newEquipItemList.Count; ++i) {
			newEquipItemList [i].gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Does nothing if the overlay is not active. Only the first effect's rewind gets the callback
	/// that deactivates the overlay; the others just rewind.
	/// </summary>
	public void HideUnlockBuildPanel ()
    {
        if (!this.UnlockBuildObj.activeInHierarchy)
        {
            return;
        }
		UIDotweenEffect[] uidte=this.UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < uidte.Length; ++i)
        {
            if (i == 0)
            {
                uidte[i].DotweenEffectRewind(HidePanelCallBack);
            }else
            {
                uidte[i].DotweenEffectRewind(null);
            }
            
        }

        // The character-upgrade guide is shown after the treasure guide is done; the ranking guide
        // is shown after character upgrade.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState()
         && SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.EnterCharacterUpgrade);
        }
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingState()
            && SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.Ranking);
		}
		ADInterface.Instance.SendPointType (ADPointType.UnlockBuildEnd);
    }

	private void HidePanelCallBack ()
	{
		this.UnlockBuildObj.SetActive (false);
	}

	/// <summary>
	/// upgradeId is 1-based, and the level lookups use upgradeId-1. Returns true only when the
	/// property is below its max level and the player holds at least the cost of the next level in
	/// the matching prop. Example: level 2 of max 5, cost 30, holding 30 gives true.
	/// </summary>
	public bool CheckPropUpgradeById (int upgradeId)
	{
		int selectedModel = SingletonBase<PlayerData>.Instance.GetSelectedModel ();
		int curLevel = SingletonBase<PlayerData>.Instance.GetCharacterPopLevel (selectedModel, upgradeId - 1);
		int maxLevel = SingletonBase<ModelData>.Instance.GetPropMaxLevel (selectedModel, upgradeId - 1);
		if (curLevel < maxLevel) {
			int curProp = SingletonBase<PlayerData>.Instance.GetPropNum (SingletonBase<PropTypeData>.Instance.GetPropType (SingletonBase<PropUpgradeData>.Instance.GetPropTypeId (upgradeId)));
			int price = SingletonBase<PropUpgradeData>.Instance.GetPropUpgradeCost (upgradeId, curLevel);
			if (curProp >= price) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the task tip while any task is unfinished or the final reward has not been claimed.
	/// </summary>
	private bool CheckTaskTip ()
	{
		if (!SingletonBase<PlayerData>.Instance.GetAllTaskFinishState ()) {
			return true;
		}
		if (!SingletonBase<PlayerData>.Instance.GetIsGetedSupperReward ()) {
			return true;
		}
		return false;


	}

	/// <summary>
	/// Shared handler for the buttons wired in InitPanel. The settings and character buttons hide
	/// this panel first; task and mailbox open on top of it. Every click plays the button sound,
	/// except a character click rejected by isCanOnclickCharacter.
	/// </summary>
	public void OnClickButton (GameObject go)
	{
		if (go == this.goSettingBtn) {
			UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
			UIManager.Instance.ShowPanel (PanelType.SettingPanel);
		} else if (go == this.goDailyTaskBtn) {
			UIManager.Instance.ShowPanel (PanelType.TaskPanel);
		} else if (go == this.goCharacterDetailBtn) {
			if (!isCanOnclickCharacter)
				return;
			CharacterShowManager.Instance.ShowCurRoleJumpIn ();
			UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
			UIManager.Instance.ShowPanel (PanelType.CharacterDetailPanel);
		
		} else if (go == this.goMailBoxBtn) {
			UIManager.Instance.ShowPanel (PanelType.MailBoxPanel);
		}
		
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
	}

	public void NewPlayerGiftOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.NewPlayerGiftPanel);
	}

	public void LimitTimeGiftOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.LimitTimeGiftPanel);
		CollectInfoEvent.SendGiftEvent (CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Activate, new string[] {
			"Level",
			SingletonBase<PlayerData>.Instance.GetScoreMultiple ().ToString ()
		});
	}

	public void UpgradeGiftOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.UpgradeGiftPanel);
	}

	/// <summary>
	/// When the player lacks the unlock cost, the key-shortage panel opens if fewer than 10 key ads
	/// have been watched and the getKey switch is on. Otherwise a paid key gift is offered. The
	/// unlock itself happens only when the cost is covered.
	/// </summary>
	public void UnlockBuildOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		if (SingletonBase<PlayerData>.Instance.GetPropNum (this.unlockbuildingCostType) < this.unlockBuildingCostCount) {
			
			if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10 && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch (AdvertisementData.SwitchType.getKey)) {
				PropNotEnoughPanel.Instance.InitData(PropType.Key);
				UIManager.Instance.ShowPanel (PanelType.PropNotEnoughPanel);
			} else {
				SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
			}
			return;
		}
		this.SuccessUnlockBuild ();
	}

	/// <summary>
	/// Unlocks the building, updates arrows, and switches to UnlockBuildingPanel. After that, the
	/// cost is deducted and the player data saved.
	/// </summary>
	void SuccessUnlockBuild()
	{
		BuildingDetailPanel.Instance.UnlockCurrentBuildUnit ();
		GrayScaleEffect.Instance.TurnOffGrayScale ();
		GlowEffectControl.Instance.TurnOnGlowEffect ();
		this.UnlockBuildObj.SetActive (false);
		this.SetLeftRightBtn (this.selectSceneIndex);
		UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
		UnlockBuildingPanel.Instance.InitData ();
		UIManager.Instance.ShowPanel (PanelType.UnlockBuildingPanel);
		SingletonBase<PlayerData>.Instance.ReducePropNum (this.unlockbuildingCostType, this.unlockBuildingCostCount);
		SingletonBase<PlayerData>.Instance.SaveData ();
	}

	public void RankingOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.RankingPanel);
	}

	public void MonthCardGiftOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.MonthCardGiftPanel);
	}

	public void ChangXiangGiftOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.ChangXiangGiftPanel);
		CollectInfoEvent.SendGiftEvent (CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Activate, new string[] {
			"Level",
			SingletonBase<PlayerData>.Instance.GetScoreMultiple ().ToString ()
		});
	}

	/// <summary>
	/// Hides this panel only when it is the current one, so the shop can also be opened from
	/// elsewhere. The isFromMaininterface flag is set either way.
	/// </summary>
	public void ShopOnClick ()
	{
		if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel) {
			UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
		}
		
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		ShopPanel.Instance.isFromMaininterface=true;
		UIManager.Instance.ShowPanel (PanelType.ShopPanel);
	}
	
	public void SignOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.ShowPanel (PanelType.SignWeekPanel);
	}

	public void EquitmentClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		CharacterShowManager.Instance.ShowCurRoleJumpIn ();
		UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
		UIManager.Instance.ShowPanel (PanelType.EquipmentPanel);
	}
	/// <summary>
	/// The selected scene is saved before StartRun, so the run uses the scene shown in the menu.
	/// </summary>
	public void StartGameOnClick ()
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		UIManager.Instance.HidePanel (PanelType.MaininterfacePanel);
		SingletonBase<PlayerData>.Instance.SetSelectScene (SelectSceneIndex);

		GameController.Instance.StartRun ();

		UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
		UIManager.Instance.HideOthersWithoutGameUIPanel();

	}

	#region 高斯广告按钮
	/// <summary>
	/// Reads the adBtn switch; nothing else here depends on the result.
	/// </summary>
	private void SetButtonPosition ()
	{
		bool isOpenAdvertise = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch (AdvertisementData.SwitchType.adBtn);
		bool isOpenRedPacket = false;
		if (isOpenAdvertise) {
			isOpenRedPacket = true;
	} 
   }

	/// <summary>
	/// The paid-ad button needs the switch, the free-advertise build setting, and an unclaimed
	/// static flag. The transparent button needs only the switch. The reward label and icon come
	/// from AdvertisementData with the argument false.
	/// </summary>
	private void SetAdvertiseBtn ()
	{
		bool isOpenAdvertise = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch (AdvertisementData.SwitchType.adBtn);
		this.AdvertiseBtn.SetActive (isOpenAdvertise && BuildSetting.Instance.isOpenFreeAdvertise && !MaininterfacePanel.gotAdvertiseBtnFlag);
		this.TransparentAdvertiseBtn.SetActive (isOpenAdvertise);
		PropType rewardType = SingletonBase<AdvertisementData>.Instance.GetAdBtnRewardType (false);
		int rewardCount = SingletonBase<AdvertisementData>.Instance.GetAdBtnRewardCount (false);
		this.advertiseRewardText.text = rewardCount.ToString ();
		string iconName = SingletonBase<PropTypeData>.Instance.GetPropIconName ((int)rewardType);
		this.advertiseRewardImage.sprite = SpriteManager.Instance.GetSpriteByName (iconName);
	}

	public void AdvertiseBtnOnClick ()
	{
		MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement (AdvertisementData.SwitchType.adBtn, this.AdvertiseFinish);
		CollectInfoEvent.SendAdEvent (CollectInfoEvent.EventType.AD_Reward, AdEventType.Click, new string[] {
			"Times",
			SingletonBase<AdvertisementData>.Instance.GetAdvertiseTimes (AdvertisementData.SwitchType.adBtn).ToString ()
		});
	}

	/// <summary>
	/// Ignored unless the ad finished successfully. The reward shown is read with the argument
	/// true. With freeGet on, the static flag hides the button for the rest of the session.
	/// </summary>
	public void AdvertiseFinish (bool isSuccess)
	{
		if (!isSuccess) {
			return;
		}
		this.SetAdvertiseBtn ();
		PropType rewardType = SingletonBase<AdvertisementData>.Instance.GetAdBtnRewardType (true);
		int rewardCount = SingletonBase<AdvertisementData>.Instance.GetAdBtnRewardCount (true);
		AdvertisementRewardPanel.Instance.SetData (rewardType, rewardCount, true);
		UIManager.Instance.ShowPanel (PanelType.AdvertisementRewardPanel);
		if (BuildSetting.Instance.freeGet) {
			MaininterfacePanel.gotAdvertiseBtnFlag = true;
			this.AdvertiseBtn.SetActive (false);
		}
	}

	/// <summary>
	/// The stop call at the top avoids a second float coroutine when the button is already moving.
	/// The button shows only on an active panel for a non-new player, with the red-pack build
	/// setting and ad switch on and isHasShowRedPacketBtn false.
	/// </summary>
	private void SetRedPacketBtn ()
	{
		this.StopCoroutine ("FloatGiftAnim");
		if (this.gameObject.activeSelf && BuildSetting.Instance.isOpenRedPack && !SingletonBase<PlayerData>.Instance.GetIsNewPlayer () && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch (AdvertisementData.SwitchType.adRedPacket) && !this.isHasShowRedPacketBtn) {
			this.goRedPacketBtn.SetActive (true);
			this.StartCoroutine ("FloatGiftAnim");
		} else {
			this.goRedPacketBtn.SetActive (false);
			this.StopCoroutine ("FloatGiftAnim");
		}
	}

	/// <summary>
	/// Bounds and speed for the floating red packet, compared against its transform.position.
	/// </summary>
	private float boardX = 200f;
	private float boardDown = 120f;
	private float boardUp = 480f;
	private float moveSpeed = 200f;
	private Vector3 moveDirection = new Vector3 (1f, 1f, 0f);

	/// <summary>
	/// Starts in a random direction, with x between -0.5 and 0.5 and y between -1 and -0.5, so it
	/// always drifts downward first. It then moves every frame until the coroutine is stopped.
	/// </summary>
	private IEnumerator FloatGiftAnim ()
	{
		moveDirection = new Vector3 (UnityEngine.Random.Range (-0.5f, 0.5f), UnityEngine.Random.Range (-0.5f, -1.0f), 0);
		moveDirection = moveDirection.normalized;
		while (true) {
			goRedPacketBtn.transform.Translate (moveDirection * moveSpeed * Time.deltaTime);
			CheckOutBounds ();
			yield return null;
		}
	}

	//边界检测
	public void CheckOutBounds ()
	{
		Vector3 pos = goRedPacketBtn.transform.position;
		if (Mathf.Abs (pos.x) < boardX && pos.y < boardUp && pos.y > boardDown) {
			return;
		}
		Vector3 normal = Vector3.one;
		if (pos.x < -boardX) {
			normal = Vector3.right;
		} else if (pos.x > boardX) {
			normal = Vector3.left;
		} else if (pos.y < boardDown) {
			normal = Vector3.up;
		} else if (pos.y > boardUp) {
			normal = Vector3.down;
		}
		
		Vector3 tmp = moveDirection - 2 * Vector3.Dot (moveDirection, normal) * normal;
		moveDirection = tmp.normalized;
		//显示不完全,速度增加
		moveSpeed *= 1.3f;
		DOTween.To (() => moveSpeed, x => moveSpeed = x, 100f, 1f);
		goRedPacketBtn.transform.position += normal * 5f * Time.deltaTime;
		
	}

	public void RedPacketBtnOnClick ()
	{
		MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement (AdvertisementData.SwitchType.adRedPacket, this.RedPacketFinish);
		CollectInfoEvent.SendAdEvent (CollectInfoEvent.EventType.AD_RedPacket, AdEventType.Click, new string[] {
			"Times",
			SingletonBase<AdvertisementData>.Instance.GetAdvertiseTimes (AdvertisementData.SwitchType.adRedPacket).ToString ()
		});
	}
	
	/// <summary>
	/// Ignored unless the ad finished successfully. Calling SetRedPacketBtn refreshes the button
	/// first. The reward uses prop type id 3, and Next(40, 51) gives 40 to 50 inclusive.
	/// </summary>
	public void RedPacketFinish (bool isSuccess)
	{
		if (!isSuccess) {
			return;
		}
		this.SetRedPacketBtn ();
		PropType rewardType = SingletonBase<PropTypeData>.Instance.GetPropType (3);
		System.Random rand = new System.Random ();
		int rewardCount = rand.Next (40, 51);
		RedPacketRewardPanel.Instance.SetData (rewardType, rewardCount);
		UIManager.Instance.ShowPanel (PanelType.RedPacketRewardPanel);
	}
	#endregion

	#region videoAD
	/// <summary>
	/// Any key or tap restarts the idle timer, so the 30-second point is sent only after that long
	/// without input.
	/// </summary>
	void LateUpdate ()
	{ 
		if (Input.anyKeyDown) {
			this.StopCoroutine ("VideoADShowCountTime");
			this.StartCoroutine ("VideoADShowCountTime");
		}
	}
	/// <summary>
	/// countTime starts at 0 and goes up by one per second while it is at most 30. That makes 31
	/// one-second waits before the point is sent, once per start.
	/// </summary>
	IEnumerator VideoADShowCountTime ()
	{
		float adTime = 30;					//设置视频广告展示时间，单位：s
		float countTime = 0;
		while (countTime <= adTime) {
			countTime ++;
			yield return new WaitForSeconds (1f);
		}
		ADInterface.Instance.SendPointType (ADPointType.ThirtySecondsVideo);
	}

	public void StartVideoADShowCountTime ()
	{
		if (this.gameObject.activeSelf) {
			this.StartCoroutine ("VideoADShowCountTime");
		}
	}

	public void StopVideoADShowCountTime ()
	{
		if (this.gameObject.activeSelf) {
			this.StopCoroutine ("VideoADShowCountTime");
		}
	}
	#endregion

	#region 解锁下一座建筑按钮相关
	//解锁下一座建筑和看视频解锁建筑
	public GameObject goVideoUnlockBtn;
	public Text VideoAdCountText;
	/// <summary>
	/// Mirrors the count saved in PlayerData. It is reloaded in VideoAdInit and after each finished
	/// ad.
	/// </summary>
	private int VideoAdWatchCount;

	public void VideoAdInit ()
	{
		VideoAdWatchCount = SingletonBase<PlayerData>.Instance.GetAdUnlockBaseVideoWatchCount ();
		VideoAdCountText.text = "(" + VideoAdWatchCount + "/5)";
	}

	public void UnlockBaseAdOnClick ()
	{
		MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement (AdvertisementData.SwitchType.adUnlockBase, UnlockBaseAdFinish);
		CollectInfoEvent.SendAdEvent (CollectInfoEvent.EventType.AD_UnlockBase, AdEventType.Click, new string[] {
			"Times",
			SingletonBase<AdvertisementData>.Instance.GetAdvertiseTimes (AdvertisementData.SwitchType.adUnlockBase).ToString ()
		});
	}

	/// <summary>
	/// Each successful ad adds one view. At 5 views the building unlocks through
	/// SuccessUnlockBuild, whose cost deduction is then given back by AddPropNum, and the count is
	/// reset to 0. Example: 4 saved views plus one ad unlocks, and the label reads (0/5).
	/// </summary>
	public void UnlockBaseAdFinish (bool isSuccess)
	{
		if (!isSuccess) {
			return;
		}
		VideoAdWatchCount++;
		if (VideoAdWatchCount >= 5) {
			SuccessUnlockBuild ();
			SingletonBase<PlayerData>.Instance.AddPropNum (unlockbuildingCostType, unlockBuildingCostCount);
			SingletonBase<PlayerData>.Instance.SetAdUnlockBaseVideoWatchCount (0);
		} else {
			SingletonBase<PlayerData>.Instance.SetAdUnlockBaseVideoWatchCount (VideoAdWatchCount);
		}
		SingletonBase<PlayerData>.Instance.SaveData ();
		VideoAdWatchCount = SingletonBase<PlayerData>.Instance.GetAdUnlockBaseVideoWatchCount ();
		VideoAdCountText.text = "(" + VideoAdWatchCount + "/5)";

	}

	#endregion

	/// <summary>
	/// Hands the more-games action to PlatformSetting; the button itself is visible only when
	/// BuildSetting.showMoreGame was set at InitPanel.
	/// </summary>
	public void MoreGameBtnOnclick ()
	{
		PlatformSetting.Instance.MoreGame ();
	}
}
