/*
 * Runs the revive prompt shown when a run ends: a six-second countdown during which the player can
 * revive by spending keys or, when the reborn ad switch is on, by watching an ad that also grants
 * a random power-up. ShowPanel resets the countdown, prices the revive from GameData.rebornTimes,
 * subscribes to key changes and lays out the buttons. The CountDown coroutine ticks once a second
 * and calls GameEnd when it reaches zero. The key revive, ad revive and give-up paths each stop
 * the coroutine, hide the panel and set UIManager.isCanBack back to true, which ShowPanel had
 * cleared.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//复活面板
public class ResurreecPanel : PanelBase
{
    //数据
    public static ResurreecPanel Instance;

    public ProgressBar progressBar;  //进度条
    public Text costKeyCountText;  //所需钥匙数目
    public Text currentKeyCountText;  //当前钥匙数量

    public Text goCountDownTimeText;  //倒计时文本
    public Text goInfoText;  //提示文本
    public Text goAdBtnText;

    private int costKeyCount;  //所需钥匙
    private int currentKeyCount;  //当前钥匙
    /// <summary>
    /// Starting value for each countdown. tempTime is the live copy that CountDown and
    /// ManualCountDownOnClick decrement, so this value itself is never changed.
    /// </summary>
    private int countDownTime = 6; //倒计时值
    public GameObject resurBtnGO;  //复活按钮
    public GameObject goSkillIconContainer;  //技能图标容器
    private bool isCanReborn = true;  //倒计时为0时，玩家点击复活也没用
    /// <summary>
    /// Power-up rolled in ShowPanel (6 to 10) and applied by DelayRebornSkill after an ad revive.
    /// It is only re-rolled when the reborn ad switch is on.
    /// </summary>
    private int skillIndex;
    public Image goSkillIcon;


    //其它
    public bool isPauseCountDown;   //是否暂停倒计时

    //广告相关
    public GameObject advertiseBtn;
    /// <summary>
    /// Seconds left in the current countdown. ShowPanel resets it from countDownTime, and so does
    /// the not-enough-keys branch of OnClickButton.
    /// </summary>
    private int tempTime;


    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        goInfoText.text = "救救我！";
        EventTriggerListener.Get(resurBtnGO).onDown = OnClickButton;
        EventTriggerListener.Get(advertiseBtn).onDown = AdvertiseBtnOnClick;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Reborn, AdEventType.Show, new string[] { "state", "Show" });

        // Reset before the coroutine starts, because CountDown reads tempTime straight away and
        // carries on from whatever value is left.
        tempTime = countDownTime;
        isPauseCountDown = false;
        //启动倒计时
        StopCoroutine("CountDown");
        StartCoroutine("CountDown");
        // Back navigation stays blocked while the panel is up. GameEnd and both revive paths set
        // it to true again.
        UIManager.Instance.isCanBack = false;

        //钥匙数读取
        currentKeyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        currentKeyCountText.text = currentKeyCount.ToString();

        //所需钥匙根据复活次数决定
        if (SingletonBase<GameData>.Instance.rebornTimes < 7)
        {
            // The cost doubles with each revive in this run. rebornTimes 0 costs 2 keys, 1 costs
            // 4, 6 costs 128, and from 7 on it stays capped at 128.
            costKeyCount = (int)Mathf.Pow(2, SingletonBase<GameData>.Instance.rebornTimes + 1);
        }
        else
        {
            costKeyCount = 128;
        }

        costKeyCountText.text = costKeyCount.ToString();
        //监听钥匙改变事件
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;
        AudioManager.Instance.PlaySound(SoundName.GameOver);

        SetAdvertiseBtn();

        // The ResurrectStart point is sent 0.8 seconds after showing; HidePanel sends the matching
        // ResurrectEnd.
        Invoke("DelaySendPointType", 0.8f);

        PlayerController.Instance.isLastFlyEnable = true;


        // The power-up is rolled only when the reborn ad switch is on. SetAdvertiseBtn uses the
        // same check to show the ad button.
        if (MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.reborn))
        {
            if (SingletonBase<GameData>.Instance.CurRunSceneType == SceneType.City3)
            {
                // Random.Range with ints excludes the upper bound, so City3 rolls 9 or 10 and
                // other scenes roll 6 to 10.
                skillIndex = Random.Range(9, 11);
            }
            else
            {
                skillIndex = Random.Range(6, 11);
            }
            Debug.Log("skillIndex: " + skillIndex);
            string iconName = SingletonBase<PropTypeData>.Instance.GetPropIconName(skillIndex);

            // Cases 6 to 9 replace the looked-up icon with fixed sprite names; 10 keeps the name
            // returned by PropTypeData.
            switch (skillIndex)
            {
                case 6:
                    iconName = "icon_prop_magnet";
                    break;
                case 7:
                    iconName = "icon_prop_shield";
                    break;
                case 8:
                    iconName = "icon_prop_fly";
                    break;
                case 9:
                    iconName = "icon_prop_doubleenergy";
                    break;
            }

            goSkillIcon.sprite = SpriteManager.Instance.GetSpriteByName(iconName);
            goSkillIcon.SetNativeSize();
            string skillName = SingletonBase<PropTypeData>.Instance.GetName(skillIndex);
            goAdBtnText.text = "免费复活+" + skillName;
        }


    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ResurrectEnd);
    }


    #endregion


    #region 逻辑
    /// <summary>
    /// 钥匙改变，数目改变动画
    /// </summary>
    /// <param name="num"></param>
    private void ChangekeyCount(int num)
    {
        // Tweens the stored count from its current value to num over 0.5 seconds. Each step writes
        // an intermediate int into currentKeyCount, and UpdateKeyCount shows it. OnClickButton
        // compares against this same field.
        DOTween.To(() => currentKeyCount, x => currentKeyCount = x, num,0.5f)
            .OnUpdate(UpdateKeyCount);
    }

    /// <summary>
    /// 更新钥匙数
    /// </summary>
    void UpdateKeyCount()
    {
        currentKeyCountText.text = currentKeyCount.ToString();
    }

    /// <summary>
    /// 每隔1秒钟倒计时1秒
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator CountDown()
    {
        goCountDownTimeText.text = tempTime.ToString();

        isCanReborn = true;
        

        // Trace with tempTime 6: the text shows 6, one second passes, tempTime becomes 5 and a
        // tick sound plays. After the sixth wait it is 0, the loop ends and GameEnd runs. At 3 the
        // warning text appears and the key button is activated; if SetAdvertiseBtn hid it, this is
        // when it first shows.
        while (tempTime > 0)
        {
            // While paused, the coroutine yields every frame without touching tempTime, so the
            // countdown resumes from the same value once the flag is cleared.
            while (isPauseCountDown)
            {
                yield return null;
            }

            goCountDownTimeText.text = tempTime.ToString();
            if (tempTime == 3)
            {
                goInfoText.text = "我们的时间不多了！";
                resurBtnGO.SetActive(true);
            }

            if (tempTime == 0)
            {
                isCanReborn = false;
            }

            yield return new WaitForSeconds(1);
            tempTime--;


            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        }

        GameEnd();
    }

    /// <summary>
    /// 游戏结束，玩家放弃复活
    /// </summary>
    void GameEnd()
    {
        // Hides this panel and the in-game UI, shows the score screen, ends the game, and drops
        // the key-change subscription made in ShowPanel.
        UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
        UIManager.Instance.HidePanel(PanelType.GameUIPanel);
        UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.isCanBack = true;
        GameController.Instance.GameEnd();
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
    }
    #endregion


    #region UI消息
    /// <summary>
    /// 花钥匙复活
    /// </summary>
    public void OnClickButton(GameObject go)
    {
        // Presses are ignored while isCanReborn is false; CountDown sets it back to true each time
        // it starts.
        if (!isCanReborn)
        {
            return;
        }

        //钥匙足够则复活，否则显示钥匙不足面板
        if (currentKeyCount >= costKeyCount)
        {
            // Spends the current price. rebornTimes is raised below, so the next revive in this
            // run costs double.
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);

            // Stopped before hiding so the coroutine's GameEnd does not run after the revive has
            // begun.
            StopCoroutine("CountDown");
            UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);

            SingletonBase<GameData>.Instance.rebornTimes++;
            UIManager.Instance.isCanBack = true;
            // The revive itself happens 0.1 seconds later through DelayReborn.
            Invoke("DelayReborn", 0.1f);
            AudioManager.Instance.UnPauseMusic();
        }
        else
        {
            // Not enough keys: the countdown is frozen and rewound to the full value while a way
            // to get keys is offered. It stays frozen until something clears isPauseCountDown.
            isPauseCountDown = true;
            tempTime = countDownTime;


            //收费广告
            //看广告可以得钥匙
            if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10
                && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getKey))
            {
                // The key-shortage panel is offered only while the player has watched fewer than
                // 10 key ads and the getKey ad switch is on. Otherwise a key gift purchase is
                // shown.
                PropNotEnoughPanel.Instance.InitData(PropType.Key);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
            }
            else
            {
                SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey);
            }
        }
    }

    void DelayReborn()
    {
        PlayerController.Instance.Reborn();
    }

    #endregion

    /// <summary>
    /// 背景点击事件
    /// </summary>
    public void BackGroundOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        StopCoroutine("CountDown");
        // Giving up: the coroutine is stopped first, so GameEnd runs only from this call.
        GameEnd();
    }

    /// <summary>
    /// 点击右下角，递减倒计时
    /// </summary>
    public void ManualCountDownOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);

        // Skips one second per press without waiting for the coroutine. Reaching 0 ends the game
        // at once, and reaching 3 triggers the same warning and key button as CountDown.
        tempTime--;
        if (tempTime == 0)
        {
            GameEnd();
        }
        else
        {
            if (tempTime == 3)
            {
                goInfoText.text = "我们的时间不多了！";
                resurBtnGO.SetActive(true);
            }
            goCountDownTimeText.text = tempTime.ToString();
            goCountDownTimeText.transform.localScale = Vector3.one * 1.2f;
        }
    }

    private void SetAdvertiseBtn()
    {
        // With the reborn ad switch on, the ad button and power-up icon are shown, and the key
        // button starts hidden, smaller and above the ad button until CountDown reaches 3. With it
        // off, the key button is shown at once, lower and centred, and the ad controls are hidden.
        bool isActiveAdBtn = MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.reborn);
        if (isActiveAdBtn)
        {
            resurBtnGO.SetActive(false);
            advertiseBtn.SetActive(true);

            goSkillIconContainer.SetActive(true);
            resurBtnGO.transform.localPosition = new Vector3(0,48,0);
            resurBtnGO.transform.localScale = new Vector3(0.5f, 0.5f, 1);

            advertiseBtn.transform.localPosition = new Vector3(0, -55.4f, 0);
            advertiseBtn.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        else
        {
            resurBtnGO.SetActive(true);
            advertiseBtn.SetActive(false);
            goSkillIconContainer.SetActive(false);
            resurBtnGO.transform.localPosition = new Vector3(0, -8, 0);
            resurBtnGO.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        }
    }

    public void AdvertiseBtnOnClick(GameObject go)
    {
        // The ad result arrives in AdvertiseFinish. The countdown is stopped meanwhile, so it
        // cannot end the game during the ad.
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.reborn, AdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Reborn, AdEventType.Click, new string[] { "rebornTimes", SingletonBase<GameData>.Instance.rebornTimes.ToString() });

        isPauseCountDown = true;
        StopCoroutine("CountDown");
    }

    public void AdvertiseFinish(bool isSuccess)
    {
        // An unsuccessful ad restarts CountDown from the remaining tempTime, not from the full
        // value.
        if (!isSuccess)
        {
            isPauseCountDown = false;
            StopCoroutine("CountDown");
            StartCoroutine("CountDown");
            return;
        }

        SetAdvertiseBtn();

        StopCoroutine("CountDown");
        UIManager.Instance.HidePanel(PanelType.ResurreecPanel);

        UIManager.Instance.isCanBack = true;

        // An ad revive costs no keys but still counts toward rebornTimes, which raises the key
        // price of the next revive.
        SingletonBase<GameData>.Instance.rebornTimes++;
        Invoke("DelayReborn", 0.1f);
        // The power-up is applied 0.1 seconds after DelayReborn, so it acts on the revived player.
        Invoke("DelayRebornSkill", 0.2f);

        AudioManager.Instance.UnPauseMusic();
    }

    void DelayRebornSkill()
    {
        // Maps skillIndex to a power-up: 6 magnet, 7 shield, 8 reborn fly, 9 double coin, 10
        // double score.
        switch (skillIndex)
        {
            case 6:
                PlayerController.Instance.playerPropController.StartMagnet();
                break;
            case 7:
                PlayerController.Instance.playerPropController.StartProtectShield();
                break;
            case 8:
                PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.RebornSkillFly);
                break;
            case 9:
                PlayerController.Instance.playerPropController.StartDoubleCoin(true);
                break;
            case 10:
                PlayerController.Instance.playerPropController.StartDoubleScore();
                break;
        }
    }

    void DelaySendPointType()
    {
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ResurrectStart);
    }
}
