/*
 * Holds the ad rules. A JSON config gives the master switch, the per-type switches, each type's
 * daily maximum and minimum interval, and the adBtn reward tables. It is loaded from Resources at
 * construction and can be replaced by the downloaded copy. Saved data accessed through
 * GetProperty, SetProperty and SaveData keeps each type's count for the day and its last-play time
 * under "<type>Config". GetSwitch checks the switches and guide state, then IsAdEnable resets a
 * stale day's count and tests the limit and interval. SetAdEnable, called for a finished ad,
 * increments the count and stamps the time.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 广告数据
/// </summary>
public class AdvertisementData : IJsonData<AdvertisementData>
{
    /// <summary>
    /// Member names are used as text. ToString() gives the key in the config's switch section and
    /// the prefix of the "&lt;name&gt;Config" sections, so renaming a member breaks those lookups.
    /// </summary>
    public enum SwitchType
    {
        total,//开关
        //死亡可获得宝箱的广告播放机制
        treasureNormal,//免费领取宝箱
        treasureBuy,//购买宝箱
        treasureFree,//开启免费宝箱
        reborn,//死亡复生
        building,//建筑升级
        role,//角色升级
        gameEnd,//结算双倍金币
        adBtn,//主界面飞机、功勋值、扫货红包、升级装备并继续飞行
        turnplate,//大力神转盘
        adBtnAgain,//再次获取广告机制
        adRedPacket,//图标栏获取飞行红包、再次飞行页面红包、升级装备并继续飞行
        adTreasure,//图标栏获取功勋宝箱、飞行页面功勋宝箱
        adUnlockBase,//解锁基地等级
        adSkill,//再次获取技能
        adContinueFly,//继续飞行
        adSignDoubleReward,//签到双倍奖励
        adLastFly,//最后一次飞行
        adTreasureTrebleReward,//三倍领取宝箱奖励
        adTreasureDoubleReward,//双倍领取宝箱奖励
        adOpenSecondTreasure,//开启第二个宝箱
        getEnergy,//获取能源石
        getKey,//获取钥匙
        getCrystal,//获取奥特晶石
        getMagnet,//获取磁铁
        getShield,//获取护盾
        getAircraft,//获取飞机披风
        getDoubleEnergy,//获取双倍能源石
        Gift,//获取节日红包
        exitAD,//弹出退出广告
    }
    /// <summary>
    /// Parsed lazily from adBtnConfig on first use and kept for the life of this object, even if
    /// SetConfigJsonData later replaces the config.
    /// </summary>
    private string[] rewardTypeList;//广告飞型奖励类型列表
    private int[] rewardCount;//广告飞型奖励数值列表
    
    /// <summary>
    /// 配置表数据
    /// </summary>
    protected Dictionary<string, object> configJsonData = new Dictionary<string, object>();
    public AdvertisementData()
    {
        // Saved per-type counts are loaded under the "Advertisement" name and the bundled config
        // is read, so both are ready before any query.
        InitData("Advertisement", true, false);
        ReadConfigJson();
    }
    /// <summary>
    /// 获取该开关是否可用
    /// </summary>
    /// <param name="type">开关类型</param>
    /// <returns></returns>
    public bool GetSwitch(SwitchType type)
    {
        // Values are parsed through ToString then bool.Parse, so a JSON boolean and the string
        // "true" both work. A key missing from the config throws from the dictionary lookup.
        string totalStr = ReadConfigProperty("switch", "total").ToString();
        
        bool totalSwitch = bool.Parse(totalStr);
        //总开关为假
        if (!totalSwitch)
        {
            return false;
        }
        string keyStr = ReadConfigProperty("switch", type.ToString()).ToString();
        bool keySwitch = bool.Parse(keyStr);
        
        //该开关是打开状态
        if (keySwitch)
        {
            // With the type's switch on, the limits are checked through IsAdEnable. building also
            // needs the build-upgrade guide state, and reborn, role and gameEnd need the
            // character-upgrade guide state. Gift, exitAD and turnplate fall out of the switch and
            // return true with no daily limit.
            switch (type)
            {
                case SwitchType.treasureNormal:
                case SwitchType.treasureBuy:
                case SwitchType.treasureFree:
                case SwitchType.adBtn:
                case SwitchType.adBtnAgain:
                case SwitchType.adRedPacket:
                case SwitchType.adTreasure:
                case SwitchType.adUnlockBase:
                case SwitchType.adSkill:
                case SwitchType.adContinueFly:
                case SwitchType.adSignDoubleReward:
                case SwitchType.adLastFly:
                case SwitchType.adTreasureTrebleReward:
                case SwitchType.adTreasureDoubleReward:
                case SwitchType.adOpenSecondTreasure:
                case SwitchType.getEnergy:
                case SwitchType.getKey:
                case SwitchType.getCrystal:
                case SwitchType.getMagnet:
                case SwitchType.getShield:
                case SwitchType.getAircraft:
                case SwitchType.getDoubleEnergy:
                    return IsAdEnable(type);
                case SwitchType.building:
                    if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
                    {
                        return IsAdEnable(type);
                    }
                    return false;
                case SwitchType.reborn:
                case SwitchType.role:
                case SwitchType.gameEnd:
                    if (SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
                    {
                        return IsAdEnable(type);
                    }
                    return false;
            }
        }
        return keySwitch;
    }
    public bool IsAdEnable(SwitchType adType)
    { 
        // Called only for its side effect of zeroing the count when the last play was on an
        // earlier day; its return value is ignored.
        IsSameDayAndRefreshCurTime(adType);
        if (this.IsOutOfMaxTime(adType))
        {
            return false;
        }
        // Once under the limit, the ad is allowed only if at least the configured interval has
        // passed since the last play.
        if (IsOutOfTimeInterval(adType))
        {
            return true;
        }
        return false;
    }

    public void SetAdEnable(SwitchType adType)
    {
        // FinishAdvertisement calls this for each counted type; it is the only path here that
        // raises the count and moves lastDate.
        AddCurTime(adType);
    }

    /// <summary>
    /// 刷新当前广告次数
    /// </summary>
    private bool IsSameDayAndRefreshCurTime(SwitchType type)
    {
        string configName = type.ToString()+"Config";
        DateTime time = DateTime.Now;
        string lastDateStr = GetProperty(configName, "lastDate").ToString();
        DateTime lastDate = DateTime.MinValue;
        int distanceDay = 0;
        // Day difference: within the same year it subtracts DayOfYear, so a last play on day 69
        // and now day 70 gives 1, a new day. Any change of year gives 1, and an empty lastDate,
        // meaning no recorded play, also counts as a new day.
        if (!string.IsNullOrEmpty(lastDateStr))
        {
            // lastDate is written and read back in the invariant culture, so a locale change
            // between them does not change its format.
            lastDate = DateTime.Parse(lastDateStr, CultureInfo.InvariantCulture);
            if (time.Year == lastDate.Year)
            {
                distanceDay = time.DayOfYear - lastDate.DayOfYear;
            }
            else
            {
                distanceDay = 1;
            }
        }
        else
        {
            //首次记录时间则为相差1天
            distanceDay = 1;
        }
        // On a new day only curTime is zeroed. lastDate is kept, so the interval check still
        // measures from the previous play.
        if (distanceDay >= 1)
        {
            //当前时间与上次时间不在同一天
            SetProperty(configName, "curTime", 0);
            return false;
        }
        SaveData();
        return true;
    }
    /// <summary>
    /// 是否超过广告时间间隔
    /// </summary>
    /// <param name="type">广告类型</param>
    /// <returns></returns>
    private bool IsOutOfTimeInterval(SwitchType type)
    {
        string configName = type.ToString() + "Config";
        DateTime time = DateTime.Now;
        string lastDateStr = GetProperty(configName, "lastDate").ToString();
        DateTime lastDate = DateTime.MinValue;
        int distanceSecond = 0;
        if (!string.IsNullOrEmpty(lastDateStr))
        {
            lastDate = DateTime.Parse(lastDateStr, CultureInfo.InvariantCulture);
            // Elapsed seconds are truncated to int: with interval 300, a play 299.9 seconds ago
            // gives 299 and is refused. With no recorded play the distance is int.MaxValue, which
            // passes any interval.
            distanceSecond = (int)((time - lastDate).TotalSeconds);
        }
        else
        {
            //首次记录时间则为无限大
            distanceSecond = int.MaxValue;
        }
        int interval = int.Parse(ReadConfigProperty(configName, "interval").ToString());
        //经过的秒数已经大于间隙值了
        if (distanceSecond >= interval)
        {
            return true;
        }
        return false;
    }

    private void AddCurTime(SwitchType type)
    {
        string configName = type.ToString() + "Config";
        // curTime must hold integer text for int.Parse. The timestamp is written in the invariant
        // culture to match the parse in the two checks above.
        int curTimes = int.Parse(GetProperty(configName, "curTime").ToString());
        SetProperty(configName, "curTime", ++curTimes);
        SetProperty(configName, "lastDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        SaveData();
    }

    /// <summary>
    /// 判断该类型广告是否达到当日最大次数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private bool IsOutOfMaxTime(SwitchType type)
    {
        string configName = type.ToString() + "Config";
        int curTimes = int.Parse(GetProperty(configName, "curTime").ToString());
        int maxTimes = int.Parse(ReadConfigProperty(configName, "maxTime").ToString());
        // With maxTime 5, counts 0 to 4 pass. The fifth finished ad makes curTime 5, which blocks
        // the type until the next day's reset.
        if (curTimes >= maxTimes)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 返回本日获得本类型广告的次数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetAdvertiseTimes(SwitchType type)
    {
        // Reads the stored count without the day reset, so on a new day it can still return the
        // previous day's total until IsAdEnable runs for this type.
        string configName = type.ToString() + "Config";
        int curTimes = int.Parse(GetProperty(configName, "curTime").ToString());
        return curTimes;
    }
    /// <summary>
    /// 读取广告飞行奖励数据
    /// </summary>
    private void ReadAdBtnRewardData()
    {
        if (rewardTypeList != null)
        {
            return;
        }
        // Both lists are pipe-separated. For example, rewardCount "100|200|500" becomes [100, 200,
        // 500]. Any non-integer entry throws from int.Parse, and each type entry must be a
        // PropType name for Enum.Parse.
        string rewardTypeStr = ReadConfigProperty("adBtnConfig", "rewardType").ToString();
        rewardTypeList = rewardTypeStr.Split('|');

        string rewardCountStr = ReadConfigProperty("adBtnConfig", "rewardCount").ToString();
        string[] count = rewardCountStr.Split('|');
        rewardCount = new int[count.Length];
        for (int i = 0; i < count.Length; i++)
        {
            rewardCount[i] = int.Parse(count[i]);
        }
    }

    /// <summary>
    /// 广告飞行奖励类型
    /// </summary>
    /// <param name="isPre">是否是预测广告飞行奖励类型</param>
    /// <returns></returns>
    public PropType GetAdBtnRewardType(bool isPre)
    {
        ReadAdBtnRewardData();
        int times = int.Parse(GetProperty("adBtnConfig", "curTime").ToString());
        // isPre steps back one count, never below 0, to give the entry for the ad just counted
        // rather than the next one.
        if (isPre && times > 0)
        {
            times--;
        }
        // With three listed types, counts 0 and 1 use the list. From count 2 on, a random PropType
        // value from 6 to 9 is picked, because the integer Random.Range excludes its upper bound.
        if (times < rewardTypeList.Length-1)
        {
            return (PropType)Enum.Parse(typeof(PropType), rewardTypeList[times]);
        }
        int n = UnityEngine.Random.Range(6, 10);
        return (PropType)n;
    }
    /// <summary>
    /// 广告飞行奖励数量
    /// </summary>
    /// <param name="isPre"></param>
    /// <returns></returns>
    public int GetAdBtnRewardCount(bool isPre)
    {
        ReadAdBtnRewardData();
        int times = int.Parse(GetProperty("adBtnConfig", "curTime").ToString());
        if (isPre && times > 0)
        {
            times--;
        }
        // With counts [100, 200, 500], count 0 gives 100, count 1 gives 200, and count 2 or more
        // gives the last value, 500.
        if (times < rewardCount.Length-1)
        {
            return rewardCount[times];
        }
        return rewardCount[rewardCount.Length - 1];
    }
    /// <summary>
    /// 读取配置表的方法
    /// </summary>
    private void ReadConfigJson()
    {
        string path =  "Public/Data/JSON/AdvertisementConfig";
        // If the asset is missing, Resources.Load returns null and the text access throws inside
        // the constructor.
        var textAssest = Resources.Load(path) as TextAsset;
        configJsonData = Json.Deserialize(textAssest.text) as Dictionary<string, object>;
    }

    private object ReadConfigProperty(string keyName)
    {
        object obj = configJsonData[keyName];
        return obj;
    }

   

    private object ReadConfigProperty(string keyName,string secondKeyName)
    {
        object obj;
        // The outer key must name a JSON object. Otherwise the cast yields null and the indexer on
        // the next line throws.
        Dictionary<string,object> t = configJsonData[keyName] as Dictionary<string, object>;
        obj = t[secondKeyName];
        return obj;
    }
    /// <summary>
    /// Replaces the whole config only when the text parses to a JSON object. Parse errors are
    /// logged, and results that are not objects are ignored, so the previous config stays in place.
    /// </summary>
    public void SetConfigJsonData(string str)
    {
        Dictionary<string, object> json = null;
        try
        {
            json = Json.Deserialize(str) as Dictionary<string, object>;
        }
        catch
        {
            Debug.LogError("Json format error");
            return;
        }
        if (json != null)
        {
            configJsonData = json;
            Debug.Log("Set Advertise ConfigData By net work");
        }
    }

}
