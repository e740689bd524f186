/*
 * Builds the seven-day weekly sign-in panel. On init it reads the stored last and first sign times
 * and the streak, turns the times into whole days elapsed, and passes them, with each day's award
 * state, to seven SignWeekItem instances: six spawned into a grid and a seventh already placed in
 * the scene. CheckSignState then asks every item whether a reward can be claimed, saves the
 * inverse as today's sign state and toggles the main screen's tip. AfterGetSignAward reruns that
 * check and closes the panel once nothing is left to claim.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SignWeekPanel : PanelBase
{
    public static SignWeekPanel Instance;
    public SignWeekItem signDay7;
    public Transform containerTran;
    float xOffset = 210f;//下面2个表格的横向间隔
    float yOffset = 290f;//表格竖向间隔
    private List<SignWeekItem> signWeekItems = new List<SignWeekItem>();

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        InitData();
    }

    void InitData()
    {
        string lastSignTimeStr = PlayerData.Instance.GetWeekLastSignTime();
        double lastSignDay = 0;
        int continuousSignDays = 0;
        // With no recorded sign time, the streak is reset to 0 and lastSignDay stays 0.
        if (string.IsNullOrEmpty(lastSignTimeStr))
        {
            PlayerData.Instance.SetWeekContinuousSignDays(0);
        }
        else
        {
            continuousSignDays = PlayerData.Instance.GetWeekContinuousSignDays();
            // TotalDays is fractional and is truncated by the int casts at Init. For example, 1.9
            // days since the last sign is passed as 1.
            lastSignDay = (DateTime.Now - DateTime.Parse(lastSignTimeStr, CultureInfo.InvariantCulture)).TotalDays;
        }


        string firstSignTimeStr = PlayerData.Instance.GetWeekFirstSignTime();
        double firstSignDay = 0;
        // A missing first sign time is filled in from the last sign time, or else from now, and
        // saved, so the Parse below always has a string written in invariant culture.
        if (string.IsNullOrEmpty(firstSignTimeStr))
        {
            if (string.IsNullOrEmpty(lastSignTimeStr))
            {
                firstSignTimeStr = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                firstSignTimeStr = lastSignTimeStr;
            }
            PlayerData.Instance.SetWeekFirstSignTime(firstSignTimeStr);
        }
        firstSignDay = (DateTime.Now - DateTime.Parse(firstSignTimeStr, CultureInfo.InvariantCulture)).TotalDays;
        int[] signDayState = PlayerData.Instance.GetWeekExtraAwardGetState();
        float inverseScale = 1;
        for (int i = 1; i <= 6; i++)
        {
            GameObject signDayItemObj = ResourcesLoadManager.Instance.LoadUIItemPrefab("SignWeekItem");
            signDayItemObj.transform.SetParent(containerTran);
            // Integer division drives the grid. (i-1)/3 is the row, dropping yOffset per row, and
            // i - row*3 - 1 is the column 0..2. Example: i=4 gives row 1 and column 0, so x = -210
            // and y = 257 - 290 = -33.
            signDayItemObj.transform.localPosition = new Vector3(-xOffset + xOffset * (i - (i - 1) / 3 * 3 - 1), 257f - (i - 1) / 3 * yOffset, 0f);
            // The scale is read after SetParent, then reset to one. Its inverse multiplies the
            // getPS scale, so a scale of 2 here halves the particle object.
            inverseScale = 1 / signDayItemObj.transform.localScale.x;
            signDayItemObj.transform.localScale = Vector3.one;
            SignWeekItem signWeekItem = signDayItemObj.GetComponent<SignWeekItem>();
            signWeekItem.Init(i, signDayState[i - 1], (int)lastSignDay, continuousSignDays, (int)firstSignDay);
            signWeekItem.getPS.transform.localScale *= inverseScale;
            signWeekItems.Add(signWeekItem);
        }
        // Day 7 reads signDayState[6], so the stored state array needs at least seven entries.
        signDay7.Init(7, signDayState[6], (int)lastSignDay, continuousSignDays, (int)firstSignDay);
        signWeekItems.Add(signDay7);
        CheckSignState();
    }

    /// <summary>
    /// 是否有签到奖励可领取
    /// </summary>
    public bool CheckSignState()
    {
        bool isBtmSignPlayerBasic = false;

        // Stops at the first claimable item, so the flag ends true if any item, day 7 included,
        // reports a reward.
        for (int i = 0; i < signWeekItems.Count; i++)
        {
            isBtmSignPlayerBasic = signWeekItems[i].GetRewardState();
            if (isBtmSignPlayerBasic)
            {
                break;
            }
        }
        // Stored inverted: when nothing is left to claim, today counts as signed.
        PlayerData.Instance.SetWeekCurrentDaySignState(!isBtmSignPlayerBasic);
        MaininterfacePanel.Instance.signWeekTipObj.SetActive(isBtmSignPlayerBasic);
        return isBtmSignPlayerBasic;
    }

    /// <summary>
    /// 领取奖励之后
    /// </summary>
    public void AfterGetSignAward()
    {
        bool state = CheckSignState();
        if (state == false)
        {
            UIManager.Instance.HidePanel(PanelType.SignWeekPanel);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // SignWeekStart on show pairs with SignWeekEnd on hide.
        ADInterface.Instance.SendPointType(ADPointType.SignWeekStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        ADInterface.Instance.SendPointType(ADPointType.SignWeekEnd);
    }

    public void CloseOnClick()
    {
        UIManager.Instance.HidePanel(PanelType.SignWeekPanel);
    }
}
