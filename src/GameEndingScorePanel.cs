/*
 * Shows the end-of-run results: on show it updates the best and season scores, credits the run's
 * energy, saves, plays the win sound, picks guides and ad buttons, then counts score and energy up
 * on screen through a DOTween sequence tagged "ChangeData". The player can double the energy by
 * spending keys or triple it after a successful ad. Both paths credit the extra energy to
 * PlayerData and restart the energy count-up only if that sequence is no longer running. The key
 * display follows PlayerData.KeyChangeEvent between ShowPanel and HidePanel, and gaining focus
 * shows queued gift panels one bundle at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 结算面板 
/// </summary>
public class GameEndingScorePanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel so other code can reach the panel without a lookup.
    /// </summary>
    public static GameEndingScorePanel Instance;

    /// <summary>
    /// UI动效列表
    /// </summary>
    public UIDotweenEffect[] dotweenList;
    /// <summary>
    /// 刷新记录的特效
    /// </summary>
    public ParticleSystem breakRecordPs;
    /// <summary>
    /// 排行榜的
    /// </summary>
    public ParticleSystem paiHnagBangPs;
    /// <summary>
    /// UI动效UI的预设延迟时间列表
    /// </summary>
    float[] dotweenDelayTimeList;

    /// <summary>
    /// 宝箱
    /// </summary>
    public Transform treasureTran;
    /// <summary>
    /// 刷新的动画
    /// </summary>
    public Transform breakRecordTran;
    /// <summary>
    /// 能量数量
    /// </summary>
    public Text energyCountText;
    /// <summary>
    /// 距离数量
    /// </summary>
    public Text scoreText;
    /// <summary>
    /// 得分倍数
    /// </summary>
    public Text scoreMultipleText;
    /// <summary>
    /// 消耗钥匙数量
    /// </summary>
    public Text costKeyCountText;
    /// <summary>
    /// 拥有钥匙数量
    /// </summary>
    public Text currentKeyCountText;
    /// <summary>
    /// 宝箱值
    /// </summary>
    public Text treasureCountText;

    /// <summary>
    /// 距离数值
    /// </summary>
    int scoreCount;
    /// <summary>
    /// 能量数值
    /// </summary>
    int energyCount;

    /// <summary>
    /// Keys needed to double the energy: 0 when the run earned no energy, otherwise EnergyCount /
    /// 60 + 1 with integer division, e.g. 130 energy gives 2 + 1 = 3 keys.
    /// </summary>
    int costKeyCount;
    /// <summary>
    /// Displayed key total, tweened toward the value sent by PlayerData.KeyChangeEvent rather than
    /// jumping straight to it.
    /// </summary>
    int currentKeyCount;

    /// <summary>
    /// Set in ShowPanel when the run beats the stored record and read by BreakRecordAnim once the
    /// score count-up finishes.
    /// </summary>
    bool isBreakRecord = false;
    /// <summary>
    /// 是否双倍
    /// </summary>
    bool isDouble = false;
    /// <summary>
    /// 双倍按钮
    /// </summary>
    public GameObject doubleRewardBtn;
    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public GameObject AdvertiseRewardBtn;
    /// <summary>
    /// 排行按钮
    /// </summary>
    public GameObject rankBtn;

    /// <summary>
    /// Pending auto-pop bundles, each mapping an id (used as a pay code) to the panel to show;
    /// being a stack, the last bundle pushed is shown first.
    /// </summary>
    Stack<Dictionary<int, PanelType>> autoPopPanelStack = new Stack<Dictionary<int, PanelType>>();

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // Keeps each effect's base delay so TreasureAnim can offset from the base value instead of
        // adding onto an already shifted delay.
        dotweenDelayTimeList = new float[dotweenList.Length];
        for (int i = 0; i < dotweenList.Length; i++)
        {
            dotweenDelayTimeList[i] = dotweenList[i].delayTime;
        }
    }

    /// <summary>
    /// 关闭此页面
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
    }

    /// <summary>
    /// 双倍能量
    /// </summary>
    public void DoubleEnergyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        //判断是否可以使用钥匙兑换能量

        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) >= costKeyCount)
        {
            // When costKeyCount is 0 (no energy earned) the check passes, no keys are taken and no
            // energy is added.
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);
            int ec = SingletonBase<GameData>.Instance.EnergyCount;
            // ShowPanel already credited the run energy once, so crediting it again doubles the
            // reward; e.g. 100 energy gives +100 more and EnergyCount becomes 200.
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, ec);
            SingletonBase<GameData>.Instance.EnergyCount *= 2;
            // With 200 energy the recomputed cost is 200 / 60 + 1 = 4, but the cost display's
            // parent is hidden on the next lines, so the offer cannot be taken again.
            costKeyCount = SingletonBase<GameData>.Instance.EnergyCount / 60 + 1;
            costKeyCountText.text = costKeyCount.ToString();
            costKeyCountText.transform.parent.gameObject.SetActive(false);
            // While the sequence runs, its OnComplete sees energyCount below the new EnergyCount
            // and starts TweenEnergyCount itself, so a second tween here would compete with it.
            if (!DOTween.IsTweening("ChangeData"))
            {
                TweenEnergyCount();
            }
            SingletonBase<PlayerData>.Instance.SaveData();

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Double_Up, new string[2] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
        else
        {
            // Not enough keys: show the key refill panel only while fewer than 10 key ads were
            // watched and the getKey switch is on, otherwise offer the key gift pack.
            if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10 
                && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getKey))
            {
                PropNotEnoughPanel.Instance.InitData(PropType.Key);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
            }
            else
            {
                SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
            }
        }

    }

    //消耗钥匙变化事件———————————————————————————————————————————
    void ChangekeyCount(int num)
    {
        // Runs on every key change while the panel is shown, animating from the current shown
        // count to the event's value over 0.5 s.
        DOTween.To(() => currentKeyCount, x => currentKeyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }

    void UpdateKeyCount()
    {
        currentKeyCountText.text = currentKeyCount.ToString();
    }

    /// <summary>
    /// Counts the shown energy on to the run's energy over 1.5 s.
    /// </summary>
    void TweenEnergyCount()
    {
        // Starts from the current energyCount, so after a doubling it counts from the old total to
        // the new one instead of restarting at zero.
        DOTween.To(() => energyCount, x => energyCount = x, SingletonBase<GameData>.Instance.EnergyCount, 1.5f).OnUpdate(() =>
        {
            energyCountText.text = "+  " + energyCount;
        });
    }

    void TreasureAnim()
    {
        DOTween.Kill("treasureTran");
        // The chest intro plays only when the run found treasure and the build-upgrade guide is
        // done; otherwise the count-up starts at once.
        if (SingletonBase<GameData>.Instance.treasureCount > 0 && SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
        {
            treasureCountText.gameObject.SetActive(true);
            treasureCountText.text = SingletonBase<GameData>.Instance.treasureCount.ToString();
            treasureTran.gameObject.SetActive(true);
            // Reset to zero scale and a fixed start point so each run's animation starts from the
            // same pose.
            treasureTran.localScale = Vector3.zero;
            treasureTran.localPosition = Vector3.up * -50;
            // Pops in after 0.8 s over 0.5 s and hides the treasure count when the pop-in ends, at
            // 1.3 s.
            treasureTran.DOScale(Vector3.one, 0.5f).SetDelay(0.8f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                treasureCountText.gameObject.SetActive(false);
            });

            treasureTran.DOScale(Vector3.one * 0.6f, 0.4f).SetDelay(1.2f);
            // Starts at 1.2 s, shrinking to 0.6 and flying to the corner, and hides the chest when
            // it arrives at 1.6 s.
            treasureTran.DOLocalMove(new Vector3(-260, -475, 0), 0.4f).SetDelay(1.2f).OnComplete(() =>
            {
                treasureTran.gameObject.SetActive(false);
            });

            for (int i = 0; i < dotweenList.Length; i++)
            {
                // Shifts every UI effect by 0.8 s from its base delay, and InitData is invoked
                // after the same 0.8 s, so the counters start as the chest appears.
                dotweenList[i].delayTime = dotweenDelayTimeList[i] + 0.8f;
            }
            Invoke("InitData", 0.8f);
        }
        else
        {
            InitData();
        }
    }
    #region 面板显示与隐藏

    public override void ShowPanel()
    {
        base.ShowPanel();
        MonoSingletonBase<EquipmentMgr>.Instance.SetEquipWingEffectInGameEnd();
        MonoSingletonBase<EquipmentMgr>.Instance.CallLinkEffect(EquipLinkEffectType.Energy);
        MonoSingletonBase<EquipmentMgr>.Instance.CallLinkEffect(EquipLinkEffectType.Score);
        MonoSingletonBase<EquipmentMgr>.Instance.SetShowType(EquipPlaneModel.ShowType.GameEndPanel);
        // Starts the count-up; it reads GameData's score and energy, which the record and energy
        // steps below do not change.
        InitData();
        MainBgController.Instance.ShowInGameEndingScorePanel();
        CharacterShowManager.Instance.ShowWin();

        currentKeyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        currentKeyCountText.text = currentKeyCount.ToString();
        // Must be removed in HidePanel, or every later show would add another handler and the
        // tween would run several times per change.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;

        //是否刷新记录
        isBreakRecord = false;
        // The record badge stays at zero scale until BreakRecordAnim scales it up.
        breakRecordTran.localScale = Vector3.zero;
        // Strictly greater, so matching the record does not count; the stored value is rounded,
        // e.g. a record of 500 and a score of 500.4 stores 500.
        if (SingletonBase<GameData>.Instance.ScoreCount > SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord())
        {
            isBreakRecord = true;
            SingletonBase<PlayerData>.Instance.SetScoreHistoryRecord(Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount));
        }
        if (SingletonBase<GameData>.Instance.ScoreCount > SingletonBase<PlayerData>.Instance.GetSeasonScore())
        {
            SingletonBase<PlayerData>.Instance.SetSeasonScore(Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount));
        }
        //增加能量
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, SingletonBase<GameData>.Instance.EnergyCount);
        // The base energy reward is credited here, once per show; the double and ad paths add only
        // the extra amount.
        SingletonBase<PlayerData>.Instance.SaveData();

        //播放胜利音乐
        AudioManager.Instance.PauseMusic();
        AudioManager.Instance.PlaySound(SoundName.Win);
        // After 2.5 s the UI music resumes unless the player object is active again by then.
        Invoke("DelayPlayerUIMusic", 2.5f);

        MainBgController.Instance.skyBg.transform.localPosition = Vector3.zero;
        paiHnagBangPs.gameObject.SetActive(true);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_End, new string[2] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Check, new string[2] { "Count", SingletonBase<GameData>.Instance.checkPointCount.ToString() });
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Reborn, new string[2] { "Count", SingletonBase<GameData>.Instance.rebornTimes.ToString() });
        // Reset only after the level-check event above has reported it.
        SingletonBase<GameData>.Instance.checkPointCount = 0;

        // At most one guide is shown: build upgrade first, and the treasure guide only once that
        // is done and some treasure exists.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.EnterBuildUpgrade);
        }
        else if (!SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState())
        {
            if (MainTresaure.Instance.GetTreasureCount() > 0 || SingletonBase<GameData>.Instance.treasureCount > 0)
            {
                SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.EnterTreasure);
            }
        }
        BottomParts.Instance.ShowPanel();

        //发送结算广告
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PassGiftStart);
        //结算双倍广告
        SetAdvertiseBtn();
        // Both reward buttons stay hidden until the open-treasure guide is done, whatever
        // SetAdvertiseBtn chose.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
        {
            AdvertiseRewardBtn.SetActive(false);
            doubleRewardBtn.SetActive(false);
        }
        // isDouble is reset only when the double button is visible; otherwise it keeps its
        // previous value, which HidePanel reads to decide whether to log a close event.
        if (doubleRewardBtn.activeInHierarchy)
        {
            isDouble = false;
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Double_Up, AdEventType.Show, new string[2] { "state", "Show" });
        }

        MaininterfacePanel.Instance.isHasShowRedPacketBtn = false;
        rankBtn.SetActive(SingletonBase<PlayerData>.Instance.GetUIGuideRankingState());
    }

    /// <summary>
    /// 当前焦点面板时，获取弹出的面板
    /// </summary>
    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        // The stack is refilled only when empty, so bundles left from an earlier focus are shown
        // before any new check.
        if (autoPopPanelStack.Count == 0)
        {
            // 每个里都是单个 1个面板对象id 1个PaneltType
            List<Dictionary<int, PanelType>> pushList = SingletonBase<AutoGiftCheck>.Instance.CheckPopGift();
            if(pushList != null)
            {
                for(int z = 0; z < pushList.Count; z++)
                {
                    // Pushing in list order means the last bundle in the list is shown first.
                    autoPopPanelStack.Push(pushList[z]);
                }
            }

        }
        CheckAutoPopPanel();
    }

    //自动弹窗
    void CheckAutoPopPanel()
    {
        if (autoPopPanelStack.Count > 0)
        {
            // 这个是一个包
            Dictionary<int, PanelType> popDic = autoPopPanelStack.Peek();
            // Each key shows one panel and pops one stack entry, so a single focus consumes one
            // bundle per shown panel.
            foreach (int k in popDic.Keys)
            {
                if (popDic[k] == PanelType.ShopSecondSurePanel)
                {
                    // The confirm panel needs its pay code before it is shown.
                    ShopSecondSurePanel.Instance.InitData(k);
                }
                if(k == SingletonBase<PlayerData>.Instance.GetBTypeBagPayCode())
                {
                    SingletonBase<AutoGiftCheck>.Instance.SetABCBagFlag(GiftType.BBag);
                }

                UIManager.Instance.ShowPanel(popDic[k]);
                autoPopPanelStack.Pop();
                //线上日志操作
                SingletonBase<AutoGiftCheck>.Instance.CollectInfoEventFun(k);
            }
        }
    }

    void DelayPlayerUIMusic()
    {
        if (PlayerController.Instance.gameObject.activeInHierarchy)
        {
            return;
        }
        AudioManager.Instance.PlayMusic(MusicName.UIBackground);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        BottomParts.Instance.HidePanel();

        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        // Stops the count-up sequence by its id so it cannot keep writing to the texts after the
        // panel is hidden.
        DOTween.Kill("ChangeData");
        // Stopping by name works because BreakRecordAnim started the coroutine by the same string.
        StopCoroutine("PlayBreakRecordPs");
        breakRecordPs.gameObject.SetActive(false);
        paiHnagBangPs.gameObject.SetActive(false);
        //结算广告结束
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PassGiftEnd);
        //移除当前关卡飞机实例
        MonoSingletonBase<EquipmentMgr>.Instance.HideCurPlane();

        if (!isDouble)
        {
            CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Double_Up, AdEventType.Close, new string[2] { "state", "Close" });
        }
    }
    #endregion

    public void InitData()
    {
        scoreCount = 0;
        // Displayed values restart at zero, while the targets come from GameData in ChangeData.
        scoreText.text = scoreCount.ToString();
        energyCount = 0;
        energyCountText.text = "+  " + energyCount;
        scoreMultipleText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple();
        // Integer division: 59 energy costs 1 key, 60 costs 2, and no energy costs nothing.
        costKeyCount = SingletonBase<GameData>.Instance.EnergyCount == 0 ? 0 : SingletonBase<GameData>.Instance.EnergyCount / 60 + 1;
        costKeyCountText.text = costKeyCount.ToString();
        costKeyCountText.transform.parent.gameObject.SetActive(true);
        ChangeData();
    }

    /// <summary>
    /// 改变数值
    /// </summary>
    void ChangeData()
    {
        Sequence mySequence = DOTween.Sequence();
        // The score counts up first, after a 0.6 s delay over 0.8 s; its completion triggers the
        // record badge before the energy tween begins.
        mySequence.Append(DOTween.To(() => scoreCount, x => scoreCount = x, Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount), 0.8f).SetDelay(0.6f).OnUpdate(() =>
        {
            scoreText.text = scoreCount.ToString();
        }).OnComplete(BreakRecordAnim));

        // Its end value is fixed when the tween is built, so a doubling during the sequence is not
        // reflected here.
        mySequence.Append(DOTween.To(() => energyCount, x => energyCount = x, SingletonBase<GameData>.Instance.EnergyCount, 0.8f).OnUpdate(() =>
        {
            energyCountText.text = "+  " + energyCount;
        }));
        mySequence.OnComplete(() =>
        {
            // Catches a doubling during the sequence, e.g. a target of 100 when EnergyCount became
            // 200, by counting on from 100 to 200.
            if (energyCount != SingletonBase<GameData>.Instance.EnergyCount)
            {
                TweenEnergyCount();
            }
        });
        // The id lets DoubleEnergyOnClick, AdvertiseFinish and HidePanel find or stop this
        // sequence.
        mySequence.SetId("ChangeData");
        mySequence.Play();
    }

    /// <summary>
    /// 破纪录动画
    /// </summary>
    void BreakRecordAnim()
    {
        if (isBreakRecord)
        {
            breakRecordTran.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
            // Started by string so HidePanel can stop it by name.
            StartCoroutine("PlayBreakRecordPs"); ;
        }
    }

    IEnumerator PlayBreakRecordPs()
    {
        // The particles appear 0.2 s after the badge starts scaling in.
        yield return new WaitForSeconds(0.2f);
        breakRecordPs.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击排行榜按钮
    /// </summary>
    public void RankingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.ShowPanel(PanelType.RankingPanel);
    }
    /// <summary>
    /// 设置广告按钮可见性
    /// </summary>
    void SetAdvertiseBtn()
    {
        bool isGetAdvertiseReward = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.gameEnd);
        // Exactly one of the two buttons is active: the ad button when the gameEnd switch is on,
        // the key double button when it is off.
        doubleRewardBtn.SetActive(!isGetAdvertiseReward);
        AdvertiseRewardBtn.SetActive(isGetAdvertiseReward);
    }

    /// <summary>
    /// 查看广告按钮
    /// </summary>
    public void AdvertiseBtnOnClick()
    {
        //发送事件
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.gameEnd, AdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Double_Up, AdEventType.Click, new string[2] { "state", "Click" });
    }
    /// <summary>
    /// 广告播放结束
    /// </summary>
    public void AdvertiseFinish(bool isSuccess)
    {
        // A failed or skipped ad leaves buttons, energy and isDouble unchanged.
        if(isSuccess == false)
        {
            return;
        }
        SetAdvertiseBtn();
        // Marks the reward as taken so HidePanel skips the close event.
        isDouble = true;
        //播放动画
        int ec = SingletonBase<GameData>.Instance.EnergyCount;
        // Tripling: with 100 energy already credited, 200 more are added and EnergyCount becomes
        // 300, so the count-up target matches the total.
        SingletonBase<GameData>.Instance.EnergyCount *= 3;
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, ec * 2);
        costKeyCountText.transform.parent.gameObject.SetActive(false);
        // Same rule as the key path: a running sequence finishes the extra count-up through its
        // own OnComplete.
        if (!DOTween.IsTweening("ChangeData"))
        {
            TweenEnergyCount();
        }
        SingletonBase<PlayerData>.Instance.SaveData();
    }
}
