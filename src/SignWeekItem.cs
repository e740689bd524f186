/*
 * Shows one day of a weekly sign-in list with two rewards: a daily sign reward and an extra reward
 * gated on the best score. Init fills the texts and sprites from SignWeekData and works out from
 * the streak and day offsets which rewards are claimable or already taken. It shows the get button
 * and effect when either reward is claimable. If the score target is not yet met, the item
 * subscribes to PlayerData.ScoreChangeEvent, and ScoreChange later unlocks the extra reward and
 * notifies SignWeekPanel. GetOnClick grants whichever rewards are claimable, records them, saves
 * once and tells the panel.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SignWeekItem : MonoBehaviour
{
    public Image rewardTypeImg;
    public Image rewardExtraTypeImg;
    public Text rewardText;
    public Text rewardExtraText;
    public Text targetText;
    public Text dayText;
    public GameObject getBtn;
    public GameObject getPS;
    public GameObject awardRight;
    public GameObject awardExtraRight;
    public GameObject award1;
    public GameObject award2;

    private int dayId;
    private int rewardCount;
    private int rewardExtraCount;
    private int targetScore;
    private bool canGetSignAward; //是否可以获取签到奖励
    private bool canGetExtraAward; //是否可以获取额外奖励
    /// <summary>
    /// True when this day lies before the next unsigned day, meaning its sign reward was already
    /// taken.
    /// </summary>
    private bool hasGetSignAward;

    public void Init(int dayid, int extraGetState, int signDayOffset, int continueSignDay, int realSignDayOffset)
    {
        this.dayId = dayid;
        SignWeekData signData = SingletonBase<SignWeekData>.Instance;
        dayText.text = signData.GetDay(dayId);

        rewardTypeImg.sprite = SpriteManager.Instance.GetSpriteByName(signData.GetAwardSpriteName(dayId));
        rewardExtraTypeImg.sprite = SpriteManager.Instance.GetSpriteByName(signData.GetAwardExtraSpriteName(dayId));
        rewardCount = signData.GetAwardCount(dayId);
        rewardText.text =  rewardCount.ToString();
        // The move is relative to the icon's current position, so each Init call on the same item
        // shifts it a further 20 units.
        if (rewardCount < 100)
        {
            rewardTypeImg.transform.localPosition -= new Vector3(20,0,0);
        }
        rewardExtraCount = signData.GetAwardExtraCount(dayId);
        rewardExtraText.text = rewardExtraCount.ToString();
        targetScore = signData.GetTargetScore(dayId);
        // Integer division drops the remainder, so a target of 25000 displays as 2.
        targetText.text = string.Format("总分达到{0}万", targetScore / 10000);

        hasGetSignAward = false;
        awardRight.SetActive(false);
        award1.SetActive(true);
        // Only the day right after the streak can be signed. It needs either an empty streak or a
        // signDayOffset of at least 1, which is at least a day since the last sign.
        if (dayId == continueSignDay + 1)
        {
            if(continueSignDay == 0)
            {
                canGetSignAward = true;
            }
            else if (signDayOffset >= 1)
            {
                canGetSignAward = true;
            }
        }
        else
        {
            canGetSignAward = false;
            if (dayId < continueSignDay + 1)
            {
                hasGetSignAward = true;
                awardRight.SetActive(true);
                award1.SetActive(false);
            }
        }


        awardExtraRight.SetActive(false);
        award2.SetActive(true);
        // An extraGetState of 1 marks the extra reward as already claimed, and that state takes
        // priority over everything below.
        if (extraGetState == 1)
        {
            canGetExtraAward = false;
            awardExtraRight.SetActive(true);
            award2.SetActive(false);
        }
        else if(canGetSignAward || hasGetSignAward || realSignDayOffset >= dayId -1)//有可能隔天登录
        {
            int scoreHistoryRecord = SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord();
            if (scoreHistoryRecord >= targetScore)
            {
                canGetExtraAward = true;
            }
            else
            {
                canGetExtraAward = false;
                // This subscription is removed only in ScoreChange, once the target is met.
                SingletonBase<PlayerData>.Instance.ScoreChangeEvent += ScoreChange;
            }
        }
        else
        {
            canGetExtraAward = false;
        }

        // A single button serves both rewards and stays visible while either one is pending.
        if (canGetSignAward || canGetExtraAward)
        {
            getPS.SetActive(true);
            getBtn.SetActive(true);
        }
        else
        {
            getPS.SetActive(false);
            getBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 获取当前物品的领取状态
    /// </summary>
    /// <returns></returns>
    public bool GetRewardState()
    {
        return canGetSignAward || canGetExtraAward;
    }

    /// <summary>
    /// 积分改变事件
    /// </summary>
    /// <param name="score"></param>
    private void ScoreChange(int score)
    {
        // Scores below the target are ignored and the handler stays subscribed.
        if (score >= targetScore)
        {
            canGetExtraAward = true;
            getPS.SetActive(true);
            getBtn.SetActive(true);
            SingletonBase<PlayerData>.Instance.ScoreChangeEvent -= ScoreChange;

            // The panel is asked to re-check after this item has already switched its own flags
            // and button on.
            SignWeekPanel.Instance.CheckSignState();
        }
    }

    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        // Each flag is cleared before granting, so one click can pay both rewards but neither one
        // twice.
        if(canGetSignAward)
        {
            canGetSignAward = false;
            PropType propType = SingletonBase<SignWeekData>.Instance.GetAwardType(dayId);
            SingletonBase<PlayerData>.Instance.AddPropNum(propType, SingletonBase<SignWeekData>.Instance.GetAwardCount(dayId));
            SingletonBase<PlayerData>.Instance.SetWeekLastSignTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            // The weekly streak grows by one per claimed sign reward, and the stored time uses the
            // invariant culture.
            SingletonBase<PlayerData>.Instance.SetWeekContinuousSignDays(SingletonBase<PlayerData>.Instance.GetWeekContinuousSignDays() + 1);
            PropertyDisplayPanel.Instance.SetIcon1Effect(rewardTypeImg, propType);

            awardRight.SetActive(true);
            award1.SetActive(false);


            //收集信息
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.SevenDaysSign, "count", dayId.ToString());
        }

        if(canGetExtraAward)
        {
            canGetExtraAward = false;
            PropType propType = SingletonBase<SignWeekData>.Instance.GetAwardExtraType(dayId);
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<SignWeekData>.Instance.GetAwardExtraType(dayId), SingletonBase<SignWeekData>.Instance.GetAwardExtraCount(dayId));
            // The claim is persisted per day, which is the state Init later reads back as
            // extraGetState.
            SingletonBase<PlayerData>.Instance.SetWeekExtraAwardGetStateToGet(dayId);
            PropertyDisplayPanel.Instance.SetIcon2Effect(rewardExtraTypeImg, propType);

            awardExtraRight.SetActive(true);
            award2.SetActive(false);

            //收集信息
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.SevenDaysSignDLC, "count", dayId.ToString());
        }
        // Data is saved once after both grants, so a single click produces a single save.
        SingletonBase<PlayerData>.Instance.SaveData();

        getPS.SetActive(false);
        getBtn.SetActive(false);
        // The button is hidden even when neither branch ran, and the panel is always notified
        // afterwards.
        SignWeekPanel.Instance.AfterGetSignAward();
    }
}
