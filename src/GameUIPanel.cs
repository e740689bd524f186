/*
 * Drives the in-run HUD. It shows score, energy and the score multiplier from GameData events, a
 * timer bar for each active power-up, a sliding panel with the player's best score, and a column
 * of treasure slots on the left. ShowPanel subscribes to the three GameData events and HidePanel
 * removes them, so the two must stay paired. Power-up bars share propCountDownList, which decides
 * where each bar sits along its row. A coroutine started on show waits before arming the
 * new-record check. Treasure pickups run a chain of tweens and callbacks that slides the slots
 * out, refreshes them and slides them back.
 */
using DG.Tweening;
using PayBuild;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIPanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel, so it refers to the most recently initialised panel.
    /// </summary>
    public static GameUIPanel Instance;

    public GameObject goPauseBtn;
    public Transform leftTreasureTran;
    public Transform newRecordTran;
    public Transform recordTran;
    public Transform linkEffectTran;

    public RectTransform topRect;
    public Text scoreText;
    public Text energyText;
    public Text socreMultipleText;
    public Text recoredText;
    public Text linkEffectTxt;

    /// <summary>
    /// One radial timer per power-up. Each stays hidden until its first countdown call, and
    /// PropCountDown then places it.
    /// </summary>
    public ImageFillAmount sheildFillAmount;
    public ImageFillAmount magnetFillAmount;
    public ImageFillAmount aircraftFillAmount;
    public ImageFillAmount doublecoinFillAmount;
    public ImageFillAmount doublescoreFillAmount;

    /// <summary>
    /// Limits ShowNewRecord to once per run. Reset and HidePanel clear it.
    /// </summary>
    private bool isNewRecord = false;
    /// <summary>
    /// Best score, read in ShowPanel. A value of zero disables both the record panel and the
    /// new-record check.
    /// </summary>
    private int historyScore = 0;
    public ParticleSystem breakeRecordPs;
    /// <summary>
    /// Turns true five seconds after show. Until then, passing the best score does not trigger
    /// ShowNewRecord.
    /// </summary>
    private bool isStartScoreAnimEffect = false;
    /// <summary>
    /// Makes the 80 percent approach slide the record panel in only once per run.
    /// </summary>
    private bool isPlayedRecordAnimEffect = false;
    private bool isShowRecordPanel = false;
    /// <summary>
    /// Local x that keeps the record panel off the right edge. ShowRecordPanel slides it in to 290.
    /// </summary>
    private float rightHidePosX = 550;

    public ParticleSystem scoreMultiplePs;
    /// <summary>
    /// Last multiplier shown. ScoreMultipleChange compares against it to tell an increase from a
    /// drop or a repeat.
    /// </summary>
    private int preScoreMultiple = 1;
    public ParticleSystem treasurePs;

    /// <summary>
    /// Active power-up bars in the order they started. A bar's index here sets its x offset when it
    /// is added.
    /// </summary>
    private List<Transform> propCountDownList = new List<Transform>();
    /// <summary>
    /// Icon transforms, one per child slot of leftTreasureTran, indexed the same way as the
    /// treasure data lists.
    /// </summary>
    private List<Transform> treasureList = new List<Transform>();

    /// <summary>
    /// Positions for GetTreasure's posIndex, so valid indices are 0 to 3.
    /// </summary>
    private Vector3[] treaSurePos = { new Vector3(-270, 380, 0), new Vector3(-270, 250, 0), new Vector3(-270, 120, 0), new Vector3(-270, -10, 0) };
    private int newTreasurePosIndex;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // Zero offsets stretch the panel to fill its anchors. The top bar is then lowered by twice
        // the notch height.
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
        topRect.offsetMax = new Vector2(0, -Util.GetScreenNotch() * 2);

        // Bound to onDown rather than click, so pause reacts on press.
        EventTriggerListener.Get(goPauseBtn).onDown = OnClickButton;

        propCountDownList.Clear();
        sheildFillAmount.gameObject.SetActive(false);
        magnetFillAmount.gameObject.SetActive(false);
        aircraftFillAmount.gameObject.SetActive(false);
        doublecoinFillAmount.gameObject.SetActive(false);
        doublescoreFillAmount.gameObject.SetActive(false);

        // Writes zero to the score and energy texts before any GameData event arrives.
        ScoreChange(0);
        EnergyChange(0);

        isNewRecord = false;
        recordTran.localPosition = new Vector3(rightHidePosX, 360, 0);
        treasureList.Clear();
        // Counts treasures whose state is not None. The first that many slots take icons from the
        // data at the same index, and the rest are hidden. Item id 1 uses the normal icon and id 7
        // the large one; any other id keeps the slot's current sprite.
        int treasureCount = 0;
        List<MainTreasureItemData> mainTreasureItems = SingletonBase<PlayerData>.Instance.GetMainTreasureItemDatas();
        foreach (MainTreasureItemData item in mainTreasureItems)
        {
            if (item.state != MainTreasureState.None)
            {
                treasureCount += 1;
            }
        }

        for (int i = 0, cout = leftTreasureTran.childCount; i < cout; i++)
        {
            Transform tran = leftTreasureTran.GetChild(i).Find("Icon");
            if (i < treasureCount)
            {
                int currentTreasure = SingletonBase<PlayerData>.Instance.GetMainTreasureItemDatas()[i].itemId;
                if (currentTreasure == 1)
                {
                    tran.GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_treasure");
                }
                else if (currentTreasure == 7)
                {
                    tran.GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_largetreasure");
                }
                tran.gameObject.SetActive(true);
            }
            else
            {
                tran.gameObject.SetActive(false);
            }
            // Every slot is added, hidden or not, so treasureList indices match child indices.
            treasureList.Add(tran);
        }
        // The slots stay hidden until GetTreasure shows them.
        leftTreasureTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the per-run record flags and snaps the record panel off-screen without a tween.
    /// HidePanel calls it.
    /// </summary>
    public void Reset()
    {
        ScoreChange(0);
        EnergyChange(0);
        isNewRecord = false;
        isPlayedRecordAnimEffect = false;
        isShowRecordPanel = false;
        isStartScoreAnimEffect = false;
        recordTran.localPosition = new Vector3(rightHidePosX, 360, 0);
    }

    /// <summary>
    /// 创造新纪录
    /// </summary>
    public void ShowNewRecord()
    {
        AudioManager.Instance.PlaySound(SoundName.NewRecord);
        Image newRecordImg = newRecordTran.GetComponent<Image>();
        // Restores full alpha and zero scale, because the previous play ended faded out.
        newRecordImg.color = new Vector4(1, 1, 1, 1);
        newRecordTran.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        // Bounces to full size over 0.5s, then fades out over 0.5s after a 1s delay, so the badge
        // lasts about two seconds.
        sequence.Append(newRecordTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce));
        sequence.Append(newRecordImg.DOColor(new Vector4(1, 1, 1, 0), 0.5f).SetDelay(1));
        sequence.Play();
        breakeRecordPs.Play();
        // The best-score panel no longer applies, so it slides away.
        if (isShowRecordPanel)
        {
            HideRecordPanel();
        }
    }

    /// <summary>
    /// 显示右上角历史记录Panel
    /// </summary>
    public void ShowRecordPanel()
    {
        recordTran.DOLocalMoveX(290, 0.5f);
        isShowRecordPanel = true;
    }

    private void HideRecordPanel()
    {
        recordTran.DOLocalMoveX(rightHidePosX, 0.5f);
        isShowRecordPanel = false;
    }

    /// <summary>
    /// 护盾CD
    /// </summary>
    public void SheildCountDown(float percent)
    {
        // Unlike the other timers, the shield receives its remaining fraction directly rather than
        // a time divided by a GameData duration.
        PropCountDown(percent, sheildFillAmount);
    }

    public void StopSheildCountDown()
    {
        StopPropCountDown(sheildFillAmount);
    }

    /// <summary>
    /// 磁铁CD
    /// </summary>
    public void MagnetCountDown(float magnetTime)
    {
        // Remaining time is divided by the full duration. For example, 7.5 seconds left of a
        // 10-second magnet gives 0.75, so the bar shows 0.25 filled.
        PropCountDown(magnetTime / SingletonBase<GameData>.Instance.magnetTime, magnetFillAmount);
    }

    public void StopMagnetCountDown()
    {
        StopPropCountDown(magnetFillAmount);
    }

    /// <summary>
    /// 飞机CD
    /// </summary>
    public void AircraftCountDown(float aircraftTime)
    {
        PropCountDown(aircraftTime / SingletonBase<GameData>.Instance.aircraftTime, aircraftFillAmount);
    }

    public void StopAircraftCountDown()
    {
        StopPropCountDown(aircraftFillAmount);
    }

    /// <summary>
    /// 双倍金币CD
    /// </summary>
    public void DoubleCoinCountDown(float doubleCoinTime)
    {
        PropCountDown(doubleCoinTime / SingletonBase<GameData>.Instance.doubleCoinTime, doublecoinFillAmount);
    }

    public void StopDoubleCoinCountDown()
    {
        StopPropCountDown(doublecoinFillAmount);
    }

    /// <summary>
    /// 双倍积分CD
    /// </summary>
    public void DoubleScoreCountDown(float doubleScoreTime)
    {
        PropCountDown(doubleScoreTime / SingletonBase<GameData>.Instance.doubleScoreTime, doublescoreFillAmount);
    }

    public void StopDoubleScoreCountDown()
    {
        StopPropCountDown(doublescoreFillAmount);
    }

    /// <summary>
    /// ratio is the fraction still remaining. The bar fills as ratio drops and is full at zero.
    /// </summary>
    private void PropCountDown(float ratio, ImageFillAmount fillAmount)
    {
        if (!fillAmount.gameObject.activeSelf)
        {
            fillAmount.gameObject.SetActive(true);
        }

        // A bar's position is set only when it joins the list: the first active bar sits at x 0,
        // the second at 180, the third at 360. Later removals do not move bars that are still
        // active.
        if (!propCountDownList.Contains(fillAmount.transform))
        {
            propCountDownList.Add(fillAmount.transform);
            fillAmount.transform.localPosition = new Vector3((propCountDownList.Count - 1) * 180, 0, 0);
        }

        fillAmount.SetFillAmount(1 - ratio);
        // At zero or below, the bar hides and leaves the list. The next call with a positive ratio
        // re-adds it and sets its position again.
        if (ratio <= 0)
        {
            fillAmount.gameObject.SetActive(false);
            propCountDownList.Remove(fillAmount.transform);
        }
    }

    private void StopPropCountDown(ImageFillAmount fillAmount)
    {
        // Both steps are guarded, so stopping a bar that never started changes nothing.
        if (fillAmount.gameObject.activeSelf)
        {
            fillAmount.SetFillAmount(0);
            fillAmount.gameObject.SetActive(false);
        }

        if (propCountDownList.Contains(fillAmount.transform))
        {
            propCountDownList.Remove(fillAmount.transform);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The stored multiplier is shown before subscribing, so the first event is compared
        // against it.
        preScoreMultiple = SingletonBase<PlayerData>.Instance.GetScoreMultiple();
        ScoreMultipleChange(preScoreMultiple);
        // HidePanel must remove these subscriptions. If it did not, a second ShowPanel would
        // deliver each event twice.
        SingletonBase<GameData>.Instance.EnergyChangeEvent += EnergyChange;
        SingletonBase<GameData>.Instance.ScoreChangeEvent += ScoreChange;
        SingletonBase<GameData>.Instance.ScoreMultipleChangeEvent += ScoreMultipleChange;

        // Refreshes the slots from the live treasure items. State Buy or None hides a slot; any
        // other state shows it with the icon for item id 1 or 7. treasureList needs at least as
        // many entries as this list.
        List<MainTreasureItem> mainTreasureItems = MainTresaure.Instance.mainTreasureItems;
        for (int i = 0; i < mainTreasureItems.Count; i++)
        {
            if (mainTreasureItems[i].data.state == MainTreasureState.Buy || mainTreasureItems[i].data.state == MainTreasureState.None)
            {
                treasureList[i].gameObject.SetActive(false);
            }
            else
            {
                int itemId = mainTreasureItems[i].data.itemId;
                if (itemId == 1)
                {
                    treasureList[i].GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_treasure");
                }
                else if (itemId == 7)
                {
                    treasureList[i].GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_largetreasure");
                }
                treasureList[i].gameObject.SetActive(true);
            }
        }


        historyScore = SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord();
        // The score text shows the best score until the first ScoreChange event overwrites it.
        scoreText.text = historyScore.ToString();
        // The coroutine is started by name so this stop can end a run left from an earlier show
        // and restart the timing.
        StopCoroutine("CheckAnimEffect");
        StartCoroutine("CheckAnimEffect");
    }

    public override void HidePanel()
    {
        SingletonBase<GameData>.Instance.EnergyChangeEvent -= EnergyChange;
        SingletonBase<GameData>.Instance.ScoreChangeEvent -= ScoreChange;
        SingletonBase<GameData>.Instance.ScoreMultipleChangeEvent -= ScoreMultipleChange;
        isNewRecord = false;
        Reset();
        base.HidePanel();
    }

    /// <summary>
    /// Runs two five-second phases counted with Time.deltaTime, so they stretch when the time scale
    /// slows. The first phase arms the new-record check and shows the best score. The second hides
    /// the panel and then asks EquipmentMgr for link-effect tips.
    /// </summary>
    IEnumerator CheckAnimEffect()
    {
        isStartScoreAnimEffect = false;
        float time = 5;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        isStartScoreAnimEffect = true;
        if (historyScore > 0)
        {
            recoredText.text = historyScore.ToString();
            ShowRecordPanel();
        }

        time = 5;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        if (isShowRecordPanel)
        {
            HideRecordPanel();
        }

        MonoSingletonBase<EquipmentMgr>.Instance.ShowLinkEffectTips();
    }

    private void ScoreChange(float num)
    {
        scoreText.text = Mathf.RoundToInt(num).ToString();
        if (isShowRecordPanel)
        {
            // Shows the distance left to the best score, floored at zero. With a best of 1000 and
            // a score of 850, it shows 150.
            int value = Mathf.Max(historyScore - Mathf.RoundToInt(num), 0);
            recoredText.text = value.ToString();
        }

        // With a best of 1000, reaching 800 slides the record panel in once per run, even during
        // the first five seconds.
        if (historyScore > 0 && num >= historyScore * 0.8f && !isPlayedRecordAnimEffect)
        {
            isPlayedRecordAnimEffect = true;
            ShowRecordPanel();
        }
        // Needs the coroutine's first phase to be done. With a best of 1000, a score of 1001 fires
        // ShowNewRecord once.
        if (!isNewRecord && isStartScoreAnimEffect && historyScore > 0 && num > historyScore)
        {
            isNewRecord = true;
            ShowNewRecord();
        }
    }

    private void EnergyChange(int num)
    {
        energyText.text = num.ToString();
    }

    private void ScoreMultipleChange(int num)
    {
        // On an increase, the label grows to 1.8x over 0.3s, and the new value and particles
        // appear at the peak. A second tween, delayed 0.7s, shrinks the label back over 0.2s.
        if (preScoreMultiple < num)
        {
            socreMultipleText.transform.DOScale(Vector3.one * 1.8f, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>
            {
                socreMultipleText.text = "X" + num.ToString();
                scoreMultiplePs.Play();
            });
            socreMultipleText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCirc).SetDelay(0.7f);
        }
        else
        {
            // On a decrease or the same value, the text changes at once and any leftover scale
            // eases back to 1.
            socreMultipleText.text = "X" + num.ToString();
            socreMultipleText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }
        preScoreMultiple = num;
    }

    /// <summary>
    /// 获得道具
    /// </summary>
    public void GetPropItem(string iconName, int count)
    {
        IconItemShowManager.Instance.ShowItem(iconName, count, null);
    }
    /// <summary>
    /// 获得主题宝藏
    /// </summary>
    public void GetTreasure(int itemId = 1, int posIndex = 0)
    {
        // Saved for ShowTreasure, which places the particles at this slot once the flying icon
        // calls back.
        newTreasurePosIndex = posIndex;
        leftTreasureTran.gameObject.SetActive(true);
        // posIndex must be 0 to 3 to index treaSurePos.
        IconItemShowManager.Instance.ShowTreasureItem(treaSurePos[posIndex], ShowTreasure, itemId);
        GetTreasureAnimEffect();
        SingletonBase<GameData>.Instance.treasureCount++;
    }

    private void GetTreasureAnimEffect()
    {
        int count = leftTreasureTran.childCount;
        for (int i = 0; i < count; i++)
        {
            // Each slot slides to x 230, staggered 0.07s apart.
            leftTreasureTran.GetChild(i).DOLocalMoveX(230, 0.4f).SetDelay(i * 0.07f).SetEase(Ease.OutBack);
        }
    }

    private void ShowTreasure()
    {
        List<MainTreasureItem> mainTreasureItems = MainTresaure.Instance.mainTreasureItems;
        for (int i = 0; i < mainTreasureItems.Count; i++)
        {
            if (mainTreasureItems[i].data.state == MainTreasureState.Buy || mainTreasureItems[i].data.state == MainTreasureState.None)
            {
                treasureList[i].gameObject.SetActive(false);
            }
            else
            {
                int itemId = mainTreasureItems[i].data.itemId;
                if (itemId == 1)
                {
                    treasureList[i].GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_treasure");
                }
                else if (itemId == 7)
                {
                    treasureList[i].GetComponent<Image>().sprite = SpriteManager.Instance.GetSpriteByName("icon_largetreasure");
                }
                treasureList[i].gameObject.SetActive(true);
            }
        }

        // treasureList holds the Icon children, so the parent gives the slot's position.
        treasurePs.transform.position = treasureList[newTreasurePosIndex].parent.position;
        treasurePs.gameObject.SetActive(true);
        // After one second, HideLeftTreasure is called by name to slide the slots back.
        Invoke("HideLeftTreasure", 1.0f);
    }

    private void HideLeftTreasure()
    {
        treasurePs.gameObject.SetActive(false);
        int count = leftTreasureTran.childCount;
        for (int i = 0; i < count; i++)
        {
            // Only the last child, which has the longest delay, gets the completion callback. The
            // container therefore hides after every slot is back at x 0.
            if (i == count - 1)
            {
                leftTreasureTran.GetChild(i).DOLocalMoveX(0, 0.4f).SetDelay(i * 0.05f).SetEase(Ease.OutBack).OnComplete(HideLeftTreasureCallBack);
            }
            else
            {
                leftTreasureTran.GetChild(i).DOLocalMoveX(0, 0.4f).SetDelay(i * 0.05f).SetEase(Ease.OutBack);
            }
        }
    }

    private void HideLeftTreasureCallBack()
    {
        leftTreasureTran.gameObject.SetActive(false);
    }

    #region 点击事件
    public void OnClickButton(GameObject go)
    {
        // On the first game entry, the button is ignored entirely, with no click sound.
        if (SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
        {
            return;
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (go == goPauseBtn)
        {
            // Pause is refused while the camera follows by animator or while the player is dead.
            if (PlayerCamera.Instance.isUsingAnimatorFollowing) return;
            if (PlayerController.Instance.IsDeadState()) return;

            UIManager.Instance.ShowPanel(PanelType.PausePanel);
        }
    }

    #endregion

    /// <summary>
    /// Keypad keys 0 to 4 trigger a treasure pickup at slot 0 or pass 10 as the remaining time to
    /// one of four power-up timers.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            SingletonBase<PlayerData>.Instance.AddNormalTreasureCount(1);
            GetTreasure(1, 0);
        }
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            MagnetCountDown(10.0f);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            AircraftCountDown(10.0f);
        }
        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            DoubleCoinCountDown(10.0f);
        }
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            DoubleScoreCountDown(10.0f);
        }
    }

    /// <summary>
    /// 显示连接buff 的 提示
    /// </summary>
    public void ShowLinkEffect(string str)
    {
        linkEffectTxt.text = str;
        linkEffectTran.gameObject.SetActive(true);
        // Starts off the right side at x 1000, slides to the centre in 0.3s, holds for 1s, leaves
        // to x -1000, then deactivates.
        linkEffectTran.localPosition = new Vector3(1000, 362, 0);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(linkEffectTran.DOLocalMoveX(0, 0.3f));
        sequence.AppendInterval(1);
        sequence.Append(linkEffectTran.DOLocalMoveX(-1000, 0.3f).OnComplete(() =>
        {
            linkEffectTran.gameObject.SetActive(false);
        }));
    }
}
