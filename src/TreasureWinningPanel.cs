/*
 * Builds reward probability tables for three chest kinds from TreasureProbabilityData once at
 * init, then animates a chest's drop and opening and draws reward ids when one of the Open methods
 * is called. Each open path ends in a DOTween sequence whose completion fills the pooled
 * RewardItem views and schedules OpenTreaSureCallBack, which reveals one item per call using index
 * and rewardCount. After the last item, the result screen with double and treble ad buttons is
 * shown if the treble ad switch is on; otherwise the panel hides. rewardResultIdList is shared by
 * the draw, the result screen and the ad callbacks, and HidePanel clears it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureWinningPanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel, so it stays null until the panel has been initialized.
    /// </summary>
    public static TreasureWinningPanel Instance = null;

    public GameObject normalTreasure; // 普通宝箱
    public GameObject freeTreasure; // 免费宝箱
    public GameObject JewelTreasure; // 宝石宝箱

    public Animator normalAnimator;
    public Animator freeAnimator;
    public Animator jewelAnimator; // 宝箱动画
    public Animator missileAnimator; // 导弹动画

    public Transform rewardContent;
    public ParticleSystem normalTreasureOpenPs; // 开宝箱特效 普通宝箱
    public ParticleSystem freeOpenPs; // 开宝箱特效 免费宝箱
    public ParticleSystem jewelOpenPs; // 开宝箱特效 宝石宝箱
    public ParticleSystem baozhaPs; // 爆炸特效
    public ParticleSystem kaijiangliPs;

    /// <summary>
    /// index is the next pooled reward view to reveal, and rewardCount is how many views are
    /// revealed before the result screen; every draw resets both.
    /// </summary>
    private int index;
    private int rewardCount;

    public GameObject goRewardResultContainer;
    public GameObject goRewardResultDesc;
    public GameObject goDoubleRewardBtn;
    public GameObject goTrebleRewardBtn;
    public GameObject[] goRewardResultItem;

    /// <summary>
    /// Sent as the "type" analytics parameter, and each Open method overwrites it with its chest
    /// kind.
    /// </summary>
    private string ShowTreasureType = "Normal";

    #region 宝箱奖励概率

    // 普通宝箱 道具类型及其概率
    Dictionary<int, float> normalTreasureTotalProbability = new Dictionary<int, float>();

    // 普通宝箱 道具id 及对应单个概率
    Dictionary<int, Dictionary<int, float>> normalTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    // 免费宝箱 道具类型及其概率
    Dictionary<int, float> freeTreasureTotalProbability = new Dictionary<int, float>();

    // 免费宝箱 道具id 及对应单个概率
    Dictionary<int, Dictionary<int, float>> freeTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    // 宝石宝箱 道具类型及其概率
    Dictionary<int, float> jewelTreasureTotalProbability = new Dictionary<int, float>();

    // 宝石宝箱 道具id 及对应单个概率
    Dictionary<int, Dictionary<int, float>> jewelTreasureSingleProbability = new Dictionary<int, Dictionary<int, float>>();

    // 宝石宝箱 4种升级材料 道具id 及对应概率
    Dictionary<int, float> jewelTreasureUpgradePropProbability = new Dictionary<int, float>();

    #endregion

    #region 数据

    /// <summary>
    /// InitData fills this pool with five views, and draws fill it by position, so a draw of more
    /// than five rewards would index past its end.
    /// </summary>
    private List<RewardItem> rewardItemList = new List<RewardItem>(); // 宝箱奖励列表
    /// <summary>
    /// Normal and free draws append to this list, while the first-open and jewel draws replace it;
    /// HidePanel clears it so the next append starts from empty.
    /// </summary>
    private List<int> rewardResultIdList = new List<int>(); // 开宝箱获得的奖励id
    public bool isHasLegendReward;

    #endregion

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        // This is the same start point that the open methods reset to before their drop tweens
        // move Y down to -2.
        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);
        freeTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);
        JewelTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);

        InitData();
    }

    /// <summary>
    /// Reads rows 1..allCount in order and relies on each chest kind's rows being contiguous, with
    /// rows of the same prop type next to each other. For each chest kind, it sums probabilities
    /// per prop type into the Total dictionary. It also copies each run of consecutive rows into a
    /// row-id to probability dictionary, which it stores in the Single dictionary under that run's
    /// prop type. A run is stored when the prop type changes, or at rows 30, 50 and 85, which the
    /// code treats as the last rows of the normal, free and jewel blocks.
    /// </summary>
    private void InitData()
    {
        int allCount = SingletonBase<TreasureProbabilityData>.Instance.GetDataRow();

        Dictionary<int, float> tempSingleProbabilityDic = new Dictionary<int, float>();

        // Seeded from row 1, so the first row does not trigger storing an empty run.
        int lastPropType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(1);
        for (int i = 1; i <= allCount; i++)
        {
            TreasureType treasureType = SingletonBase<TreasureProbabilityData>.Instance.GetTreasureType(i);
            int propType = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i);
            float probability = SingletonBase<TreasureProbabilityData>.Instance.GetProbability(i);
            switch (treasureType)
            {
                // 普通宝箱
                case TreasureType.Normal:
                    if (normalTreasureTotalProbability.ContainsKey(propType))
                    {
                        normalTreasureTotalProbability[propType] += probability;
                    }
                    else
                    {
                        normalTreasureTotalProbability.Add(propType, probability);
                    }
                    // Example: rows 1–2 have prop type 1 and row 3 has type 2. Rows 1 and 2 go
                    // into the temp run; at row 3 the type differs, so {1,2} is stored under type
                    // 1, lastPropType becomes 2, and row 3 starts the new run.
                    if (propType != lastPropType || i == 30)
                    {
                        // Row 30 is added before storing so it lands in the current run, and the
                        // guard below keeps it from being added a second time.
                        if (i == 30)
                        {
                            tempSingleProbabilityDic.Add(i, probability);
                        }
                        // A copy is stored because tempSingleProbabilityDic is cleared and reused
                        // for the next run.
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (int key in tempSingleProbabilityDic.Keys)
                        {
                            tempDic.Add(key, tempSingleProbabilityDic[key]);
                        }
                        if (!normalTreasureSingleProbability.ContainsKey(lastPropType))
                        {
                            normalTreasureSingleProbability.Add(lastPropType, tempDic);
                        }
                        tempSingleProbabilityDic.Clear();
                        // At the block end, lastPropType is read from the next row, which opens
                        // the free block, so row 31 does not store a stale run.
                        lastPropType = i == 30 ? SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i + 1) : propType;
                    }
                    if (i != 30)
                    {
                        tempSingleProbabilityDic.Add(i, probability);
                    }
                    break;
                // 免费宝箱
                case TreasureType.Free:
                    if (freeTreasureTotalProbability.ContainsKey(propType))
                    {
                        freeTreasureTotalProbability[propType] += probability;
                    }
                    else
                    {
                        freeTreasureTotalProbability.Add(propType, probability);
                    }
                    // Uses the same grouping as the normal block but closes at row 50; because Add
                    // is used without a key check, each prop type must form a single run here or
                    // Add throws on the repeated key.
                    if (propType != lastPropType || i == 50)
                    {
                        if (i == 50)
                        {
                            tempSingleProbabilityDic.Add(i, probability);
                        }
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (int key in tempSingleProbabilityDic.Keys)
                        {
                            tempDic.Add(key, tempSingleProbabilityDic[key]);
                        }
                        freeTreasureSingleProbability.Add(lastPropType, tempDic);
                        tempSingleProbabilityDic.Clear();
                        // Row 51's prop type seeds the jewel block.
                        lastPropType = i == 50 ? SingletonBase<TreasureProbabilityData>.Instance.GetPropType(i + 1) : propType;
                    }
                    if (i != 50)
                    {
                        tempSingleProbabilityDic.Add(i, probability);
                    }
                    break;
                // 宝石宝箱
                case TreasureType.Jewel:
                    if (jewelTreasureTotalProbability.ContainsKey(propType))
                    {
                        jewelTreasureTotalProbability[propType] += probability;
                        // Prop types 6–9 are also totalled in their own table, which
                        // OpenJewelTreasureReward uses to draw three upgrade types.
                        if (propType == 6 || propType == 7 || propType == 8 || propType == 9)
                        {
                            jewelTreasureUpgradePropProbability[propType] += probability;
                        }
                    }
                    else
                    {
                        jewelTreasureTotalProbability.Add(propType, probability);
                        if (propType == 6 || propType == 7 || propType == 8 || propType == 9)
                        {
                            jewelTreasureUpgradePropProbability.Add(propType, probability);
                        }
                    }
                    // Uses the same grouping again, closing at row 85.
                    if (propType != lastPropType || i == 85)
                    {
                        if (i == 85)
                        {
                            tempSingleProbabilityDic.Add(i, probability);
                        }
                        Dictionary<int, float> tempDic = new Dictionary<int, float>();
                        foreach (int key in tempSingleProbabilityDic.Keys)
                        {
                            tempDic.Add(key, tempSingleProbabilityDic[key]);
                        }
                        jewelTreasureSingleProbability.Add(lastPropType, tempDic);
                        tempSingleProbabilityDic.Clear();
                        lastPropType = propType;
                    }
                    tempSingleProbabilityDic.Add(i, probability);
                    break;
            }
        }

        // Creates the five reward views once, at zero scale under rewardContent; every later draw
        // reuses them through Init.
        for (int i = 0; i < 5; i++)
        {
            GameObject goRewardItem = ResourcesLoadManager.Instance.LoadUIItemPrefab("RewardItem");
            goRewardItem.transform.SetParent(rewardContent);
            goRewardItem.transform.localScale = Vector3.zero;
            goRewardItem.transform.localPosition = Vector3.zero;
            RewardItem rewardItem = goRewardItem.GetComponent<RewardItem>();
            rewardItemList.Add(rewardItem);
        }
        rewardResultIdList.Clear();
        // The result screen stays hidden until the reveal finishes.
        goRewardResultContainer.SetActive(false);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
    }

    public override void HidePanel()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        normalTreasureOpenPs.Stop();
        freeOpenPs.Stop();
        jewelOpenPs.Stop();
        baozhaPs.Stop();
        baozhaPs.gameObject.SetActive(false);
        missileAnimator.gameObject.SetActive(false);
        // When the free chest on TreasurePanel is inactive, both chest objects are turned back on
        // at full scale.
        if (!TreasurePanel.Instance.FreeTreasureObj.activeInHierarchy)
        {
            TreasurePanel.Instance.FreeTreasureObj.SetActive(true);
            TreasurePanel.Instance.JewelTreasureObj.SetActive(true);
            TreasurePanel.Instance.FreeTreasureObj.transform.localScale = Vector3.one;
            TreasurePanel.Instance.JewelTreasureObj.transform.localScale = Vector3.one;
            TreasurePanel.Instance.goNormalTreasureBtn.SetActive(true); // 开完免费宝箱 显示普通宝箱按钮
        }
        // Needed because OpenTreasure appends; without this, a second normal or free open would
        // carry the previous ids into the result screen.
        rewardResultIdList.Clear();
        goRewardResultContainer.SetActive(false);
        base.HidePanel();
    }

    // 飞机导弹
    public void OpenNormalTreasure(bool bNormal = true)
    {
        // bNormal chooses between the plain open (drop, shake, lid) and the missile open (drop,
        // then explosion), and the delays are matched to PlayNormalOpenEffect. On the plain path
        // the sequence lasts 0.5 + 0.5 = 1.0 s, so the reveal starts at 1.5 s, after the lid
        // trigger at 0.9 s and the particles at 1.1 s. On the missile path the sequence lasts 0.5
        // s, so the reveal is scheduled at 0.5 + 1.29 = 1.79 s, close to the open particles at 0.3
        // + 1.5 = 1.8 s.
        ShowTreasureType = "Normal";
        normalTreasure.SetActive(true);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        normalAnimator.SetTrigger("IdleTrigger");
        // Resets the chest to the drop start, so repeated opens replay from the same height.
        normalTreasure.transform.localPosition = new Vector3(-0.6f, 3.5f, 0f);

        Sequence seq = DOTween.Sequence();
        seq.Append(normalTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.Linear));
        if (bNormal)
        {
            // The position shake is its own tween outside seq; its 0.5 s delay makes it overlap
            // the rotation shake.
            normalTreasure.transform.DOShakePosition(0.5f, 0.15f, 10, 90f, false, true).SetDelay(0.5f);
            seq.Append(normalTreasure.transform.DOShakeRotation(0.5f, Vector3.forward * 30f, 10, 90f, true).SetEase(Ease.OutQuint));
        }
        seq.Play();

        seq.OnComplete(() =>
        {
            float delayTime = 0f;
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
            // While this guide state is false, the fixed rewards replace the random draw.
            if (!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
            {
                FirstOpenNormalTreasure(delayTime);
            }
            else
            {
                OpenTreasure(normalTreasureTotalProbability, normalTreasureSingleProbability, delayTime, 3);
            }
        });

        StartCoroutine(PlayNormalOpenEffect(bNormal));
    }

    /// <summary>
    /// Runs alongside the sequence, and its waits are measured from the call in OpenNormalTreasure.
    /// </summary>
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
        // The sequence lasts 0.5 + 0.8 + 0.6 = 1.9 s and the reveal has no extra delay, so items
        // appear at 1.9 s, after the lid trigger at 1.2 s and the particles at 1.4 s.
        freeTreasure.transform.localPosition = new Vector3(-0.5f, 3.5f, 0f);
        freeTreasure.transform.localEulerAngles = new Vector3(0, 145f, 0);

        Sequence seq = DOTween.Sequence();
        seq.Append(freeTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.InCubic));
        freeTreasure.transform.DOShakePosition(0.5f, 0.15f, 10, 90f, false, true).SetDelay(0.5f);
        seq.Append(freeTreasure.transform.DOShakeRotation(0.8f, new Vector3(0, 0, 1) * 30f, 10, 90f, true).SetEase(Ease.OutQuint));
        seq.Append(freeTreasure.transform.DOLocalRotate(new Vector3(-5f, 123f, 0f), 0.6f, RotateMode.Fast));
        seq.Play();

        seq.OnComplete(() =>
        {
            AudioManager.Instance.PlaySound(SoundName.OpenTreasure);
            OpenTreasure(freeTreasureTotalProbability, freeTreasureSingleProbability, 0f, 3);
        });
        // Started by name, so StopCoroutine with the same name can stop it.
        StartCoroutine(nameof(PlayFreeOpenEffect));
    }

    private IEnumerator PlayFreeOpenEffect()
    {
        yield return new WaitForSeconds(1.2f);
        freeAnimator.SetTrigger("NormalTrigger"); // 宝箱开
        yield return new WaitForSeconds(0.2f);
        freeOpenPs.Play(); // 开箱粒子
    }

    public void OpenJewelTreasure()
    {
        ShowTreasureType = "Jewel";
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(true);
        JewelTreasure.transform.localPosition = new Vector3(-0.7f, 3.5f, 0f);
        jewelAnimator.SetTrigger("IdleTrigger");
        Sequence seq = DOTween.Sequence();
        // The sequence lasts 0.5 + 0.1 = 0.6 s, and the reveal is scheduled 1.29 s later at 1.89
        // s, just after the open particles at 0.3 + 1.5 = 1.8 s.
        seq.Append(JewelTreasure.transform.DOLocalMoveY(-2f, 0.5f).SetEase(Ease.InCubic)).AppendInterval(0.1f);
        seq.Play();
        seq.OnComplete(() =>
        {
            OpenJewelTreasureReward(1.29f);
            AudioManager.Instance.PlaySound(SoundName.BurstTreasure);
        });
        StartCoroutine(nameof(PlayJewelOpenEffect));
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

    // 需求特殊规则：第一次开普通宝箱必得固定的三个奖励
    private void FirstOpenNormalTreasure(float delayTime)
    {
        // These three values are used directly as reward ids and bypass the probability tables
        // entirely.
        List<int> rewardIdList = new List<int>();
        rewardIdList.Add(1);
        rewardIdList.Add(43);
        rewardIdList.Add(80);

        for (int i = 0; i < rewardIdList.Count; i++)
        {
            rewardItemList[i].Init(rewardIdList[i]);
        }
        index = 0;
        rewardCount = 3;
        Invoke("OpenTreaSureCallBack", delayTime);
        // Replaces the result list, so the result screen shows exactly these three ids; this
        // assignment happens before the callback runs, because Invoke fires on a later frame.
        rewardResultIdList = rewardIdList;
    }

    // totalProbabilityDic 对应宝箱总概率(key：奖品类型；Value：概率)  singleProbabilityDic 对应宝箱单个概率（key：奖品类型；Value：奖品的ID池）
    private void OpenTreasure(Dictionary<int, float> totalProbabilityDic, Dictionary<int, Dictionary<int, float>> singleProbabilityDic, float delayTime, int count = 3)
    {
        // Returns one prop type per slot; each returned type must have a run in
        // singleProbabilityDic, or the indexer below throws KeyNotFoundException.
        List<int> typeList = SingletonBase<ProbabilityTool>.Instance.GetRandArray(totalProbabilityDic, count); // 获取奖品类型组
        for (int i = 0; i < typeList.Count; i++)
        {
            Debug.Log(typeList[i]);
            int rewardId = SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(singleProbabilityDic[typeList[i]]);// 获取该类型下的随机奖品ID
            Debug.Log("id:" + rewardId);
            // Slot i of the pool shows the i-th draw, and the id is also recorded for the result
            // screen.
            rewardItemList[i].Init(rewardId);
            rewardResultIdList.Add(rewardId);
        }
        index = 0;
        rewardCount = count;
        // OpenTreaSureCallBack is invoked by its string name, so renaming it would silently stop
        // the reveal.
        Invoke("OpenTreaSureCallBack", delayTime);
    }

    private void OpenJewelTreasureReward(float delayTime)
    {
        List<int> rewardIdList = new List<int>();
        // A jewel reward is always built as one draw from type 2, one draw from type 3 or type 1
        // chosen by a coin flip, and then one draw for each upgrade type picked from types 6–9 by
        // their summed weights.
        rewardIdList.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[2]));
        if (Random.value < 0.5f)  //紫防护罩和导弹 由这个随机数二选一
        {
            rewardIdList.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[3])); //导弹
        }
        else
        {
            rewardIdList.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[1]));  //紫色防护罩
        }
        List<int> typeList = SingletonBase<ProbabilityTool>.Instance.GetRandArray(jewelTreasureUpgradePropProbability, 3);
        for (int i = 0; i < typeList.Count; i++)
        {
            rewardIdList.Add(SingletonBase<ProbabilityTool>.Instance.GetSingleRandNum(jewelTreasureSingleProbability[typeList[i]]));
        }

        for (int i = 0; i < rewardIdList.Count; i++)
        {
            rewardItemList[i].Init(rewardIdList[i]);
        }
        index = 0;
        // Set to 5 to match the two fixed slots plus the three upgrade draws.
        rewardCount = 5;
        Invoke("OpenTreaSureCallBack", delayTime);
        rewardResultIdList = rewardIdList;
    }

    /// <summary>
    /// Each call reveals one pooled view and plays the reveal particles. Once index reaches
    /// rewardCount, the treble ad switch decides between showing the result screen and closing the
    /// panel. With rewardCount 3, calls one to three reveal slots 0, 1 and 2, and the fourth call
    /// ends the reveal.
    /// </summary>
    public void OpenTreaSureCallBack()
    {
        if (index >= rewardCount)
        {
            if (MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adTreasureTrebleReward))
            {
                InitRewardResultPanel();
            }
            else
            {
                UIManager.Instance.HidePanel(PanelType.TreasureWinningPanel);
            }
            return;
        }

        rewardItemList[index].Show();
        index++;
        kaijiangliPs.Play();
    }

    /// <summary>
    /// Exactly three results get a 0.8-scale triangle layout with slots 3 and 4 hidden; any other
    /// count gets 0.5 scale and a fixed five-slot layout. goRewardResultItem needs at least five
    /// entries, because slots 3 and 4 are touched in both branches.
    /// </summary>
    public void InitRewardResultPanel()
    {
        normalTreasure.SetActive(false);
        freeTreasure.SetActive(false);
        JewelTreasure.SetActive(false);
        goDoubleRewardBtn.SetActive(true);
        goTrebleRewardBtn.SetActive(true);
        goRewardResultContainer.SetActive(true);
        // The container must carry a UIDotweenEffect component, or GetComponent returns null here.
        goRewardResultContainer.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
        goRewardResultDesc.SetActive(false);
        if (rewardResultIdList.Count == 3)
        {
            for (int i = 0; i < 3; i++)
            {
                goRewardResultItem[i].transform.localScale = Vector3.one * 0.8f;
                goRewardResultItem[i].SetActive(true);
                goRewardResultItem[i].GetComponent<RewardResultItem>().Init(rewardResultIdList[i]);
                goRewardResultItem[i].GetComponent<RewardResultItem>().psLegend.transform.localScale = Vector3.one * 0.8f;
                goRewardResultItem[i].GetComponent<RewardResultItem>().psSenior.transform.localScale = Vector3.one * 0.8f;
            }
            goRewardResultItem[0].transform.localPosition = new Vector3(-10f, 287f, 0f);
            goRewardResultItem[1].transform.localPosition = new Vector3(-139f, 106f, 0f);
            goRewardResultItem[2].transform.localPosition = new Vector3(143f, 104f, 0f);
            goRewardResultItem[3].SetActive(false);
            goRewardResultItem[4].SetActive(false);
        }
        else
        {
            for (int i = 0; i < rewardResultIdList.Count; i++)
            {
                goRewardResultItem[i].transform.localScale = Vector3.one * 0.5f;
                goRewardResultItem[i].SetActive(true);
                goRewardResultItem[i].GetComponent<RewardResultItem>().Init(rewardResultIdList[i]);
                goRewardResultItem[i].GetComponent<RewardResultItem>().psLegend.transform.localScale = Vector3.one * 0.6f;
                goRewardResultItem[i].GetComponent<RewardResultItem>().psSenior.transform.localScale = Vector3.one * 0.6f;
            }

            goRewardResultItem[0].transform.localPosition = new Vector3(-121f, 285f, 0f);
            goRewardResultItem[1].transform.localPosition = new Vector3(112f, 285f, 0f);
            goRewardResultItem[2].transform.localPosition = new Vector3(-184f, 96f, 0f);
            goRewardResultItem[3].transform.localPosition = new Vector3(15f, 96f, 0);
            goRewardResultItem[4].transform.localPosition = new Vector3(212f, 96f, 0f);
        }
        // The legend description is shown only when isHasLegendReward is true.
        goRewardResultDesc.SetActive(isHasLegendReward);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TreasureDoubleReward_Show, "type", ShowTreasureType);
    }

    /// <summary>
    /// Hides the panel and reports the close with the chest kind that was opened.
    /// </summary>
    public void CloseOnClick()
    {
        UIManager.Instance.HidePanel(PanelType.TreasureWinningPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TreasureDoubleReward_ClickClose, "type", ShowTreasureType);
    }

    public void DoubleRewardOnClick()
    {
        // The ad outcome arrives later through DoubleRewardAdvertiseFinish, while the click itself
        // is reported at once, before that outcome is known.
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adTreasureDoubleReward, DoubleRewardAdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureDoubleReward, AdEventType.Click, "state", "Click");
    }

    public void TrebleRewardOnClick()
    {
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adTreasureTrebleReward, TrebleRewardAdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_TreasureTrebleReward, AdEventType.Click, "state", "Click");
    }

    public void DoubleRewardAdvertiseFinish(bool isSuccess)
    {
        // On failure both buttons stay visible so the player can try again. On success both are
        // hidden so only one multiplier applies, every shown result item is doubled, and the panel
        // closes 1.2 s later.
        if (!isSuccess) return;
        goDoubleRewardBtn.gameObject.SetActive(false);
        goTrebleRewardBtn.gameObject.SetActive(false);
        for (int i = 0; i < rewardResultIdList.Count; i++)
        {
            goRewardResultItem[i].GetComponent<RewardResultItem>().DoubleTreasureReward();
        }

        Invoke("DelayHideTreasureWinningPanel", 1.2f);
    }

    public void TrebleRewardAdvertiseFinish(bool isSuccess)
    {
        // Follows the same flow as the double reward, but applies the treble multiplier to each
        // shown result item.
        if (!isSuccess) return;
        goDoubleRewardBtn.gameObject.SetActive(false);
        goTrebleRewardBtn.gameObject.SetActive(false);
        for (int i = 0; i < rewardResultIdList.Count; i++)
        {
            goRewardResultItem[i].GetComponent<RewardResultItem>().TrebleTreasureReward();
        }

        Invoke("DelayHideTreasureWinningPanel", 1.2f);
    }

    /// <summary>
    /// Called by its string name through Invoke from both ad callbacks.
    /// </summary>
    void DelayHideTreasureWinningPanel()
    {
        UIManager.Instance.HidePanel(PanelType.TreasureWinningPanel);
    }
}
