/*
 * Builds and runs a 14-day sign-in panel whose state lives in PlayerData. InitPanel hides both
 * click particles and calls InitData. InitData clears the today-signed flag when the stored last
 * sign time is missing or from an earlier calendar day, then loads and places one SignItem per day
 * into SignItemList. OnClick either closes the panel, if today is already signed, or completes the
 * next day. After a full run it instead resets the streak and opens the treasure panel, then
 * stamps the time and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SignPanel : PanelBase
{
    public ParticleSystem meiridianjiPs;
    public ParticleSystem chaojidianjiPs;

    public ParticleSystem chaojidianji01Ps;
    public ParticleSystem chaojidianji02Ps;
    public Transform containerTran;

    /// <summary>
    /// OnClick's bound of 15 relies on this count, so it only ever indexes items 0 to 13.
    /// </summary>
    private const int days = 14;

    private float xOffset = 125;
    private float yOffset = 200;

    private List<SignItem> SignItemList = new List<SignItem>();

    public override void InitPanel()
    {
        base.InitPanel();
        meiridianjiPs.gameObject.SetActive(false);
        chaojidianjiPs.gameObject.SetActive(false);
        InitData();
    }

    private void InitData()
    {
        string lastTimeStr = SingletonBase<PlayerData>.Instance.GetLastSignTime();
        if (string.IsNullOrEmpty(lastTimeStr))
        {
            // No stored sign time means nothing was recorded yet, so the streak starts from zero.
            SingletonBase<PlayerData>.Instance.SetContinuousSignDays(0);
            SingletonBase<PlayerData>.Instance.SetCurrentDaySignState(false);
        }
        else 
        {
            DateTime lastDate;
            if (!DateTime.TryParse(lastTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDate))
            {
                // An unparsable time falls back to MinValue, which makes the day difference below
                // large enough to clear today's flag.
                lastDate = DateTime.MinValue;
            }
            DateTime nowDate = DateTime.Now;
            TimeSpan remaimDay = nowDate.Date - lastDate.Date;
            // Only the today flag is cleared on a new calendar day; the streak count is left as
            // stored, so a skipped day does not reset it here.
            if (remaimDay.TotalDays >= 1)
            {
                SingletonBase<PlayerData>.Instance.SetCurrentDaySignState(false);
            }
        }
        for (int i = 1; i <= days; i++)
        {
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("SignItem");
            go.transform.SetParent(containerTran);

            // Column is i - (i-1)/5*5 - 1, that is (i-1) mod 5, and row is (i-1)/5 with integer
            // division. For example, i = 7 gives column 1 and row 1, placed at (-125, 110). Rows
            // of five start at -250, while the last row holds four items (days 11 to 14) and
            // starts at -187.5 so that it stays centred.
            if (i < 11)
            {
                go.transform.localPosition = new Vector3(-250 + xOffset * ((i - (i - 1) / 5 * 5 - 1)), 310 - (i - 1) / 5 * yOffset, 0);
            }
            else
            {
                go.transform.localPosition = new Vector3(-187.5f + xOffset * ((i - (i - 1) / 5 * 5 - 1)), 310 - (i - 1) / 5 * yOffset, 0);
            }
            // The reciprocal of the scale left by SetParent is applied to kuangPs after the item
            // is reset to unit scale. For example, a scale of 0.5 gives kuangPs a factor of 2.
            float temScaleRef = 1 / go.transform.localScale.x;
            go.transform.localScale = Vector3.one;
            SignItem item = go.GetComponent<SignItem>();
            item.kuangPs.transform.localScale *= temScaleRef;
            item.Init(i);

            SignItemList.Add(item);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The back action is blocked only while this panel is shown; HidePanel restores it.
        UIManager.Instance.isCanBack = false;
        if (Util.GetIsLongScreen())
        {
            chaojidianji01Ps.transform.GetChild(0).localScale = Vector3.one * 0.8f;
            chaojidianji02Ps.transform.GetChild(0).localScale = Vector3.one * 0.8f;
        }
        else
        {
            chaojidianji01Ps.transform.GetChild(0).localScale = Vector3.one;
            chaojidianji02Ps.transform.GetChild(0).localScale = Vector3.one;
        }

          MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SignStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.Instance.isCanBack = true;

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.SignEnd);
    }

    public void OnClick()
    {
        if (SingletonBase<PlayerData>.Instance.GetCurrentDaySignState())
        {
            UIManager.Instance.HidePanel(PanelType.SignPanel);
        }
        else
        {
            SingletonBase<PlayerData>.Instance.SetCurrentDaySignState(true);
            int continueSignDays = SingletonBase<PlayerData>.Instance.GetContinuousSignDays();
            // With a stored streak of 0 to 13, the item at that index is completed. For example,
            // 13 completes day 14 and stores 14, so the next day's click takes the else branch.
            if (continueSignDays + 1 < 15)
            {
                SignItemList[continueSignDays].SignComplete();
                SingletonBase<PlayerData>.Instance.SetContinuousSignDays(continueSignDays + 1);
                meiridianjiPs.transform.position = SignItemList[continueSignDays].transform.position;
                meiridianjiPs.gameObject.SetActive(true);
                // The delay runs by method name, so renaming ShowSignDoubleRewardPanel breaks it
                // silently.
                Invoke("ShowSignDoubleRewardPanel", 0.2f);
            }
            else
            {
                UIManager.Instance.HidePanel(PanelType.SignPanel);
                SingletonBase<PlayerData>.Instance.SetContinuousSignDays(0);
                UIManager.Instance.ShowPanel(PanelType.MainTreasureWinningPanel);
                MainTreasureWinningPanel.Instance.OpenJewelTreasure();

                chaojidianjiPs.gameObject.SetActive(true);
                if (Util.GetIsLongScreen())
                {                   
                    chaojidianjiPs.transform.GetChild(0).localScale = Vector3.one * 0.8f;
                }
                else
                {
                    chaojidianjiPs.transform.GetChild(0).localScale = Vector3.one;
                }
            }
            // The reported count is the day just signed, which is 15 on the reset branch.
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.MonthSign, "count", (continueSignDays + 1).ToString());
            // The invariant culture matches the TryParse in InitData, so the stored time reads
            // back on any device locale.
            SingletonBase<PlayerData>.Instance.SetLastSignTime(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            SingletonBase<PlayerData>.Instance.SaveData();
        }
    }

    private void ShowSignDoubleRewardPanel()
    {
        UIManager.Instance.ShowPanel(PanelType.SignDoubleRewardPanel);
    }
}
