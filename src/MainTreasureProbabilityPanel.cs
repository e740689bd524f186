/*
 * Runs a chest detail panel through a chest's life: buying it, unlocking it, waiting out a timed
 * countdown, opening it early with an ad or keys, and collecting it. InitData picks the title, art
 * and cost text from the chest's itemId (1 or 7, with the Buy state using the itemId 1 layout). It
 * then calls Refresh, which hides every state group and shows the one for data.state. While the
 * state is RemianingTimeBuy, LateUpdate recomputes the remaining seconds each frame from the
 * stored start time and switches the chest to Get when they run out. Button handlers change props
 * or itemId first, then call ChangeState, which refreshes this panel and saves both treasure and
 * player data.
 */
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 宝箱概率面板
/// </summary>
public class MainTreasureProbabilityPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel. OnTreasureClick fills and shows the panel through it, so InitPanel must
    /// run before that handler is used.
    /// </summary>
    public static MainTreasureProbabilityPanel Instance;

    /// <summary>
    /// Chest art groups. InitData turns on goNormalTreasure or goJewelTreasure and keeps
    /// goFreeTreasure off.
    /// </summary>
    public GameObject goNormalTreasure;
    public GameObject goFreeTreasure;
    public GameObject goJewelTreasure;

    public Text goTitleText;
    /// <summary>
    /// getGo, unLockGo, lockGo, RemainingTimeGo and buyGo are the per-state groups. Refresh hides
    /// all of them, then turns on the one that matches data.state.
    /// </summary>
    public GameObject getGo;
    public GameObject bgLighting;
    public Image get_treasureImg;


    public GameObject unLockGo;
    public GameObject unLockBtn; //解锁按钮
    public GameObject adUnlockBtn;
    public Image unLock_treasureImg;
    public Text unLockTimeTxt;


    public GameObject lockGo;
    public Image lock_treasureImg;

    public GameObject RemainingTimeGo;
    public Text TimeTxt;
    public GameObject adOpenBtn;
    public GameObject buyOpenBtn;
    public Image remainingTime_treasureImg;
    public Text openCostTxt;


    public GameObject buyGo;
    public GameObject adBuyBtn;
    public GameObject buyBtn;
    public Image buy_treasureImg;

    /// <summary>
    /// 当前激活宝箱数据
    /// </summary>
    public MainTreasureItemData data;
    /// <summary>
    /// Seconds left on the running countdown. It is set on entering the timed state and recomputed
    /// every frame from openTimeStr. A value of zero or less makes the next frame switch the chest
    /// to Get.
    /// </summary>
    public float totalNormalTreasureTime;




    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public void InitData(MainTreasureItemData data)
    {
        this.data = data;

        //普通宝箱
        if (data.itemId == 1 || this.data.state == MainTreasureState.Buy)
        {
            // A chest in the Buy state takes this layout whatever its itemId, and the buy handlers
            // set itemId to 1 anyway. For an itemId other than 1 or 7 outside Buy, the title and
            // texts keep whatever they showed before.
            goTitleText.text = "普通宝箱";
            goNormalTreasure.SetActive(true);
            goFreeTreasure.SetActive(false);
            goJewelTreasure.SetActive(false);
            unLockTimeTxt.text = "3小时";
            // The cost text is read from MainTresaure on each InitData, so a changed cost appears
            // the next time the panel is filled.
            openCostTxt.text = MainTresaure.nowOpenCost.ToString();
        }
        //能源宝箱
        else if (data.itemId == 7)
        {
            goTitleText.text = "能量宝箱";
            goNormalTreasure.SetActive(false);
            goFreeTreasure.SetActive(false);
            goJewelTreasure.SetActive(true);
            unLockTimeTxt.text = "6小时";
            openCostTxt.text = MainTresaure.engryOpenCost.ToString();
        }

        // Refresh reads this.data, so it must run after the assignment above.
        Refresh();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        //播放动画
        UIDotweenEffect[] dotweenList = transform.GetComponentsInChildren<UIDotweenEffect>();
        // The animations replay on each refresh only while the panel is on top: a replay during
        // its hide would stop the hide.
        if (UIManager.Instance.CurrentPanelType == PanelType.MainTreasureProbabilityPanel)
        {
            for (int i = 0; i < dotweenList.Length; i++)
                dotweenList[i].refreshEffect = true;
        }


        //initilaize data
        getGo.SetActive(false);

        // Every group and button starts hidden, so nothing from the previous state survives a
        // switch. The None state therefore shows an empty panel.
        unLockGo.SetActive(false);
        unLockBtn.SetActive(false);
        adUnlockBtn.SetActive(false);

        lockGo.SetActive(false);

        RemainingTimeGo.SetActive(false);
        adOpenBtn.SetActive(false);
        buyOpenBtn.SetActive(false);

        buyGo.SetActive(false);
        adBuyBtn.SetActive(false);
        buyBtn.SetActive(false);


        switch (data.state)
        {
            case MainTreasureState.Buy:
                {
                    buyGo.SetActive(true);

                    // The ad switch decides which single buy button appears: the ad button when
                    // the switch is on, the energy button when it is off.
                    bool adActive = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.treasureBuy);
                    adBuyBtn.SetActive(adActive);
                    buyBtn.SetActive(!adActive);
                    // Logs a Show ad event. SendEvent only records it for Buy when the same ad
                    // switch is on.
                    SendEvent(AdEventType.Show);
                }
                break;
            case MainTreasureState.Get:
                {
                    UpdateGetGo();
                }
                break;
            case MainTreasureState.None:
                break;
            case MainTreasureState.Open:
                {
                    UpdateOpenGo();
                }
                break;
            case MainTreasureState.RemianingTimeBuy:
                {
                    UpdateRemainingTimeGo();
                    SendEvent(AdEventType.Show);
                }
                break;
        }




    }


    /// <summary>
    /// Unity calls this every frame. Before InitData, data is null and nothing happens.
    /// </summary>
    public void LateUpdate()
    {
        if (data == null)
            return;
        if (data.state == MainTreasureState.RemianingTimeBuy)
        {
            // The remaining time is derived from wall-clock time, not from summed frame deltas, so
            // time that passes while this component is not updating still counts.
            UpdateNormalTreasureCountDown(Time.deltaTime);
        }
    }

    void UpdateNormalTreasureCountDown(float time)
    {
        // Example: with a base of 10800 seconds and 600 seconds since openTimeStr, the value
        // becomes 10200 and the text shows 02:50:00. Once a recompute gives zero or less, the next
        // frame takes the else branch.
        if (totalNormalTreasureTime > 0)
        {
            //3小时倒计时
            if (data.itemId == 1)
            {
                totalNormalTreasureTime = MainTresaure.normalTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(data.openTimeStr, CultureInfo.InvariantCulture)).TotalSeconds;
            }
            //6小时倒计时
            else if (data.itemId == 7)
            {
                totalNormalTreasureTime = MainTresaure.engryTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(data.openTimeStr, CultureInfo.InvariantCulture)).TotalSeconds;
            }
            UpdateCountDown(TimeTxt, totalNormalTreasureTime);
        }
        else
        {
            // Clearing openTimeStr lets the next entry into the timed state stamp a new start
            // time. Refresh then shows the collect group.
            data.state = MainTreasureState.Get;
            data.openTimeStr = string.Empty;
            Refresh();
        }
    }


    /// <summary>
    /// Shows the countdown group and sets totalNormalTreasureTime. On first entry it is the full
    /// duration; after that it is the duration minus the seconds elapsed since openTimeStr.
    /// </summary>
    void UpdateRemainingTimeGo()
    {
        RemainingTimeGo.SetActive(true);

        if (string.IsNullOrEmpty(data.openTimeStr))
        {
            if (data.itemId == 1)
                totalNormalTreasureTime = MainTresaure.normalTreasureRemainingTime;
            else if (data.itemId == 7)
                totalNormalTreasureTime = MainTresaure.engryTreasureRemainingTime;

            // This is the first entry into the timed state, so the start time is stored here. It
            // is later read back with DateTime.Parse, so both use the invariant culture.
            data.openTimeStr = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            if (data.itemId == 1)
                totalNormalTreasureTime = MainTresaure.normalTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(data.openTimeStr, CultureInfo.InvariantCulture)).TotalSeconds;
            else if (data.itemId == 7)
                totalNormalTreasureTime = MainTresaure.engryTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(data.openTimeStr, CultureInfo.InvariantCulture)).TotalSeconds;
        }

        // New players see the key button. For everyone else, the treasureNormal ad switch picks
        // the ad button or the key button, so one open button is shown.
        if (SingletonBase<PlayerData>.Instance.GetIsNewPlayer())
        {
            buyOpenBtn.SetActive(true);
        }
        else
        {
            bool adActive = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.treasureNormal);
            adOpenBtn.SetActive(adActive);
            buyOpenBtn.SetActive(!adActive);
        }

    }


    /// <summary>
    /// Chooses the unlock view from MainTresaure's GetRemainingTimeCount: 0 shows the direct unlock
    /// button, 1 the ad unlock button, and 2 the locked group. Any other value leaves all three
    /// hidden, as Refresh left them.
    /// </summary>
    void UpdateOpenGo()
    {
        int remainingTimeCount = MainTresaure.Instance.GetRemainingTimeCount();
        switch (remainingTimeCount)
        {
            //未解锁
            case 0:
                {
                    unLockBtn.SetActive(true);
                    unLockGo.SetActive(true);

                }
                break;
            //广告解锁
            case 1:
                {
                    adUnlockBtn.SetActive(true);
                    unLockGo.SetActive(true);
                }
                break;
            case 2:
                {
                    lockGo.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Shows the collect group for either chest kind.
    /// </summary>
    void UpdateGetGo()
    {
        getGo.SetActive(true);
        //普通宝箱
        if (data.itemId == 1)
        {

        }
        else if (data.itemId == 7)
        {

        }
    }


    /// <summary>
    /// Splits whole seconds into zero-padded hours, minutes and seconds; the int cast drops the
    /// fraction. Example: 3725.9 becomes 3725, so h = 1, m = 125 / 60 = 2 and s = 5, shown as
    /// 01:02:05. Hours do not wrap, so 360000 seconds shows 100:00:00.
    /// </summary>
    public void UpdateCountDown(Text text, float time)
    {
        int _time = (int)time;
        int h = _time / 3600;
        int m = (_time % 3600) / 60;
        int s = (_time % 3600) % 60;


        string hStr = h.ToString().PadLeft(2, '0');
        string mStr = m.ToString().PadLeft(2, '0');
        string sStr = s.ToString().PadLeft(2, '0');
        TimeTxt.text = string.Format("{0}:{1}:{2}", hStr, mStr, sStr);
    }


    #region 按钮点击事件
    /// <summary>
    /// 点击宝箱按钮
    /// </summary>
    public void OnTreasureClick()
    {
        // Fills the shared instance with this panel's data before showing it, so Refresh runs with
        // the current state.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Instance.InitData(data);
        UIManager.Instance.ShowPanel(PanelType.MainTreasureProbabilityPanel);
    }

    /// <summary>
    /// 领取按钮
    /// </summary>
    public void OnGetClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.MainTreasureProbabilityPanel);
        // The chest returns to None and is saved before the reward panel opens.
        ChangeState(MainTreasureState.None);
        UIManager.Instance.ShowPanel(PanelType.MainTreasureWinningPanel);
        //普通宝箱
        if (data.itemId == 1)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open, "type", "达到时间打开");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open_time, "type", "达到时间打开");


            // true marks the timed open. The ad and key handlers pass false.
            MainTreasureWinningPanel.Instance.OpenNormalTreasure(true);
        }
        //能源宝箱
        else if (data.itemId == 7)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open, "type", "达到时间打开");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open_time, "type", "达到时间打开");
            MainTreasureWinningPanel.Instance.OpenJewelTreasure();
        }
        // Logged for every collected chest, tagged with the player's score multiple.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    /// <summary>
    /// 广告立即打开按钮
    /// </summary>
    public void OnAdOpenClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.MainTreasureProbabilityPanel);
        // The panel hides before the ad plays. When the ad fails, the callback changes nothing and
        // the chest stays in its timed state.
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureNormal, (isSuccess) =>
        {
            if (!isSuccess)
            {
                return;
            }

            // Cleared so a later countdown for this slot stamps a fresh start time in
            // UpdateRemainingTimeGo.
            data.openTimeStr = string.Empty;
            ChangeState(MainTreasureState.None);
            UIManager.Instance.ShowPanel(PanelType.MainTreasureWinningPanel);
            //普通宝箱
            if (data.itemId == 1)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open, "type", "广告立即打开");
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open_AD, "type", "广告立即打开");

                MainTreasureWinningPanel.Instance.OpenNormalTreasure(false);
            }
            //能源宝箱
            else if (data.itemId == 7)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open, "type", "广告立即打开");
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open_AD, "type", "广告立即打开");
                MainTreasureWinningPanel.Instance.OpenJewelTreasure();
            }
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_OpenNow, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        });

        // Logged on the click, right after the ad is requested, whatever the ad's result.
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Open, AdEventType.Click, "state", "Click");
    }

    /// <summary>
    /// 钥匙立即打开按钮
    /// </summary>
    public void OnBuyOpenClick()
    {

        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.MainTreasureProbabilityPanel);
        //钥匙消耗
        int keyCount = MainTresaure.nowOpenCost;
        //能源宝箱
        if (data.itemId == 7)
            keyCount = MainTresaure.engryOpenCost;
        // Normal chests cost nowOpenCost keys and power chests cost engryOpenCost. When the player
        // is short, they are sent to a key source and the chest is left unchanged, although this
        // panel is already hidden.
        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) < keyCount)
        {
            // With fewer than 10 key ads watched and the getKey ad switch on, the ad-based
            // PropNotEnoughPanel is offered. Otherwise a key gift is shown.
            if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10 && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getKey))
            {

                PropNotEnoughPanel.Instance.InitData(PropType.Key);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);

            }
            else
            {
                SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
            }

            return;
        }


        //扣除钥匙
        SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, keyCount);
        // The key deduction is saved at once. ChangeState below saves player data again along with
        // the treasure data.
        SingletonBase<PlayerData>.Instance.SaveData();

        //开启宝箱
        data.openTimeStr = string.Empty;
        ChangeState(MainTreasureState.None);
        UIManager.Instance.ShowPanel(PanelType.MainTreasureWinningPanel);
        //普通宝箱
        if (data.itemId == 1)
        {
            // For normal chests, the per-chest events and Chest_OpenNow are sent only once the
            // character-upgrade guide state is set. Power chest per-chest events are sent
            // regardless.
            if (SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open, "type", "消耗导弹立即打开");
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NormalChest_Open_daodan, "type", "消耗导弹立即打开");
            }
            MainTreasureWinningPanel.Instance.OpenNormalTreasure(false);
        }
        //能源宝箱
        else if (data.itemId == 7)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open, "type", "消耗导弹立即打开");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PowerChest_Open_daodan, "type", "消耗导弹立即打开");
            MainTreasureWinningPanel.Instance.OpenJewelTreasure();
        }

        if (SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_OpenNow, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        }

    }


    /// <summary>
    /// After a successful ad, ChangeState to RemianingTimeBuy unlocks the chest and starts its
    /// countdown. A failed ad changes nothing.
    /// </summary>
    public void OnAdUnlockClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_OpenSecondTreasure, AdEventType.Click, "state", "Click");
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adOpenSecondTreasure, (result) =>
        {
            if (result)
            {
                string name = string.Empty;
                if (data.itemId == 1)
                    name = "普通宝箱";
                else if (data.itemId == 7)
                    name = "能源宝箱";

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_unlock, "name", name);

                ChangeState(MainTreasureState.RemianingTimeBuy);
                // The number field records MainTresaure's chest count at the moment of unlock.
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_UnlockSecondChest, "number", MainTresaure.Instance.GetTreasureCount().ToString(), "name", name);
            }
        });
    }

    public void OnUnlockClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // The Chest_unlock event is sent only once the open-treasure guide state is set, but the
        // state change below happens either way.
        if (SingletonBase<PlayerData>.Instance.GetUIGuideOpenTreasureState())
        {
            if (data.itemId == 1)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_unlock, "name", "普通宝箱");
            }
            else if (data.itemId == 7)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_unlock, "name", "能源宝箱");
            }
        }

        ChangeState(MainTreasureState.RemianingTimeBuy);
    }

    /// <summary>
    /// 广告获得
    /// </summary>
    public void OnAdBuyClick()
    {
        // On a successful ad, the chest becomes a normal chest (itemId 1) in the Open state.
        // itemId is set before ChangeState, so both the refreshed panel and the saved data use it.
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureBuy, (isSuccess) =>
        {
            if (!isSuccess)
            {
                return;
            }

            data.itemId = 1;
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Get, "type", "广告获得");
            ChangeState(MainTreasureState.Open);
        });

        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Buy, AdEventType.Click, "state", "Click");
    }

    /// <summary>
    /// 能源石购买
    /// </summary>
    public void OnBuyClick()
    {
        int energyNum = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy);
        // Energy is checked against buyTreasureCost. When the player is short, the panel closes
        // and the limited-time gift is shown instead, with nothing deducted.
        if (energyNum < MainTresaure.buyTreasureCost)
        {
            UIManager.Instance.HidePanel(PanelType.MainTreasureProbabilityPanel);
            SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.LimitedTimeGift, null);
            return;
        }

        // Energy is deducted before ChangeState, so ChangeState's player-data save includes it.
        SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Energy, MainTresaure.buyTreasureCost);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Get, "type", "能源石购买");
        data.itemId = 1;
        ChangeState(MainTreasureState.Open);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Buy, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }
    #endregion

    /// <summary>
    /// Treasure data is saved after this panel's refresh, which stamps a countdown's start time,
    /// and player data is saved last. Callers change props or itemId first, so that change is
    /// included in the final save.
    /// </summary>
    public void ChangeState(MainTreasureState state)
    {
        data.state = state;
        Refresh();
        MainTresaure.Instance.SaveData();
        MainTresaure.Instance.Refresh();
        SingletonBase<PlayerData>.Instance.SaveData();
    }


    public override void ShowPanel()
    {
        // Showing and hiding this panel send the MainTreasureStart and MainTreasureEnd ad points.
        base.ShowPanel();
        //广告开启
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MainTreasureStart);
    }

    void SendEvent(AdEventType state)
    {
        // Logs ad Show or Close events for the state's ad button: for Buy only when the
        // treasureBuy ad switch is on, for RemianingTimeBuy always, and for other states not at
        // all.
        switch (data.state)
        {
            case MainTreasureState.Buy:
                {
                    bool adActive = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.treasureBuy);
                    if (adActive)
                        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Buy, state, "state", state.ToString());
                }
                break;
            case MainTreasureState.RemianingTimeBuy:
                {
                    CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Open, state, "state", state.ToString());
                }
                break;
        }
    }


    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();
        // Guide steps run in order: QuickOpenTreasure until the open-treasure guide is done, then
        // NowOpenTreasure until that one is done, then none.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideOpenTreasureState())
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.QuickOpenTreasure);
        }
        else if (!SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
        {
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.NowOpenTreasure);
        }
    }

    public override void HidePanel()
    {
        base.HidePanel();
        //广告关闭
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MainTreasureEnd);
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MainTreasureProbabilityPanel);
        // Close is logged after hiding, using the chest's current state.
        SendEvent(AdEventType.Close);
    }

    public override void Back()
    {
        // Runs the base back handling, then this panel's HidePanel, which sends the
        // MainTreasureEnd ad point.
        base.Back();
        HidePanel();
    }
}
