/*
 * Gates and drives rewarded video ads. GetSwitch combines SDK availability, new-player status and
 * the per-type rules in AdvertisementData. ShowAdvertisement shows a wait panel, pauses audio,
 * stores the requested type and the caller's callback, then sends an analytics point for that
 * type. The ad layer reports back through FinishAdvertisement or FailAdvertisement: both hide the
 * panel, resume audio, call and clear the stored callback, and send a matching analytics event,
 * and success also counts the view against the type's daily limit. On Start a coroutine downloads
 * a remote config and, if it arrives, replaces the bundled config in AdvertisementData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvertisementControl : MonoSingletonBase<AdvertisementControl>
{
    /// <summary>
    /// Address of the remote ad config, fetched once by IELoadConfig. Because the field is public
    /// and serialized, a value set on the component in the scene replaces this default.
    /// </summary>
    public string url = "http://127.0.0.1/rexueaotechaorenpaoku/AdvertisementConfig.txt";
    /// <summary>
    /// Downloads the remote config text. On any request error it only logs and stops, so the config
    /// AdvertisementData loaded from Resources stays in use. On success the text goes to
    /// SetConfigJsonData, which itself ignores text that does not parse to a JSON object.
    /// </summary>
    private IEnumerator IELoadConfig()
    {
        WWW request = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download completes or fails.
        yield return request;
        if (request.error != null)
        {
            Debug.Log(request.error);
            yield break;
        }
        string text = request.text;
        SingletonBase<AdvertisementData>.Instance.SetConfigJsonData(text);
    }

    /// <summary>
    /// Type of the ad most recently requested through ShowAdvertisement. FinishAdvertisement and
    /// FailAdvertisement read it to choose which quota to update and which analytics event to send,
    /// so it must be set before either of them runs.
    /// </summary>
    public AdvertisementData.SwitchType curAdvertiseType;
    /// <summary>
    /// Holds at most the callback of the latest request. ShowAdvertisement clears it before adding
    /// the new one, and both completion methods set it to null after calling it, so a second
    /// completion report for the same ad reaches no caller.
    /// </summary>
    public System.Action<bool> adFinishCallBack;

    public override void Init()
    {
       
    }

    void Start()
    {
        // Starts the config download once, when the component first becomes active.
        StartCoroutine(IELoadConfig());
    }
    /// <summary>
    /// 获得是否允许播放广告
    /// </summary>
    /// <param name="type">广告的类型</param>
    /// <returns></returns>
    public bool GetSwitch(AdvertisementData.SwitchType type)
    {
        //没有安装广告SDK则不应该播放
        if(MonoSingletonBase<ADInterface>.Instance.IsAdOpen == false)
        {
            // Returns before any quota is consulted, so none of the day-reset bookkeeping in
            // AdvertisementData runs while the SDK is reported closed.
            return false;
        }
        //新手玩家不播放广告
        if(SingletonBase<PlayerData>.Instance.GetIsNewPlayer())
        {
            return false;
        }
        // Reached only after both player-level checks pass. AdvertisementData.GetSwitch then
        // applies the master switch, the per-type switch, the guide state and the daily limits.
        return SingletonBase<AdvertisementData>.Instance.GetSwitch(type);
    }
    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="type">广告类型</param>
    /// <param name="action">广告回调</param>
    public void ShowAdvertisement(AdvertisementData.SwitchType type, System.Action<bool> action = null)
    {
        // ShowWaitBox also stops the main interface's video-ad countdown; every later path ends in
        // HideWaitBox, which restarts it.
        ShowWaitBox();
        // 断网状态下弹出对话框，提示用户恢复网络
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Offline path: a toast is shown, "Close" is passed to SetIsAdOpen, the panel is
            // hidden and the caller gets false at once. Neither the type nor the callback is
            // stored, so no later completion report can reach this caller.
            MonoSingletonBase<ADInterface>.Instance.ShowIOSToast("温馨提示", "亲爱的光之战士，您的设备断网了。请您连接网络后再尝试。");
            MonoSingletonBase<ADInterface>.Instance.SetIsAdOpen("Close");
            HideWaitBox();
            if (action != null)
            {
                action(false);
            }
            return;
        }
        //防止广告出现问题导致游戏暂停
        this.Invoke("HideWaitBox", 6);
        // Paused here. Resumed by HideWaitBox, FinishAdvertisement or FailAdvertisement, whichever
        // runs first.
        AudioManager.Instance.PauseAll();
        // Any callback left from an earlier unfinished request is dropped here and is never
        // called.
        adFinishCallBack = null;
        curAdvertiseType = type;
        if (action != null)
        {
            adFinishCallBack += action;
        }
        //开启默认广告时直接完成广告
        if (BuildSetting.Instance.adDefaultEnable)
        {
            // With the build's default-ad setting on, the ad counts as watched at once.
            // FinishAdvertisement synchronously hides the panel, updates the quota and calls back
            // true, and execution then continues into the analytics switch below.
            FinishAdvertisement();
        }
        // Sends one analytics point per ad type. total and turnplate have no case here, so they
        // send nothing.
        switch (type)
        {
            case AdvertisementData.SwitchType.adBtn:
                //广告埋点：主界面获取两倍奖励
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoMainRewards);
                break;
            case AdvertisementData.SwitchType.adBtnAgain:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoMainDoubleRewards);
                //广告埋点：主界面再次获取奖励
                break;
            case AdvertisementData.SwitchType.reborn:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoReborn);
                //广告埋点：结算阶段复活
                break;
            case AdvertisementData.SwitchType.gameEnd:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGameEndRewards);
                //广告埋点：结算界面二倍积分奖励
                break;
            case AdvertisementData.SwitchType.building:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoBuilding);
                //广告埋点：武器装备升级
                break;
            case AdvertisementData.SwitchType.role:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoRole);
                //广告埋点：角色升级
                break;
            case AdvertisementData.SwitchType.treasureBuy:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreasureBuy);
                //广告埋点：购买宝箱
                break;
            case AdvertisementData.SwitchType.treasureFree:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreasureFree);
                //广告埋点：开启免费领取
                break;
            case AdvertisementData.SwitchType.treasureNormal:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreasureNormal);
                //广告埋点：免费领取宝箱
                break;
            case AdvertisementData.SwitchType.adRedPacket:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoRedPacket);
                //广告埋点：领取飞行红包
                break;
            case AdvertisementData.SwitchType.adTreasure:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreausre);
                //广告埋点：获得功勋值
                break;
            case AdvertisementData.SwitchType.adUnlockBase:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoUnlockBase);
                //广告埋点：解锁基地等级
                break;
            case AdvertisementData.SwitchType.adSkill:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoSkill);
                //广告埋点：解锁角色技能
                break;
            case AdvertisementData.SwitchType.adContinueFly:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoContinueFly);
                //广告埋点：继续飞行
                break;
            case AdvertisementData.SwitchType.adSignDoubleReward:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoSignDoubleReward);
                //广告埋点：签到双倍奖励
                break;
            case AdvertisementData.SwitchType.adLastFly:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoLastFly);
                //广告埋点：最后一次飞行
                break;
            case AdvertisementData.SwitchType.adTreasureTrebleReward:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreasureTrebleReward);
                //广告埋点：三倍宝箱奖励
                break;
            case AdvertisementData.SwitchType.adTreasureDoubleReward:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoTreasureDoubleReward);
                //广告埋点：双倍宝箱奖励
                break;
            case AdvertisementData.SwitchType.adOpenSecondTreasure:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoOpenSecondTreasure);
                //广告埋点：开启第二个宝箱
                break;
            case AdvertisementData.SwitchType.getEnergy:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetEnergy);
                //广告埋点：获取能源石
                break;
            case AdvertisementData.SwitchType.getKey:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetKey);
                //广告埋点：获取导弹
                break;
            case AdvertisementData.SwitchType.getCrystal:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetCrystal);
                //广告埋点：获取奥特晶石
                break;
            case AdvertisementData.SwitchType.getMagnet:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetMagnet);
                //广告埋点：获取磁铁
                break;
            case AdvertisementData.SwitchType.getShield:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetShield);
                //广告埋点：获取护盾
                break;
            case AdvertisementData.SwitchType.getAircraft:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetAircraft);
                //广告埋点：获取飞行配件
                break;
            case AdvertisementData.SwitchType.getDoubleEnergy:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.VideoGetDoubleEnergy);
                //广告埋点：获取双倍能量
                break;
            case AdvertisementData.SwitchType.Gift:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.Gift);
                //广告埋点：获取红包
                break;
            case AdvertisementData.SwitchType.exitAD:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ExitAD);
                //退出广告
                break;
        }
    }
    //展示广告
    #region 展示广告

    //广告播放失败
    public void FailAdvertisement()
    {
        // Failure report from the ad layer. The callback receives false and is cleared. Nothing is
        // added to the type's daily count or last-play time, so the same ad stays available.
        HideWaitBox();
        AudioManager.Instance.UnPauseAll();
        if (adFinishCallBack != null)
        {
            adFinishCallBack(false);
            adFinishCallBack = null;
        }
        //数据埋点：播放广告失败
        CollectInfoEvent.EventType adType = CollectInfoEvent.EventType.AD_Reward_Again;
        // Maps the stored type to an analytics event. adType starts as AD_Reward_Again, so Gift,
        // exitAD, total and turnplate, which have no case, are reported under that event.
        switch (curAdvertiseType)
        {
            case AdvertisementData.SwitchType.adBtnAgain:
                adType = CollectInfoEvent.EventType.AD_Reward_Again;
                break;
            case AdvertisementData.SwitchType.adBtn:
                adType = CollectInfoEvent.EventType.AD_Reward;
                break;
            case AdvertisementData.SwitchType.reborn:
                adType = CollectInfoEvent.EventType.AD_Reborn;
                break;
            case AdvertisementData.SwitchType.gameEnd:
                adType = CollectInfoEvent.EventType.AD_Double_Up;
                break;
            case AdvertisementData.SwitchType.building:
                adType = CollectInfoEvent.EventType.AD_BuildingUpgrade;
                break;
            case AdvertisementData.SwitchType.role:
                adType = CollectInfoEvent.EventType.AD_Player_Upgrade;
                break;
            case AdvertisementData.SwitchType.treasureBuy:
                adType = CollectInfoEvent.EventType.AD_Chest_Buy;
                break;
            case AdvertisementData.SwitchType.treasureFree:
                adType = CollectInfoEvent.EventType.AD_ChestFree_Get;
                break;
            case AdvertisementData.SwitchType.treasureNormal:
                adType = CollectInfoEvent.EventType.AD_Chest_Open;
                break;
            case AdvertisementData.SwitchType.adRedPacket:
                adType = CollectInfoEvent.EventType.AD_RedPacket;
                break;
            case AdvertisementData.SwitchType.adTreasure:
                adType = CollectInfoEvent.EventType.AD_Treasure;
                break;
            case AdvertisementData.SwitchType.adUnlockBase:
                adType = CollectInfoEvent.EventType.AD_UnlockBase;
                break;
            case AdvertisementData.SwitchType.adSkill:
                adType = CollectInfoEvent.EventType.AD_Skill;
                break;
            case AdvertisementData.SwitchType.adContinueFly:
                adType = CollectInfoEvent.EventType.AD_ContinueFly;
                break;
            case AdvertisementData.SwitchType.adSignDoubleReward:
                adType = CollectInfoEvent.EventType.AD_SignDoubleReward;
                break;
            case AdvertisementData.SwitchType.adLastFly:
                adType = CollectInfoEvent.EventType.AD_LastFly;
                break;
            case AdvertisementData.SwitchType.adTreasureTrebleReward:
                adType = CollectInfoEvent.EventType.AD_TreasureTrebleReward;
                break;
            case AdvertisementData.SwitchType.adTreasureDoubleReward:
                adType = CollectInfoEvent.EventType.AD_TreasureDoubleReward;
                break;
            case AdvertisementData.SwitchType.adOpenSecondTreasure:
                adType = CollectInfoEvent.EventType.AD_OpenSecondTreasure;
                break;
            case AdvertisementData.SwitchType.getEnergy:
                adType = CollectInfoEvent.EventType.AD_GetEnergy;
                break;
            case AdvertisementData.SwitchType.getKey:
                adType = CollectInfoEvent.EventType.AD_GetKey;
                break;
            case AdvertisementData.SwitchType.getCrystal:
                adType = CollectInfoEvent.EventType.AD_GetCrystal;
                break;
            case AdvertisementData.SwitchType.getMagnet:
                adType = CollectInfoEvent.EventType.AD_GetMagnet;
                break;
            case AdvertisementData.SwitchType.getShield:
                adType = CollectInfoEvent.EventType.AD_GetShield;
                break;
            case AdvertisementData.SwitchType.getAircraft:
                adType = CollectInfoEvent.EventType.AD_GetAircraft;
                break;
            case AdvertisementData.SwitchType.getDoubleEnergy:
                adType = CollectInfoEvent.EventType.AD_GetDoubleEnergy;
                break;
        }
        // The failure event carries the pair state=Fail alongside the mapped event type.
        CollectInfoEvent.SendAdEvent(adType, AdEventType.Fail, "state", "Fail");
    }

    // 广告播放成功
    public void FinishAdvertisement()
    {
        // Success report from the ad layer. ShowAdvertisement also calls it directly when default
        // ads are enabled.
        HideWaitBox();
        AudioManager.Instance.UnPauseAll();
        // Each listed type gets its count incremented and its last-play time stamped through
        // SetAdEnable, which is what the later daily-limit and interval checks read. Gift, exitAD,
        // total and turnplate are not counted.
        switch (curAdvertiseType)
        {
            case AdvertisementData.SwitchType.treasureNormal:
            case AdvertisementData.SwitchType.treasureBuy:
            case AdvertisementData.SwitchType.treasureFree:
            case AdvertisementData.SwitchType.reborn:
            case AdvertisementData.SwitchType.building:
            case AdvertisementData.SwitchType.role:
            case AdvertisementData.SwitchType.gameEnd:
            case AdvertisementData.SwitchType.adBtn:
            case AdvertisementData.SwitchType.adBtnAgain:
            case AdvertisementData.SwitchType.adRedPacket:
            case AdvertisementData.SwitchType.adTreasure:
            case AdvertisementData.SwitchType.adUnlockBase:
            case AdvertisementData.SwitchType.adSkill:
            case AdvertisementData.SwitchType.adContinueFly:
            case AdvertisementData.SwitchType.adSignDoubleReward:
            case AdvertisementData.SwitchType.adLastFly:
            case AdvertisementData.SwitchType.adTreasureTrebleReward:
            case AdvertisementData.SwitchType.adTreasureDoubleReward:
            case AdvertisementData.SwitchType.adOpenSecondTreasure:
            case AdvertisementData.SwitchType.getEnergy:
            case AdvertisementData.SwitchType.getKey:
            case AdvertisementData.SwitchType.getCrystal:
            case AdvertisementData.SwitchType.getMagnet:
            case AdvertisementData.SwitchType.getShield:
            case AdvertisementData.SwitchType.getAircraft:
            case AdvertisementData.SwitchType.getDoubleEnergy:
                SingletonBase<AdvertisementData>.Instance.SetAdEnable(curAdvertiseType);
                break;
        }
        // The quota is updated before the callback runs, so a callback already sees the new count.
        // For example, with adBtn the count goes from 2 to 3 first, so GetAdBtnRewardType(true)
        // called inside the callback reads index 2, the same entry a non-pre call returned before
        // the ad.
        if (adFinishCallBack != null)
        {
            adFinishCallBack(true);
            adFinishCallBack = null;
        }
        //数据埋点：播放广告成功
        CollectInfoEvent.EventType adType = CollectInfoEvent.EventType.AD_Reward_Again;
        // Same type-to-event mapping and AD_Reward_Again default as in FailAdvertisement. Changing
        // one mapping without the other makes success and failure events disagree for that type.
        switch (curAdvertiseType)
        {
            case AdvertisementData.SwitchType.adBtnAgain:
                adType = CollectInfoEvent.EventType.AD_Reward_Again;
                break;
            case AdvertisementData.SwitchType.adBtn:
                adType = CollectInfoEvent.EventType.AD_Reward;
                break;
            case AdvertisementData.SwitchType.reborn:
                adType = CollectInfoEvent.EventType.AD_Reborn;
                break;
            case AdvertisementData.SwitchType.gameEnd:
                adType = CollectInfoEvent.EventType.AD_Double_Up;
                break;
            case AdvertisementData.SwitchType.building:
                adType = CollectInfoEvent.EventType.AD_BuildingUpgrade;
                break;
            case AdvertisementData.SwitchType.role:
                adType = CollectInfoEvent.EventType.AD_Player_Upgrade;
                break;
            case AdvertisementData.SwitchType.treasureBuy:
                adType = CollectInfoEvent.EventType.AD_Chest_Buy;
                break;
            case AdvertisementData.SwitchType.treasureFree:
                adType = CollectInfoEvent.EventType.AD_ChestFree_Get;
                break;
            case AdvertisementData.SwitchType.treasureNormal:
                adType = CollectInfoEvent.EventType.AD_Chest_Open;
                break;
            case AdvertisementData.SwitchType.adRedPacket:
                adType = CollectInfoEvent.EventType.AD_RedPacket;
                break;
            case AdvertisementData.SwitchType.adTreasure:
                adType = CollectInfoEvent.EventType.AD_Treasure;
                break;
            case AdvertisementData.SwitchType.adUnlockBase:
                adType = CollectInfoEvent.EventType.AD_UnlockBase;
                break;
            case AdvertisementData.SwitchType.adSkill:
                adType = CollectInfoEvent.EventType.AD_Skill;
                break;
            case AdvertisementData.SwitchType.adContinueFly:
                adType = CollectInfoEvent.EventType.AD_ContinueFly;
                break;
            case AdvertisementData.SwitchType.adSignDoubleReward:
                adType = CollectInfoEvent.EventType.AD_SignDoubleReward;
                break;
            case AdvertisementData.SwitchType.adLastFly:
                adType = CollectInfoEvent.EventType.AD_LastFly;
                break;
            case AdvertisementData.SwitchType.adTreasureTrebleReward:
                adType = CollectInfoEvent.EventType.AD_TreasureTrebleReward;
                break;
            case AdvertisementData.SwitchType.adTreasureDoubleReward:
                adType = CollectInfoEvent.EventType.AD_TreasureDoubleReward;
                break;
            case AdvertisementData.SwitchType.adOpenSecondTreasure:
                adType = CollectInfoEvent.EventType.AD_OpenSecondTreasure;
                break;
            case AdvertisementData.SwitchType.getEnergy:
                adType = CollectInfoEvent.EventType.AD_GetEnergy;
                break;
            case AdvertisementData.SwitchType.getKey:
                adType = CollectInfoEvent.EventType.AD_GetKey;
                // For getKey and getCrystal, an extra event sends the player's ad-reward count for
                // that prop, as a string under "times". The four prop cases below send a fixed
                // prop name under "name" instead.
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughMissile,
                  "times",
                  SingletonBase<PlayerData>.Instance.GetAdRewardCount(PropType.Key).ToString()
                  );
                break;
            case AdvertisementData.SwitchType.getCrystal:
                adType = CollectInfoEvent.EventType.AD_GetCrystal;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughCrystal,
                  "times",
                  SingletonBase<PlayerData>.Instance.GetAdRewardCount(PropType.Crystal).ToString()
                  );
                break;
            case AdvertisementData.SwitchType.getMagnet:
                adType = CollectInfoEvent.EventType.AD_GetMagnet;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughProp,"name","磁铁");
                break;
            case AdvertisementData.SwitchType.getShield:
                adType = CollectInfoEvent.EventType.AD_GetShield;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughProp, "name", "护甲");
                break;
            case AdvertisementData.SwitchType.getAircraft:
                adType = CollectInfoEvent.EventType.AD_GetAircraft;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughProp, "name", "飞行披风");
                break;
            case AdvertisementData.SwitchType.getDoubleEnergy:
                adType = CollectInfoEvent.EventType.AD_GetDoubleEnergy;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.NoEnoughProp, "name", "双倍能源石");
                break;
        }
        // Sent last, after the callback has run, with state=Finish.
        CollectInfoEvent.SendAdEvent(adType, AdEventType.Finish, "state", "Finish");
    }

    //展示广告提示界面
    public void ShowWaitBox()
    {
        // Paired with HideWaitBox: showing stops the main interface's video-ad countdown and
        // hiding restarts it. Every path through ShowAdvertisement reaches a hide, at the latest
        // through the 6-second Invoke.
        WaitForPanel.Instance.ShowPanel();
        MaininterfacePanel.Instance.StopVideoADShowCountTime();
    }
   //隐藏广告提示界面
    public void HideWaitBox()
    {
        WaitForPanel.Instance.HidePanel();
        // Also resumes audio, so the 6-second Invoke from ShowAdvertisement unpauses sound even
        // when no completion report has arrived.
        AudioManager.Instance.UnPauseAll();
        MaininterfacePanel.Instance.StartVideoADShowCountTime();
    }
    #endregion
}
