/*
 * Runs the treasure screen for three chest kinds: a row of normal chests on a 3-hour timer, a free
 * chest on a 6-hour countdown, and a jewel chest paid for in Key props. ShowPanel first calls
 * InitData, which turns stored timestamps into chest states in PlayerData. It then subscribes to
 * PlayerData's change events so later changes redraw the items, and HidePanel removes the same
 * four handlers. Update advances every normal chest item each frame and counts the free chest
 * down, flipping it to Get at zero. Opening a chest shows TreasureWinningPanel and calls one of
 * its Open methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TreasurePanel : PanelBase
{
    /// <summary>
    /// Number of normal chest slots; the count and state loops index normalTreasureList up to this
    /// value, so the list needs at least this many entries.
    /// </summary>
    public const int maxNormalTreasureCount = 4;

    /// <summary>
    /// Seconds (3 hours) a normal chest waits before it can be collected.
    /// </summary>
    public const int normalTreasureRemainingTime = 10800; //普通宝箱间隔时间
    public const int buyTreasureCost = 2000; //普通宝箱购买价格
    public const int nowOpenCost = 36;

    /// <summary>
    /// Seconds (6 hours) between free chests; it is a float because it seeds the float countdown.
    /// </summary>
    public const float freeTreasureRemainingTime = 21600; //免费宝箱间隔时间
    private const int jewelTreasureCost = 149; //水晶宝箱价格

    public static TreasurePanel Instance;

    public List<TreasureItem> normalTreasureList = new List<TreasureItem>();

    public GameObject goNormalTreasureBtn;
    public GameObject goFreeTreasureBtn;
    public GameObject goJewelTreasureBtn;

    public GameObject FreeTreasureObj;
    public GameObject JewelTreasureObj;

    public ParticleSystem freePs;
    public ParticleSystem jewelPs;

    //免费宝箱广告
    public GameObject freeAdvertise;

    //免费宝箱剩余时间
    public GameObject freeTreasureRemainingTimeObj;

    public GameObject freeTreasureOpenBtn;

    public Text freeTreasureRemainingTimeText;

    /// <summary>
    /// Seconds left on the free chest, reduced by the frame time in Update.
    /// </summary>
    public float totalFreeTreasureTime;

    //水晶宝箱宝箱
    public GameObject jewelTreasureCostOpenBtn;
    public GameObject jewelTreasureOpenBtn;
    public Text jewelTreasureCostText;

    /// <summary>
    /// True while the free countdown runs; UpdateFreeTreasureState sets it, and reaching zero
    /// clears it.
    /// </summary>
    private bool bFreeTreasureCountDown;

    /// <summary>
    /// Latches once the ad layout is applied, so SetFreeTreasureAdvertise stops reconfiguring it
    /// every frame; a successful ad clears it.
    /// </summary>
    private bool isSetFreeTreasureAdvertise;

    public override void InitPanel()
    {
        // The static instance is set before base initialisation so other panels can reach this
        // one.
        TreasurePanel.Instance = this;
        base.InitPanel();

        jewelTreasureCostText.text = jewelTreasureCost.ToString();
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    void InitData()
    {
        for (int i = 0; i < normalTreasureList.Count; i++)
        {
            normalTreasureList[i].Init(i);
        }

        int num = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
        // With at least one normal chest owned, both stored timers are checked; with none, the
        // first slot is set to Buy.
        if (num > 0)
        {
            string preTime = SingletonBase<PlayerData>.Instance.GetPreOpneNormalTreasureTime();
            //记录剩余时间
            if (!string.IsNullOrEmpty(preTime))
            {
                // Seconds since the stored open time, parsed with the same invariant culture used
                // to write it. A stored time later than now clears the time and sets
                // RemianingTimeBuy, and 10800 s or more makes the chest collectable.
                int _nowTime = (int)(DateTime.Now - DateTime.Parse(preTime, CultureInfo.InvariantCulture)).TotalSeconds;
                if (_nowTime < 0)
                {
                    SingletonBase<PlayerData>.Instance.SetPreOpneNormalTreasureTime(string.Empty);
                    SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                }
                else if (_nowTime >= normalTreasureRemainingTime)
                {
                    SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Get);
                }
            }
            else
            {
                // With no stored time for the first chest, it becomes Open unless the second chest
                // is already Get or RemianingTimeBuy.
                NormalTreasureState state = SingletonBase<PlayerData>.Instance.GetSecondNormalTreasureState();
                if (state != NormalTreasureState.Get && state != NormalTreasureState.RemianingTimeBuy)
                {
                    SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Open);
                }
            }

            // Same check for the second chest; with no stored time, its state is left unchanged.
            string preTime1 = SingletonBase<PlayerData>.Instance.GetPreOpneSecondNormalTreasureTime();
            //记录剩余时间
            if (!string.IsNullOrEmpty(preTime1))
            {
                int _nowTime = (int)(DateTime.Now - DateTime.Parse(preTime1, CultureInfo.InvariantCulture)).TotalSeconds;
                if (_nowTime < 0)
                {
                    SingletonBase<PlayerData>.Instance.SetPreOpneSecondNormalTreasureTime(string.Empty);
                    SingletonBase<PlayerData>.Instance.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                }
                else if (_nowTime >= normalTreasureRemainingTime)
                {
                    SingletonBase<PlayerData>.Instance.SetSecondNormalTreasureState(NormalTreasureState.Get);
                }
            }
        }
        else
        {
            SingletonBase<PlayerData>.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
        }

        string preFreeTime = SingletonBase<PlayerData>.Instance.GetPreOpneFreeTreasureTime();
        // With no stored free time the countdown starts fresh, and UpdateFreeTreasureState stamps
        // the current time.
        if (string.IsNullOrEmpty(preFreeTime))
        {
            SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        }
        else
        {
            // For example, a time stored 7 hours ago gives 25200 s, which is at least 21600, so
            // the chest becomes Get; 2 hours leaves the stored state unchanged.
            var freeTime = (int)(DateTime.Now - DateTime.Parse(preFreeTime, CultureInfo.InvariantCulture)).TotalSeconds;
            if (freeTime < 0)
            {
                SingletonBase<PlayerData>.Instance.SetPreOpneFreeTreasureTime(string.Empty);
                SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
            }
            else if (freeTime >= freeTreasureRemainingTime)
            {
                SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.Get);
            }
        }



        // Items are redrawn from the reconciled states before subscribing, so the events only
        // carry later changes.
        UpdateNormalTreasureState(SingletonBase<PlayerData>.Instance.GetNormalTreasureState());
        UpdateSecondNormalTreasureState(SingletonBase<PlayerData>.Instance.GetSecondNormalTreasureState());
        UpdateFreeTreasureState(SingletonBase<PlayerData>.Instance.GetFreeTreasureState());

        NormalTreasureCountChange(SingletonBase<PlayerData>.Instance.GetNormalTreasureCount());
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        InitData();

        // Each subscription here is matched by a removal in HidePanel.
        SingletonBase<PlayerData>.Instance.NormalTreasureStateChangeEvent += UpdateNormalTreasureState;
        SingletonBase<PlayerData>.Instance.SecondNormalTreasureStateChangeEvent += UpdateSecondNormalTreasureState;
        SingletonBase<PlayerData>.Instance.NormalTreasureCountChangeEvent += NormalTreasureCountChange;

        SingletonBase<PlayerData>.Instance.FreeTreasureStateChangeEvent += UpdateFreeTreasureState;

        // Until both guide steps are done, the free and jewel chests and the normal chest button
        // stay hidden, and the pending guide step is shown.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideOpenTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.OpenTreasure);
            FreeTreasureObj.SetActive(false);
            JewelTreasureObj.SetActive(false);
            goNormalTreasureBtn.SetActive(false);
        }
        else if (!SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.NowOpenTreasure);
            FreeTreasureObj.SetActive(false);
            JewelTreasureObj.SetActive(false);
            goNormalTreasureBtn.SetActive(false);
        }
        else
        {
            FreeTreasureObj.SetActive(true);
            JewelTreasureObj.SetActive(true);
            jewelPs.gameObject.SetActive(true);
        }
        ADInterface.Instance.SendPointType(ADPointType.TreasureStart);
    }

    public override void ShowPanelCallBack()
    {
        // The property display is shown before the base callback runs.
        PropertyDisplayPanel.Instance.ShowPanel();
        base.ShowPanelCallBack();
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        AutoGiftCheck.Instance.TreasureGift();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        PropertyDisplayPanel.Instance.HidePanel();
        SingletonBase<PlayerData>.Instance.NormalTreasureStateChangeEvent -= UpdateNormalTreasureState;
        SingletonBase<PlayerData>.Instance.SecondNormalTreasureStateChangeEvent -= UpdateSecondNormalTreasureState;
        SingletonBase<PlayerData>.Instance.FreeTreasureStateChangeEvent -= UpdateFreeTreasureState;
        SingletonBase<PlayerData>.Instance.NormalTreasureCountChangeEvent -= NormalTreasureCountChange;
        freePs.gameObject.SetActive(false);
        jewelPs.gameObject.SetActive(false);
        ADInterface.Instance.SendPointType(ADPointType.TreasureEnd);
    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    public void CloseBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.TreasurePanel);
        // Returns to the main interface only when hiding this panel leaves the panel stack empty.
        if (UIManager.Instance.panelStack.Count == 0)
        {
            UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        }
    }

    public override void Back()
    {
        base.Back();
        CloseBtn();
    }

    #region 水晶宝箱功能

    /// <summary>
    /// 花钻石开宝箱
    /// </summary>
    public void JewelTreasureCostBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        int jewelNum = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        // The jewel chest costs 149 Key props; a short balance opens a gift offer instead of the
        // chest.
        if (jewelNum < jewelTreasureCost)
        {
            SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey);
        }
        else
        {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, jewelTreasureCost);
            // The cost is saved before the winning panel opens.
            SingletonBase<PlayerData>.Instance.SaveData();
            UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
            TreasureWinningPanel.Instance.OpenJewelTreasure();
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ChestPower_Open, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        }
    }

    /// <summary>
    /// 水晶
    /// </summary>
    public void JewelTreasureBtn()
    {
        // Opens the jewel chest with no cost check or deduction.
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();
    }

    #endregion

    #region 免费宝箱功能

    /// <summary>
    /// 免费宝箱功能
    /// </summary>
    public void FreeTreasureBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Clearing the stored time and setting RemianingTime lets the state event, while
        // subscribed, restart a full 21600 s countdown.
        SingletonBase<PlayerData>.Instance.SetPreOpneFreeTreasureTime(String.Empty);
        SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenFreeTreasure();
    }

    #endregion

    #region 普通宝箱功能

    private void NormalTreasureCountChange(int num)
    {
        // Clamps the owned count to 0..4 before it reaches each slot; for example, 6 becomes 4.
        num = Mathf.Clamp(num, 0, maxNormalTreasureCount);
        for (int i = 0; i < maxNormalTreasureCount; i++)
        {
            normalTreasureList[i].SetTreasureState(num);
        }
    }

    private void UpdateNormalTreasureState(NormalTreasureState state)
    {
        // Slot 0 shows the first chest state, and every slot then receives both states.
        normalTreasureList[0].UpdateTreasureState(state);
        NormalTreasureState state2 = SingletonBase<PlayerData>.Instance.GetSecondNormalTreasureState();
        for (int i = 0; i < maxNormalTreasureCount; i++)
        {
            normalTreasureList[i].UpdateTwoTreasureState(state, state2);
        }
    }

    private void UpdateSecondNormalTreasureState(NormalTreasureState state)
    {
        // Slot 1 shows the second chest state, and every slot then receives both states.
        normalTreasureList[1].UpdateTreasureState(state);
        NormalTreasureState state1 = SingletonBase<PlayerData>.Instance.GetNormalTreasureState();

        for (int i = 0; i < maxNormalTreasureCount; i++)
        {
            normalTreasureList[i].UpdateTwoTreasureState(state1, state);
        }
    }

    public void GuideClickNormalTreasure()
    {
        normalTreasureList[0].NormalTreasureBtnOnClick(0);
    }
    #endregion

    #region 免费宝箱功能

    private void UpdateFreeTreasureState(FreeTreasureState state)
    {
        // Only Get and RemianingTime are handled; any other state changes nothing here.
        switch (state)
        {
            case FreeTreasureState.Get:
                freePs.gameObject.SetActive(true);
                freePs.Play();
                goFreeTreasureBtn.SetActive(true);
                freeTreasureRemainingTimeObj.SetActive(false);
                break;
            case FreeTreasureState.RemianingTime:
                freePs.Stop();
                goFreeTreasureBtn.SetActive(false);
                freeTreasureRemainingTimeObj.SetActive(true);
                string preTime = SingletonBase<PlayerData>.Instance.GetPreOpneFreeTreasureTime();
                if (string.IsNullOrEmpty(preTime))
                {
                    // With no stored start, the countdown is the full 21600 s and the current time
                    // is stamped. Otherwise elapsed time is subtracted: a start 2 hours ago leaves
                    // 21600 − 7200 = 14400 s.
                    totalFreeTreasureTime = freeTreasureRemainingTime;
                    SingletonBase<PlayerData>.Instance.SetPreOpneFreeTreasureTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    totalFreeTreasureTime = freeTreasureRemainingTime - (float)(DateTime.Now - DateTime.Parse(preTime, CultureInfo.InvariantCulture)).TotalSeconds;
                }
                bFreeTreasureCountDown = true;
                break;
        }
    }

    void Update()
    {
        var deltaTime = Time.deltaTime;
        // Every normal chest item gets the frame time, whether or not its timer is active.
        for (int i = 0; i < normalTreasureList.Count; i++)
        {
            normalTreasureList[i].UpdateFrame(deltaTime);
        }

        if (bFreeTreasureCountDown)
        {
            UpdateFreeTreasureCountDown(deltaTime);
        }
    }

    private void UpdateFreeTreasureCountDown(float time)
    {
        // The frame after the value falls to zero or below, the countdown ends and the state is
        // set to Get, which fires UpdateFreeTreasureState through the event.
        if (totalFreeTreasureTime > 0)
        {
            totalFreeTreasureTime -= time;
            UpdateCountDown(freeTreasureRemainingTimeText, totalFreeTreasureTime);
            SetFreeTreasureAdvertise();
        }
        else
        {
            bFreeTreasureCountDown = false;
            SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.Get);
        }
    }

    /// <summary>
    /// 更新剩余时间
    /// </summary>
    public void UpdateCountDown(Text text, float time)
    {
        // Truncates to whole seconds; for example, 3725.8 becomes 3725, which is 1 h, 2 min and 5
        // s, shown as "01:02:05".
        int t = (int)time;
        int h = t / 3600;
        int m = (t % 3600) / 60;
        int s = (t % 3600) % 60;
        string hour = h.ToString().PadLeft(2, '0');
        string minute = m.ToString().PadLeft(2, '0');
        string second = s.ToString().PadLeft(2, '0');
        text.text = hour + ":" + minute + ":" + second;
    }

    private void SetFreeTreasureAdvertise()
    {
        if (SingletonBase<PlayerData>.Instance.GetFreeTreasureState() != FreeTreasureState.RemianingTime)
        {
            freeAdvertise.SetActive(false);
        }
        if (isSetFreeTreasureAdvertise)
        {
            return;
        }


        // The ad option only appears once fewer than 10800 s remain.
        if (totalFreeTreasureTime > 10800)
        {
            freeAdvertise.SetActive(false);
            return;
        }
        // With ads switched on, the ad button shows, the timer moves up to (8, -45) and the open
        // button hides. With ads off, the timer and the open button sit at (8, -109).
        bool isAdvertise = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureFree);
        if (isAdvertise)
        {
            isSetFreeTreasureAdvertise = true;
            freeAdvertise.SetActive(true);
            freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -45, 0);
            freeTreasureOpenBtn.SetActive(false);
        }
        else
        {
            freeAdvertise.SetActive(false);
            freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -109, 0);
            freeTreasureOpenBtn.transform.localPosition = new Vector3(8, -109, 0);
        }

    }

    public void FreeTreasureAdvertiseOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureFree, FreeTreasureAdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_ChestFree_Get, AdEventType.Click,
            "state", "Click");
    }

    private void FreeTreasureAdvertiseFinish(bool isSuccess)
    {
        // A failed or skipped ad leaves the countdown and layout as they were.
        if (!isSuccess)
        {
            return;
        }
        freeAdvertise.SetActive(false);
        // Setting Get and then calling FreeTreasureBtn opens the chest at once and restarts the
        // full countdown.
        SingletonBase<PlayerData>.Instance.SetFreeTreasureState(FreeTreasureState.Get);
        isSetFreeTreasureAdvertise = false;
        freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -109, 0);
        FreeTreasureBtn();
    }
    #endregion

    #region 概率得奖界面
    /// <summary>
    /// 普通宝箱获得概率奖励
    /// </summary>
    public void NormalTreasureProbabilityBtnOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // InitData runs before ShowPanel, so the panel opens on the chosen chest's view.
        TreasureProbabilityPanel.Instance.InitData(TreasureType.Normal);
        UIManager.Instance.ShowPanel(PanelType.TreasureProbabilityPanel);
    }
    /// <summary>
    /// 免费宝箱获得概率奖励
    /// </summary>
    public void FreeTreasureProbabilityPanelBtnOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        TreasureProbabilityPanel.Instance.InitData(TreasureType.Free);
        UIManager.Instance.ShowPanel(PanelType.TreasureProbabilityPanel);
    }
    /// <summary>
    /// 水晶宝箱得概率奖励
    /// </summary>
    public void JewelTreasureProbabilityPanelBtnOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        TreasureProbabilityPanel.Instance.InitData(TreasureType.Jewel);
        UIManager.Instance.ShowPanel(PanelType.TreasureProbabilityPanel);
    }
    #endregion
}
