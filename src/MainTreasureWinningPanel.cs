/*
 * Runs the chest-opening screen. At setup it groups the chest probability table by treasure kind
 * and prop type. On each open it drops and animates the chosen chest, draws three reward ids and
 * reveals them one call at a time, then ends with a result panel that offers an ad-based double or
 * treble bonus. Each open method starts a tween and a timing coroutine side by side; the tween's
 * completion schedules OpenTreaSureCallBack through Invoke, which reads the shared index,
 * rewardCount and rewardResultIdList. InitPanel must run first because it builds the tables and
 * the five reward views, and HidePanel resets chests, effects and results for the next open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MainTreasureWinningPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel, so it refers to the most recently initialised panel.
    /// </summary>
    public static MainTreasureWinningPanel Instance = null;

    public GameObject normalTreasure;
    public GameObject freeTreasure;
    public GameObject JewelTreasure;
    public Animator normalAnimator;
    public Animator freeAnimator;
    public Animator jewelAnimator;
    public Animator missileAnimator;
    public Transform rewardContent;
    public ParticleSystem normalTreasureOpenPs;
    public ParticleSystem freeOpenPs;
    public ParticleSystem jewelOpenPs;
    public ParticleSystem baozhaPs;
    public ParticleSystem kaijiangliPs;

    /// <summary>
    /// index is the next reward slot OpenTreaSureCallBack will reveal, and rewardCount is how many
    /// it reveals before moving on; every open path resets both before scheduling the first reveal.
    /// </summary>
    private int index;
    private int rewardCount;

    public GameObject goRewardResultContainer;
    public GameObject goRewardResultDesc;
    public GameObject goDoubleRewardBtn;
    /// <summary>
    /// InitRewardResultPanel addresses slots 0 to 4 directly, so this array needs at least five
    /// entries.
    /// </summary>
    public GameObject[] goRewardResultItem;

    // 宝箱数据配置
    private Dictionary<int, float> normalTreasureTotalProbability = new Dictionary<int, float>();           // 普通宝箱奖励道具及总概率 
    /// <summary>
    /// Outer key is the prop type; the inner dictionary maps a TreasureProbabilityData row number
    /// to that row's probability, and it is this inner table that GetSingleRandNum draws from.
    /// </summary>
    private Dictionary<int, Dictionary<int, float>> normalTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>(); // 普通宝箱的奖励物品及该道具的概率（例如：600 升级道具 600,5%  700,2%  800,1% ）
    private Dictionary<int, float> freeTreasureTotalProbability = new Dictionary<int, float>();             // 免费宝箱奖励道具及总概率
    private Dictionary<int, Dictionary<int, float>> freeTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();   // 免费宝箱的奖励物品及该道具的概率
    private Dictionary<int, float> jewelTreasureTotalProbability = new Dictionary<int, float>();            // 钻石宝箱奖励道具及总概率 
    private Dictionary<int, Dictionary<int, float>> jewelTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();  // 钻石宝箱的奖励物品及该道具的概率
    /// <summary>
    /// InitData fills this with exactly the same sums as jewelTreasureTotalProbability;
    /// OpenJewelTreasureReward draws from this one.
    /// </summary>
    private Dictionary<int, float> jewelTreasureUpgradePropProbability = new Dictionary<int, float>();      // 钻石宝箱的概率累积

    // 宝箱结果数据配置
    private List<RewardItem> rewardItemList = new List<RewardItem>();
    /// <summary>
    /// Reward ids of the current open. The result panel and both ad callbacks use its Count to
    /// decide how many slots to touch. OpenTreasure appends to it, so it has to be cleared between
    /// opens, which InitData and HidePanel do.
    /// </summary>
    private List<int> rewardResultIdList = new List<int>();

    public bool isHasLegendReward = false;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);
        freeTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);
        JewelTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);
        InitData();
    }

    /// <summary>
    /// Holds the kind of chest opened last, sent as the "type" value in the double-reward analytics
    /// events.
    /// </summary>
    private string ShowTreasureType = "Normal";
    private void InitData()
    {
        // Walks rows 1..totalCount in order. The walk assumes each treasure kind's rows are
        // contiguous, with rows 30, 50 and 80 hard-coded as the last Normal, Free and Jewel rows.
        int totalCount = SingletonBase<TreasureProbabilityData>.Instance.GetDataRow();
        // Collects row number to probability for the current run of rows that share a prop type;
        // the run is flushed into the per-type table when the prop type changes.
        Dictionary<int, float> dic = new Dictionary<int, float>();  // 暂时存储
        // Seeded from row 1 so that the very first row is not treated as a change of prop type.
        int lastPropType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(1);
        for (int i = 1; i <= totalCount; i++)
        {
            TreasureType treasureType = SingletonBase<TreasureProbabilityData>.Instance.GetTreasureType(i);
            int propType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i);
            float probability = SingletonBase<TreasureProbabilityData>.Instance.GetProbability(i);
            switch (treasureType)
            {
                case TreasureType.Normal:
                    if (normalTreasureTotalProbability.ContainsKey(propType))
                    {
                        normalTreasureTotalProbability[propType] += probability;
                    }
                    else
                    {
                        normalTreasureTotalProbability.Add(propType, probability);
                    }
                    // Example: rows 1 to 3 have prop type A and row 4 has type B. At i = 4 the run
                    // {1,2,3} is stored under A, dic is cleared, lastPropType becomes B, and row 4
                    // starts the new run. Row 30 ends the section, so it is added before the
                    // flush. lastPropType is then taken from row 31, the first Free row, so that
                    // row does not flush an empty run.
                    if (propType != lastPropType || i == 30)
                    {
                        if (i == 30)
                        {
                            dic.Add(i, probability);
                        }
                        // The copy is needed because dic is cleared and reused right after;
                        // storing dic itself would leave every type pointing at one emptied
                        // dictionary.
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (var key in dic.Keys)
                        {
                            tempDic.Add(key, dic[key]);
                        }
                        // Here only the first run per prop type is kept. The Free and Jewel
                        // branches use plain Add, so there each prop type must form one single run
                        // or Add throws on the duplicate key.
                        if (!normalTreasureSingleProbability.ContainsKey(lastPropType))
                        {
                            normalTreasureSingleProbability.Add(lastPropType, tempDic);
                        }
                        dic.Clear();
                        lastPropType = i == 30 ? SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i + 1) : propType;
                    }
                    if (i != 30)
                    {
                        dic.Add(i, probability);
                    }
                    break;
                case TreasureType.Free:
                    if (freeTreasureTotalProbability.ContainsKey(propType))
                    {
                        freeTreasureTotalProbability[propType] += probability;
                    }
                    else
                    {
                        freeTreasureTotalProbability.Add(propType, probability);
                    }
                    if (propType != lastPropType || i == 50)
                    {
                        if (i == 50)
                        {
                            dic.Add(i, probability);
                        }
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (var key in dic.Keys)
                        {
                            tempDic.Add(key, dic[key]);
                        }
                        freeTreasureSingleProbability.Add(lastPropType, tempDic);
                        dic.Clear();
                        lastPropType = i == 50 ? SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i + 1) : propType;
                    }
                    if (i != 50)
                    {
                        dic.Add(i, probability);
                    }
                    break;
                case TreasureType.Jewel:
                    if (jewelTreasureTotalProbability.ContainsKey(propType))
                    {
                        jewelTreasureTotalProbability[propType] += probability;
                        // The two jewel tables grow together, so they hold equal values.
                        jewelTreasureUpgradePropProbability[propType] += probability;
                    }
                    else
                    {
                        jewelTreasureTotalProbability.Add(propType, probability);
                        jewelTreasureUpgradePropProbability.Add(propType, probability);
                    }
                    if (propType != lastPropType || i == 80)
                    {
                        // Row 80 is the last Jewel row; adding it before the flush puts it into
                        // the final stored run.
                        if (i == 80)
                        {
                            dic.Add(i, probability);
                        }
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (var key in dic.Keys)
                        {
                            tempDic.Add(key, dic[key]);
                        }
                        jewelTreasureSingleProbability.Add(lastPropType, tempDic);
                        dic.Clear();
                        lastPropType = propType;
                    }
                    dic.Add(i, probability);
                    break;
            }
        }

        // Five RewardItem views are created once, at zero scale, and reused for every open.
        // OpenTreasure fills slots 0..count-1, so count must stay at five or less.
        for (int i = 0; i < 5; i++)
        {
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("RewardItem");
            go.transform.parent = rewardContent;
            go.transform.localScale = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            RewardItem item = go.GetComponent<RewardItem>();
            rewardItemList.Add(item);
        }
        this.rewardResultIdList.Clear();
        this.goRewardResultContainer.SetActive(false);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Reports the panel opening to the ad interface; HidePanel sends the matching end point.
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MainTreasureWinningStart);
    }

    public override void HidePanel()
    {
        // Resets all three chests, every effect and the result list, whichever chest was shown, so
        // the next open starts blank.
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        normalTreasureOpenPs.Stop();
        freeOpenPs.Stop();
        jewelOpenPs.Stop();
        baozhaPs.Stop();
        baozhaPs.gameObject.SetActive(false);
        missileAnimator.gameObject.SetActive(false);
        rewardResultIdList.Clear();
        goRewardResultContainer.SetActive(false);
        base.HidePanel();

        // 是否完成宝箱首次引导
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            // The same guide flag makes OpenNormalTreasure hand out fixed rewards, so the upgrade
            // guide follows that first guided open.
            SingletonMonoBehaviour<UIGuide>.Instance.Show(GuideStep.EnterCharacterUpgrade);
        }
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MainTreasureWinningEnd);
    }

    /// <summary>
    /// bNormal true plays the shake-and-open animation and false plays the missile burst. Both drop
    /// the chest from y 3.5 to -2 in 0.5 s.
    /// </summary>
    public void OpenNormalTreasure(bool bNormal = true)
    {
        ShowTreasureType = "Normal";
        normalTreasure.SetActive(true);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        normalAnimator.SetTrigger("IdleTrigger");
        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(normalTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.Linear));
        if (bNormal)
        {
            // This position shake is a separate tween delayed by 0.5 s, so it runs alongside the
            // sequence's rotation shake rather than after it. The sequence lasts 1.0 s with
            // bNormal and 0.5 s without.
            normalTreasure.transform.DOShakePosition(0.5f, 0.15f, 10, 90, false, true).SetDelay(0.5f);
            sequence.Append(normalTreasure.transform.DOShakeRotation(0.5f, Vector3.forward * 30, 10, 90, true).SetEase(Ease.OutQuint));
        }
        sequence.Play();

        // 宝箱开奖愉快界面动画
        sequence.OnComplete(() =>
        {
            // Delay from the tween's end to the first reveal. With bNormal the first item shows at
            // 1.0 + 0.5 = 1.5 s, after the coroutine fires particles at 1.1 s. Without it, the
            // first item shows at 0.5 + 1.29 = 1.79 s, next to the burst particles at 1.8 s.
            float delayTime = 0;
            if (bNormal)
            {
                delayTime = 0.5f;
                AudioManager.Instance.PlaySound(SoundName.OpenTreasure);
            }
            else
            {
                delayTime = 1.29f;
                AudioManager.Instance.PlaySound(SoundName.BurstTreasure);
            }

            // Until the upgrade guide is complete, the fixed first-chest rewards replace the
            // random draw.
            if (!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
            {
                FirstOpenNormalTreasure(delayTime);
            }
            else
            {
                OpenTreasure(normalTreasureTotalProbability, normalTreasureSingleProbability, delayTime);
            }
        });
        // Runs in parallel with the tween, and its waits are timed against the sequence length, so
        // a change to one set of durations needs the other adjusted.
        StartCoroutine(PlayNormalOpenEffect(bNormal));

    }

    // 宝箱打开方式动画
    private IEnumerator PlayNormalOpenEffect(bool bNormal)
    {
        if (bNormal)
        {
            yield return new WaitForSeconds(0.9f);
            normalAnimator.SetTrigger("NormalTrigger");
            yield return new WaitForSeconds(0.2f);
            normalTreasureOpenPs.Play();
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            missileAnimator.gameObject.SetActive(true);
            normalAnimator.SetTrigger("MissileTrigger");
            missileAnimator.SetTrigger("AttackTrigger");
            baozhaPs.gameObject.SetActive(true);
            baozhaPs.Play();
            yield return new WaitForSeconds(1.5f);
            normalTreasureOpenPs.Play();
        }
    }

    public void OpenFreeTreasure()
    {
        ShowTreasureType = "Free";
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(true);
        JewelTreasure.SetActive(false);
        freeAnimator.SetTrigger("IdleTrigger");
        // The free chest starts at a different x and yaw than the normal one, and the last tween
        // turns it to its final pose.
        freeTreasure.transform.localPosition = new Vector3(-0.5f, 3.5f, 0f);
        freeTreasure.transform.localEulerAngles = new Vector3(0f, 145f, 0f);

        // The sequence lasts 0.5 + 0.8 + 0.6 = 1.9 s with no extra delay, so the first reward
        // appears at 1.9 s. That is after PlayFreeOpenEffect opens the lid at 1.2 s and plays
        // particles at 1.4 s.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(freeTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.InCubic));
        freeTreasure.transform.DOShakePosition(0.5f, 0.15f, 10, 90, false, true).SetDelay(0.5f);
        sequence.Append(freeTreasure.transform.DOShakeRotation(0.8f, Vector3.forward * 30, 10, 90, true).SetEase(Ease.OutQuint));

        sequence.Append(freeTreasure.transform.DOLocalRotate(new Vector3(-5f, 123f, 0f), 0.6f));
        sequence.Play();

        // 宝箱开奖愉快界面动画
        sequence.OnComplete(() =>
        {
            AudioManager.Instance.PlaySound(SoundName.OpenTreasure);
            OpenTreasure(freeTreasureTotalProbability, freeTreasureSingleProbability, 0);
        });
        // Started by name, so this string has to match the coroutine's method name.
        StartCoroutine("PlayFreeOpenEffect");
    }

    private IEnumerator PlayFreeOpenEffect()
    {
        yield return new WaitForSeconds(1.2f);
        freeAnimator.SetTrigger("NormalTrigger");
        yield return new WaitForSeconds(0.2f);
        freeOpenPs.Play();
    }

    public void OpenJewelTreasure()
    {
        ShowTreasureType = "Jewel";
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(true);
        JewelTreasure.transform.localPosition = new Vector3(-0.7f, 3.5f, 0f);
        jewelAnimator.SetTrigger("IdleTrigger");

        Sequence sequence = DOTween.Sequence();
        // The drop plus a 0.1 s interval takes 0.6 s. With the 1.29 s delay, the first reward
        // shows at 1.89 s, after the jewel particles start at 1.8 s.
        sequence.Append(JewelTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.InCubic)).AppendInterval(0.1f);
        sequence.Play();

        // 宝箱开奖愉快界面动画
        sequence.OnComplete(() =>
        {
            OpenJewelTreasureReward(1.29f);
            AudioManager.Instance.PlaySound(SoundName.BurstTreasure);
        });
        // Started by name, like the free chest effect; this string has to match the coroutine's
        // method name.
        StartCoroutine("PlayJewelOpenEffect");
    }

    private IEnumerator PlayJewelOpenEffect()
    {
        yield return new WaitForSeconds(0.3f);
        missileAnimator.gameObject.SetActive(true);
        jewelAnimator.SetTrigger("MissileTrigger");
        missileAnimator.SetTrigger("AttackTrigger");
        baozhaPs.gameObject.SetActive(true);
        baozhaPs.Play();
        yield return new WaitForSeconds(1.5f);
        jewelOpenPs.Play();
    }

    private void FirstOpenNormalTreasure(float delayTime)
    {
        // The guided first open uses fixed ids instead of a draw, and rewardResultIdList is
        // replaced by this list rather than appended to.
        List<int> rewardIdList = new List<int>();
        rewardIdList.Add(1);
        rewardIdList.Add(43);
        rewardIdList.Add(81);
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            rewardItemList[i].Init(rewardIdList[i]);
        }
        index = 0;
        rewardCount = 3;
        Invoke("OpenTreaSureCallBack", delayTime);
        this.rewardResultIdList = rewardIdList;
    }

    /// <summary>
    /// 奖励发放总接口（随机获得奖励）
    /// </summary>
    /// <param name="totalProbabilityDic">面板显示总概率</param>
    /// <param name="singleProbabilityDic">物品组合概率</param>
    /// <param name="count">奖励数量</param>
    private void OpenTreasure(Dictionary<int, float> totalProbabilityDic, Dictionary<int, Dictionary<int, float>> singleProbabilityDic, float delayTime, int count = 3)
    {
        // First asks ProbabilityTool for count prop types weighted by the totals, then draws one
        // row from each type's per-row table. Every returned key must therefore exist in
        // singleProbabilityDic.
        List<int> tList = SingletonBase<ProbabilityTool>.Instance.GetRandArray(totalProbabilityDic, count);

        for (int i = 0; i < tList.Count; i++)
        {
            int randomData = SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(singleProbabilityDic[tList[i]]);
            rewardItemList[i].Init(randomData);
            // Appended rather than assigned, so ids from an earlier open would remain unless
            // HidePanel cleared the list first.
            rewardResultIdList.Add(randomData);
        }
        index = 0;
        // rewardCount comes from count, not tList.Count, so the reveal steps expect exactly count
        // ids to have been drawn.
        rewardCount = count;
        // Invoke finds the method by name, so renaming OpenTreaSureCallBack breaks every open
        // path.
        Invoke("OpenTreaSureCallBack", delayTime);
    }

    /// <summary>
    /// 奖励发放总接口（钻石宝箱打开专用）
    /// </summary>
    private void OpenJewelTreasureReward(float delayTime)
    {
        List<int> rewardIdList = new List<int>();
        // Same two-stage draw as OpenTreasure with count fixed at 3, but using the jewel tables.
        List<int> rewardTypeList = SingletonBase<ProbabilityTool>.Instance.GetRandArray(jewelTreasureUpgradePropProbability, 3);
        for (int i = 0; i < rewardTypeList.Count; i++)
        {
            int data = SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[rewardTypeList[i]]);
            rewardIdList.Add(data);
        }
        for (int i = 0; i < rewardIdList.Count; i++)
        {
            rewardItemList[i].Init(rewardIdList[i]);
        }
        index = 0;
        rewardCount = 3;
        Invoke("OpenTreaSureCallBack", delayTime);
        this.rewardResultIdList = rewardIdList;
    }

    /// <summary>
    /// Each call reveals rewardItemList[index], advances index and plays the reveal particles. The
    /// call after the last reveal ends the reveal step. Example with rewardCount 3: calls 1 to 3
    /// show slots 0, 1 and 2, and call 4 moves on.
    /// </summary>
    public void OpenTreaSureCallBack()
    {
        if (index >= rewardCount)
        {
            // When the treble-reward ad switch is on, the result panel opens; when it is off, the
            // panel closes at once with no ad offer.
            if (MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adTreasureTrebleReward))
            {
                this.InitRewardResultPanel();
            }
            else
            {
                UIManager.Instance.HidePanel(PanelType.MainTreasureWinningPanel);
            }
            return;
        }
        rewardItemList[index].Show();
        index++;
        kaijiangliPs.Play();
    }

    /// <summary>
    /// 显示宝箱结算界面
    /// </summary>
    public void InitRewardResultPanel()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        this.goDoubleRewardBtn.SetActive(true);
        this.goRewardResultContainer.SetActive(true);
        this.goRewardResultContainer.GetComponent<UIDotweenEffect>().DotweenEffectPlay(null);
        // Three results are laid out as a triangle at 0.8 scale, and slots 3 and 4 are hidden. Any
        // other count fills slots from 0 at 0.5 scale and places all five slots in two rows, two
        // above three.
        if (this.rewardResultIdList.Count == 3)
        {
            for (int i = 0; i < 3; i++)
            {
                this.goRewardResultItem[i].transform.localScale = Vector3.one * 0.8f;
                this.goRewardResultItem[i].SetActive(true);
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().Init(this.rewardResultIdList[i]);
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().psLegend.transform.localScale = Vector3.one * 0.8f;
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().psSenior.transform.localScale = Vector3.one * 0.8f;
            }
            this.goRewardResultItem[0].transform.localPosition = new Vector3(-10, 287, 0);
            this.goRewardResultItem[1].transform.localPosition = new Vector3(-139, 106, 0);
            this.goRewardResultItem[2].transform.localPosition = new Vector3(143, 104, 0);
            this.goRewardResultItem[3].SetActive(false);
            this.goRewardResultItem[4].SetActive(false);
        }
        else
        {
            for (int i = 0; i < this.rewardResultIdList.Count; i++)
            {
                this.goRewardResultItem[i].transform.localScale = Vector3.one * 0.5f;
                this.goRewardResultItem[i].SetActive(true);
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().Init(this.rewardResultIdList[i]);
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().psLegend.transform.localScale = Vector3.one * 0.6f;
                this.goRewardResultItem[i].GetComponent<MainRewardResultItem>().psSenior.transform.localScale = Vector3.one * 0.6f;
            }
            this.goRewardResultItem[0].transform.localPosition = new Vector3(-121, 285, 0);
            this.goRewardResultItem[1].transform.localPosition = new Vector3(112, 285, 0);
            this.goRewardResultItem[2].transform.localPosition = new Vector3(-184, 96, 0);      
            this.goRewardResultItem[3].transform.localPosition = new Vector3(15, 96, 0);
            this.goRewardResultItem[4].transform.localPosition = new Vector3(212, 96, 0);
        }

        // ShowTreasureType tells analytics which chest produced this result panel.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TreasureDoubleReward_Show, "type", ShowTreasureType);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureDoubleReward, AdEventType.Show, "state", "Show");
    }

    public void CloseOnClick()
    {
       // Closes with no ad bonus and reports the close to both analytics events.
       UIManager.Instance.HidePanel(PanelType.MainTreasureWinningPanel);
       CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TreasureDoubleReward_ClickClose, "type", ShowTreasureType);
       CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureDoubleReward, AdEventType.Close, "state", "Close");
    }

    public void DoubleRewardOnClick()
    {
       // The outcome arrives in DoubleRewardAdvertiseFinish; the panel stays unchanged until then.
       MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(
           AdvertisementData.SwitchType.adTreasureDoubleReward, DoubleRewardAdvertiseFinish);
       CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureDoubleReward, AdEventType.Click, "state", "Click");
    }

    public void TrebleRewardOnClick()
    {
       MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adTreasureTrebleReward, TrebleRewardAdvertiseFinish);
       CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureTrebleReward, AdEventType.Click, "state", "Click");
    }

    public void DoubleRewardAdvertiseFinish(bool isSuccess)
    {
        // A failed or unfinished ad leaves the button and rewards as they were, so the player can
        // try again or close.
        if (!isSuccess)
        {
            return;
        }
        // Hiding the button stops a second double request during the 1.2 s before
        // DelayHideTreasureWinningPanel closes the panel.
        this.goDoubleRewardBtn.gameObject.SetActive(false);
        for (int i = 0; i < this.rewardResultIdList.Count; i++)
        {
            goRewardResultItem[i].GetComponent<MainRewardResultItem>().DoubleTreasureReward();
        }
        Invoke("DelayHideTreasureWinningPanel", 1.2f);
    }

    /// <summary>
    /// Same flow as DoubleRewardAdvertiseFinish but applies TrebleTreasureReward; it also hides
    /// goDoubleRewardBtn.
    /// </summary>
    public void TrebleRewardAdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        this.goDoubleRewardBtn.gameObject.SetActive(false);
        for (int i = 0; i < this.rewardResultIdList.Count; i++)
        {
            goRewardResultItem[i].GetComponent<MainRewardResultItem>().TrebleTreasureReward();
        }
        Invoke("DelayHideTreasureWinningPanel", 1.2f);
    }
    
    /// <summary>
    /// Reached only through Invoke by name from the two ad callbacks.
    /// </summary>
    private void DelayHideTreasureWinningPanel()
    {
        UIManager.Instance.HidePanel(PanelType.MainTreasureWinningPanel);
    }
}
