/*
 * Drives one chest slot of the treasure panel, picked by index. Slots 0 and 1 each follow their
 * own saved NormalTreasureState, while slots 2 and 3 are shown only from the saved chest count.
 * SetTreasureState and UpdateTreasureState switch the slot's buttons and icons, resume a countdown
 * from a saved start time, and shake a ready chest. UpdateFrame, fed a frame delta, runs that
 * countdown, which sets the saved state to Get when it runs out. Click handlers spend Energy to
 * buy a chest, spend Key to open a timing chest early, or start a timer, asking for an ad when the
 * other of the first two slots is already busy. Ad callbacks either add a chest or mark the slot
 * Get and replay the click to open it.
 */
using System;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TreasureItem : MonoBehaviour
{
    public TreasurePanel treasurePanel;
    public ParticleSystem normalPs;
    public GameObject openBtn;
    public GameObject normalTreasureRemainingTiamObj;
    public GameObject normalOpenObj;
    public GameObject normalBuyObj;
    public GameObject normalBuyOpenObj;
    public GameObject normalGetObj;
    public GameObject normalTreasureIcon;
    public GameObject probabilityBtn;
    public Text normalTreasureRemainingTimeText;
    public Text normalTreasureBuyGetText;
    public Text normalTreasureBuyOpenText;
    public float totalNormalTreasureTime;
    public GameObject adToBuyBtn;
    public GameObject adToOpenBtn;
    public GameObject openText;
    public GameObject adOpenTwoIcon;
    /// <summary>
    /// 0 and 1 select the first and second saved chest states; 2 and 3 take their own branches in
    /// SetTreasureState and NormalTreasureBtnOnClick.
    /// </summary>
    int index;
    /// <summary>
    /// Set when UpdateTreasureState enters RemianingTimeBuy; cleared when the timer runs out or the
    /// chest is opened.
    /// </summary>
    bool bNormalTreasureCountDown = false;
    /// <summary>
    /// Latches once the ad-to-open button has been shown, so later ticks stop re-evaluating it;
    /// cleared after a successful ad.
    /// </summary>
    bool isSetNormalTreasureAdvertise = false;

    /// <summary>
    /// Key cost to open a timing chest early, also written to the buy-open label.
    /// </summary>
    const int NormalTreasureUseSharpenersNum = 36;
    /// <summary>
    /// Energy cost of buying one chest, also written to the buy label.
    /// </summary>
    const int NormalTreasureUseEnergyNum = 2000;
    /// <summary>
    /// Full timer in seconds; the ad-to-open button is considered only once at most half of it,
    /// 5400 s, remains.
    /// </summary>
    const float NormalTreasureRemainingTime = 10800f;

    public void Init(int index)
    {
        this.index = index;
        normalTreasureBuyOpenText.text = NormalTreasureUseSharpenersNum.ToString();
        normalTreasureBuyGetText.text = NormalTreasureUseEnergyNum.ToString();
    }

    public void SetTreasureState(int treasureNum)
    {
        // Icons show on slots below the count, so a count of 3 lights slots 0 to 2. Slots 0 and 1
        // also show the icon while in Get, whatever the count.
        normalTreasureIcon.SetActive(index < treasureNum);
        if (index == 0 && PlayerData.Instance.GetNormalTreasureState() == NormalTreasureState.Get)
        {
            normalTreasureIcon.SetActive(true);
        }
        else if (index == 1 && PlayerData.Instance.GetSecondNormalTreasureState() == NormalTreasureState.Get)
        {
            normalTreasureIcon.SetActive(true);
        }
        // Buttons reach one slot further than icons: with a count of 3, slot 3 gets buttons as the
        // next chest to buy.
        probabilityBtn.SetActive(index <= treasureNum);
        openBtn.SetActive(index <= treasureNum);
        // Slots 2 and 3 have no saved state. The slot equal to the count is the next purchase and
        // shows either the ad-buy button alone or the Energy buy prompt. A slot below the count
        // shows the open prompt. Slots above the count keep their previous objects, with buttons
        // hidden.
        if (index == 2 || index == 3)
        {
            if (treasureNum == index)
            {
                bool isOpenBuyNormalTreasureMode = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureBuy);
                adToBuyBtn.SetActive(isOpenBuyNormalTreasureMode);
                if (isOpenBuyNormalTreasureMode)
                {
                    normalOpenObj.SetActive(false);
                    normalBuyObj.SetActive(false);
                    normalBuyOpenObj.SetActive(false);
                    normalGetObj.SetActive(false);
                }
                else
                {
                    normalOpenObj.SetActive(false);
                    normalBuyObj.SetActive(true);
                    normalBuyOpenObj.SetActive(false);
                    normalGetObj.SetActive(false);
                }
            }
            else if (treasureNum > index)
            {
                adToBuyBtn.SetActive(false);
                normalOpenObj.SetActive(true);
                normalBuyObj.SetActive(false);
                normalBuyOpenObj.SetActive(false);
                normalGetObj.SetActive(false);
            }
        }
    }

    public void UpdateFrame(float dt)
    {
        if (bNormalTreasureCountDown)
        {
            UpdateNormalTreasureCountDown(dt);
        }
    }

    /// <summary>
    /// time is the frame delta. While time remains, it is reduced and pushed to the label. The tick
    /// after it reaches zero or below stops the countdown and sets the saved state to Get: slot 1
    /// writes the second state, and every other slot writes the first.
    /// </summary>
    void UpdateNormalTreasureCountDown(float time)
    {
        if (totalNormalTreasureTime > 0)
        {
            totalNormalTreasureTime -= time;
            treasurePanel.UpdateCountDown(normalTreasureRemainingTimeText, totalNormalTreasureTime);
            // Rechecked every tick so the ad button can appear as soon as the halfway mark passes.
            SetNormalTreasureAdvertise();
        }
        else
        {
            bNormalTreasureCountDown = false;
            if (index == 1)
            {
                PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.Get);
            }
            else
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Get);
            }
        }
    }

    public void UpdateTwoTreasureState(NormalTreasureState oneState, NormalTreasureState secondState)
    {
        // A slot counts as busy while it is timing or ready.
        bool stateOne = oneState == NormalTreasureState.RemianingTimeBuy || oneState == NormalTreasureState.Get;
        bool stateSecond = secondState == NormalTreasureState.RemianingTimeBuy || secondState == NormalTreasureState.Get;
        bool isHasOnePanel = stateOne || stateSecond;
        // When either of the first two slots is busy and the adOpenSecondTreasure switch is on,
        // the ad icon shows and the open label moves 27 units left; otherwise the label sits at x
        // 0.
        if (isHasOnePanel && AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.adOpenSecondTreasure))
        {
            adOpenTwoIcon.SetActive(true);
            openText.transform.localPosition = new Vector3(-27, 9, 0);
        }
        else
        {
            adOpenTwoIcon.SetActive(false);
            openText.transform.localPosition = new Vector3(0, 9, 0);
        }
    }

    public void UpdateTreasureState(NormalTreasureState state)
    {
        Debug.Log(index + " " + state);
        // Buy, Open and Get each show exactly one of these objects. RemianingTimeBuy shows two:
        // the timer and the buy-open prompt.
        normalTreasureRemainingTiamObj.SetActive(SetNormalTreasureRemainingTiamObjActive(state));
        normalOpenObj.SetActive(SetNormalOpenObjActive(state));
        normalBuyObj.SetActive(SetNormalBuyObjActive(state));
        normalBuyOpenObj.SetActive(SetNormalBuyOpenObjActive(state));
        normalGetObj.SetActive(SetNormalGetObjActive(state));

        if (state == NormalTreasureState.RemianingTimeBuy)
        {
            if (index == 0)
            {
                string remainingTimePreTime = PlayerData.Instance.GetPreOpneNormalTreasureTime();
                //第一次展示
                if (string.IsNullOrEmpty(remainingTimePreTime))
                {
                    totalNormalTreasureTime = NormalTreasureRemainingTime;
                    PlayerData.Instance.SetPreOpneNormalTreasureTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // The timer resumes from the saved start. Example: a start 3600 s ago leaves
                    // 10800 - 3600 = 7200 s. After more than 10800 s the value is negative, so the
                    // first tick sets the state to Get.
                    totalNormalTreasureTime = NormalTreasureRemainingTime - (float)(DateTime.Now - DateTime.Parse(remainingTimePreTime, CultureInfo.InvariantCulture)).TotalSeconds;
                }
            }

            if (index == 1)
            {
                string remainingTimePreTime = PlayerData.Instance.GetPreOpneSecondNormalTreasureTime();
                //第一次展示
                if (string.IsNullOrEmpty(remainingTimePreTime))
                {
                    totalNormalTreasureTime = NormalTreasureRemainingTime;
                    PlayerData.Instance.SetPreOpneSecondNormalTreasureTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    totalNormalTreasureTime = NormalTreasureRemainingTime - (float)(DateTime.Now - DateTime.Parse(remainingTimePreTime, CultureInfo.InvariantCulture)).TotalSeconds;
                }
            }

            bNormalTreasureCountDown = true;
        }
        // The shake tween carries this component's instance id. Killing that id first stops any
        // earlier loop before the rotation is zeroed and a new loop may start.
        DOTween.Kill(GetInstanceID());
        normalTreasureIcon.transform.localEulerAngles = Vector3.zero;
        if (state == NormalTreasureState.Get)
        {
            normalPs.gameObject.SetActive(true);
            normalPs.Play();
            Sequence s = DOTween.Sequence();
            // A 0.2 s punch of 15 degrees on z, then a pause of 0.8 to 1.6 s, repeated without end
            // in yoyo mode. The random pause is drawn once here, so every loop of one chest waits
            // the same time.
            s.Append(normalTreasureIcon.transform.DOPunchRotation(new Vector3(0, 0, 15), 0.2f, 100));
            s.AppendInterval(0.8f + UnityEngine.Random.Range(0f, 0.8f));
            s.SetLoops(-1, LoopType.Yoyo);
            s.Play();
            s.SetId(GetInstanceID());
        }
        else
        {
            normalPs.Stop();
        }

        // Runs last so it can hide the buy prompt that the predicates above just turned on.
        SetBuyTreasureAdvertise(state);
    }


    bool SetNormalTreasureRemainingTiamObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
            default:
                return false;
        }
    }

    bool SetNormalOpenObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Open:
                return true;
            case NormalTreasureState.Buy:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
            default:
                return false;
        }
    }

    bool SetNormalBuyObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
                return true;
            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
            default:
                return false;
        }
    }

    bool SetNormalBuyOpenObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
            default:
                return false;
        }
    }

    bool SetNormalGetObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
                return false;
            case NormalTreasureState.Get:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Called on every countdown tick. It first hides the ad button for slot 0 or 1 once that
    /// slot's saved state has left RemianingTimeBuy. New players and an already-latched button stop
    /// there. At 6000 s left the button stays hidden; at 5000 s it follows the treasureNormal
    /// switch, and when shown it replaces the buy-open prompt and latches.
    /// </summary>
    void SetNormalTreasureAdvertise()
    {
        if (index == 0)
        {
            if (PlayerData.Instance.GetNormalTreasureState() != NormalTreasureState.RemianingTimeBuy)
            {
                adToOpenBtn.SetActive(false);
            }
        }
        else if (index == 1)
        {
            if (PlayerData.Instance.GetSecondNormalTreasureState() != NormalTreasureState.RemianingTimeBuy)
            {
                adToOpenBtn.SetActive(false);
            }
        }
        //新用户不投放
        if (PlayerData.Instance.GetIsNewPlayer())
        {
            return;
        }

        if (isSetNormalTreasureAdvertise)
        {
            return;
        }
        if (totalNormalTreasureTime > NormalTreasureRemainingTime / 2)
        {
            adToOpenBtn.SetActive(false);
            return;
        }

        bool isOpenAdOpenNormalTreasure = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureNormal);
        adToOpenBtn.SetActive(isOpenAdOpenNormalTreasure);
        if (isOpenAdOpenNormalTreasure)
        {
            isSetNormalTreasureAdvertise = true;
            normalBuyOpenObj.SetActive(false);
        }
    }

    /// <summary>
    /// Only the Buy state can show the ad-buy button; when the treasureBuy switch is on, it
    /// replaces the Energy buy prompt.
    /// </summary>
    void SetBuyTreasureAdvertise(NormalTreasureState state)
    {
        if (state != NormalTreasureState.Buy)
        {
            adToBuyBtn.SetActive(false);
            return;
        }
        bool isOpenBuyNormalTreasureMode = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureBuy);
        adToBuyBtn.SetActive(isOpenBuyNormalTreasureMode);
        if (isOpenBuyNormalTreasureMode)
        {
            normalBuyObj.SetActive(false);
        }
    }

    public void NormalTreasureBtnOnClick(int index)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // For slots 2 and 3, clicking the slot that holds the newest chest (count - 1) tries to
        // start its timer through ClickOtherCheck. Clicking any other slot buys with Energy unless
        // the count is already TreasurePanel.maxNormalTreasureCount. Example: with count 3, slot 2
        // goes to ClickOtherCheck and slot 3 buys.
        if (this.index == 2 || this.index == 3)
        {
            int treasureNum = PlayerData.Instance.GetNormalTreasureCount();
            if (this.index == treasureNum - 1)
            {
                ClickOtherCheck();
            }
            else if (treasureNum != TreasurePanel.maxNormalTreasureCount)
            {
                int energyNum = PlayerData.Instance.GetPropNum(PropType.Energy);
                if (energyNum < NormalTreasureUseEnergyNum)
                {
                    PropNotEnoughGift.Instance.ShowGift(PayType.LimitedTimeGift, null);
                    return;
                }
                SuccessBuyNormalTreasure();
            }
            else
            {
                ClickOtherCheck();
            }
            return;
        }
        // Slots 0 and 1 act on their own saved state.
        NormalTreasureState state = NormalTreasureState.Buy;
        if (this.index == 0)
        {
            state = PlayerData.Instance.GetNormalTreasureState();
        }
        else if (this.index == 1)
        {
            state = PlayerData.Instance.GetSecondNormalTreasureState();
        }
        if (state == NormalTreasureState.Buy)
        {
            // Short of 2000 Energy, the limited-time gift is offered and nothing is spent.
            int energyNum = PlayerData.Instance.GetPropNum(PropType.Energy);
            if (energyNum < NormalTreasureUseEnergyNum)
            {
                PropNotEnoughGift.Instance.ShowGift(PayType.LimitedTimeGift, null);
                return;
            }
            SuccessBuyNormalTreasure();
        }
        else if (state == NormalTreasureState.Open)
        {
            // Open starts this slot's timer directly when the other of the first two slots is
            // idle. When the other is timing or ready, a completed adOpenSecondTreasure ad is
            // needed; a failed ad leaves the state as Open.
            if (this.index == 0)
            {
                NormalTreasureState treasureStateSec = PlayerData.Instance.GetSecondNormalTreasureState();
                bool isHasSecondPanel = treasureStateSec == NormalTreasureState.RemianingTimeBuy || treasureStateSec == NormalTreasureState.Get;
                if (!isHasSecondPanel)
                {
                    PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                }
                else
                {
                    AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adOpenSecondTreasure, (bool result) =>
                    {
                        if (result)
                        {
                            PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                        }
                    });
                }
            }
            else if (this.index == 1)
            {
                NormalTreasureState treasureStateSec = PlayerData.Instance.GetNormalTreasureState();
                bool isHasSecondPanel = treasureStateSec == NormalTreasureState.RemianingTimeBuy || treasureStateSec == NormalTreasureState.Get;
                if (!isHasSecondPanel)
                {
                    PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                }
                else
                {
                    AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adOpenSecondTreasure, (bool result) =>
                    {
                        if (result)
                        {
                            PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                        }
                    });
                }
            }
        }
        else if (state == NormalTreasureState.RemianingTimeBuy || state == NormalTreasureState.Get)
        {
            if (state == NormalTreasureState.RemianingTimeBuy)
            {
                // Opening early costs 36 Key, which is taken and saved before the winning panel
                // opens with false. A ready chest in Get opens with true and costs nothing.
                if (PlayerData.Instance.GetPropNum(PropType.Key) < NormalTreasureUseSharpenersNum)
                {
                    PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
                    return;
                }
                PlayerData.Instance.ReducePropNum(PropType.Key, NormalTreasureUseSharpenersNum);
                PlayerData.Instance.SaveData();
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                TreasureWinningPanel.Instance.OpenNormalTreasure(false);

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_OpenNow, "Level", PlayerData.Instance.GetScoreMultiple().ToString());

            }
            else
            {
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                TreasureWinningPanel.Instance.OpenNormalTreasure(true);

                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open, "Level", PlayerData.Instance.GetScoreMultiple().ToString());
            }
            // After either kind of opening, the countdown stops and the saved start time is
            // cleared, so the next timer starts from a full 10800 s.
            bNormalTreasureCountDown = false;
            if (this.index == 0)
            {
                PlayerData.Instance.SetPreOpneNormalTreasureTime(string.Empty);
                PlayerData.Instance.AddNormalTreasureCount(-1);
                // The count is lowered first and then re-read. With 2 or more chests left the slot
                // goes back to Open, otherwise to Buy. Example: 3 becomes 2, so Open; 2 becomes 1,
                // so Buy.
                if (PlayerData.Instance.GetNormalTreasureCount() >= 2)
                {
                    PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Open);
                }
                else
                {
                    PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
                }
            }
            else if (this.index == 1)
            {
                PlayerData.Instance.SetPreOpneSecondNormalTreasureTime(string.Empty);
                // Slot 1 lowers the count locally and applies the same rule, since num > 1 means
                // num >= 2, then writes the new count.
                int num = PlayerData.Instance.GetNormalTreasureCount();
                num--;
                if (num > 1)
                {
                    PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.Open);
                }
                else
                {
                    PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.Buy);
                }
                PlayerData.Instance.SetNormalTreasureCount(num);
            }
        }
    }

    /// <summary>
    /// Starts a timer in slot 0 or 1 for a chest clicked in slot 2 or 3; the chest count is not
    /// changed here. When both slots are busy, a warning shows and a ClickThirdTreasure event logs
    /// both states. Otherwise slot 0 is preferred when idle: it starts directly if slot 1 is also
    /// idle, or after an ad if slot 1 is busy.
    /// </summary>
    void ClickOtherCheck()
    {
        NormalTreasureState treasureState = PlayerData.Instance.GetNormalTreasureState();
        NormalTreasureState treasureStateSec = PlayerData.Instance.GetSecondNormalTreasureState();
        bool isHasOnePanel = treasureState == NormalTreasureState.RemianingTimeBuy || treasureState == NormalTreasureState.Get;
        bool isHasSecondPanel = treasureStateSec == NormalTreasureState.RemianingTimeBuy || treasureStateSec == NormalTreasureState.Get;
        if (isHasOnePanel && isHasSecondPanel)
        {
            WarnTipPanel.Instance.SetInfo("注意", "你只能同时开启前两个宝箱哦~");
            UIManager.Instance.ShowPanel(PanelType.WarnTipPanel);

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ClickThirdTreasure, "Treasure1State", treasureState.ToString(), "Treasure2State", treasureStateSec.ToString());
            return;
        }

        bool isHasAnyPanel = isHasOnePanel || isHasSecondPanel;

        if (!isHasOnePanel)
        {
            if (!isHasAnyPanel)
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
            }
            else
            {
                AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adOpenSecondTreasure, (bool result) =>
                {
                    if (result)
                    {
                        PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                    }
                });
            }
            return;
        }
        // Reached only with slot 0 busy, so starting slot 1 here goes through the ad.
        if (!isHasSecondPanel)
        {
            if (!isHasAnyPanel)
            {
                PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
            }
            else
            {
                AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adOpenSecondTreasure, (bool result) =>
                {
                    if (result)
                    {
                        PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                    }
                });
            }
            return;
        }
    }

    /// <summary>
    /// Takes 2000 Energy, adds one chest, saves, then logs Chest_Buy with the score multiple.
    /// Callers check the Energy balance before calling.
    /// </summary>
    void SuccessBuyNormalTreasure()
    {
        PlayerData.Instance.ReducePropNum(PropType.Energy, NormalTreasureUseEnergyNum);
        PlayerData.Instance.AddNormalTreasureCount(1);
        PlayerData.Instance.SaveData();

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Buy, "Level", PlayerData.Instance.GetScoreMultiple().ToString());
    }

    public void AdToOpenTreasureOnClick(int index)
    {
        // The ad result arrives in AdToOpenTreasureFinish; the click is logged right away,
        // whatever the ad's outcome.
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureNormal, AdToOpenTreasureFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Open, AdEventType.Click, "state", "Click");
    }

    void AdToOpenTreasureFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            adToOpenBtn.SetActive(false);
            // A watched ad sets the chest to Get and opens it at once through the normal click
            // path.
            if (index == 1)
            {
                PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.Get);
            }
            else
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Get);
            }
            // Clearing the latch lets the ad button be offered again on this slot's next timer.
            // The replayed click then takes the Get branch, which opens the chest for free and
            // lowers the count.
            isSetNormalTreasureAdvertise = false;
            NormalTreasureBtnOnClick(index);
        }
    }

    public void AdToBuyTreasureOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureBuy, AdToBuyTreasureFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Chest_Buy, AdEventType.Click, "state", "Click");
    }

    /// <summary>
    /// A completed ad adds one chest without spending Energy; a failed ad changes nothing.
    /// </summary>
    void AdToBuyTreasureFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            adToBuyBtn.SetActive(false);
            PlayerData.Instance.AddNormalTreasureCount(1);
            PlayerData.Instance.SaveData();
        }
    }

    public void NormalTreasureProbabilityBtnOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // Loads the Normal odds before showing the panel.
        TreasureProbabilityPanel.Instance.InitData(TreasureType.Normal);
        UIManager.Instance.ShowPanel(PanelType.TreasureProbabilityPanel);
    }
}
