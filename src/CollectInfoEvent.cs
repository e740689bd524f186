/*
 * Sends analytics events to an Android-side UMEvent singleton, reached through JNI and created
 * lazily on the first send. Each public sender builds an event name from an EventType and passes
 * strings that are read as key/value pairs. SendGiftEvent first adds a State entry describing how
 * the gift panel appeared and a Level entry holding the player's score multiple. The private
 * SendEvent flattens the pairs into one "key-value|key-value" string and calls SendEvent on the
 * Java object. Failures, including running off Android, are only logged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CollectInfoEvent
{
    //umeng 初始化类
    static AndroidJavaClass ajc;
    /// <summary>
    /// Both handles are created on the first SendEvent call and reused after that.
    /// </summary>
    static AndroidJavaObject ajo;

    //true:友盟后台统计  false 收集数据

    static bool Is_Umeng_Event = true;

    /// <summary>
    /// The event names that get sent are these member names, sometimes with a suffix added by the
    /// senders below.
    /// </summary>
    public enum EventType
    {
        Chest_Buy,
        Chest_Open,
        Chest_OpenNow,
        ChestPower_Open,
        Ui_Building,
        Level_Unlock,
        Level_UnlockNow,
        BuildingUpgrade,
        BuildingPass,
        Coin_Less,
        Coin_LessBuy,
        Power_Less,
        Ui_Rank,
        Complete_RankingName,
        Ui_Player,
        Player_Upgrade,
        Player_Pick,
        Player_Unlock4,
        Player_Unlock5,
        Ui_Mission,
        Mission_Complete,
        Mission_Break,
        Mission_Continue,
        Mission_ChestPower,
        Gift_NewPlayerGet,
        Gift_18Key,
        Gift_125Key,
        Gift_325Key,
        Gift_700Key,
        Gift_80Crystal,
        Gift_160Crystal,
        Gift_240Crystal,
        Gift_LimitedTimeGift,
        Gift_UpgradeGift,
        Gift_MonthCardGift,
        Gift_ChangXiangGift,
        Pay,
        Pay_Fail,
        Pay_Success,
        Guide,
        Loading,
        Level_Start,
        Level_End,
        Level_Quit,
        Level_Check,
        Level_Gate,
        Dead,
        Level_Prop,
        Double_Up,
        Reborn,
        HardwarInfo,
        AD_ChestFree_Get,
        AD_Chest_Buy,
        AD_Chest_Open,
        AD_BuildingUpgrade,
        AD_Player_Upgrade,
        AD_Double_Up,
        AD_Reborn,
        AD_Reward,
        AD_Reward_Again,
        AD_RedPacket,
        AD_Treasure,
        AD_UnlockBase,
        AD_Skill,
        AD_Skill_AfterTurnDoor,
        AD_ContinueFly,
        AD_SignDoubleReward,
        AD_LastFly,
        AD_TreasureTrebleReward,
        AD_TreasureDoubleReward,
        AD_OpenSecondTreasure,
        AD_UnlockSecondChest,
        AD_GetEnergy,
        AD_GetKey,
        AD_GetCrystal,
        AD_GetMagnet,
        AD_GetShield,
        AD_GetAircraft,
        AD_GetDoubleEnergy,
        ClickThirdTreasure,
        ClickToTreasurePanel,
        TurnDoorShowOpen,
        TurnDoorNotGoIn,
        TreasureDoubleReward_Show,
        TreasureDoubleReward_ClickClose,
        ClickToBuildingDetailPanelWithHand,
        ClickToBuildingDetailPanelWithHandActive,
        ClickDoubleReward,
        Chest_Get,
        SceneChest_Get,
        NormalChest_Open,
        PowerChest_Open,
        UI_equip,
        Unlock_equip,
        DanReward,
        Reward_Get,
        Use_equip,
        Chest_unlock,
        MonthSign,
        SevenDaysSign,
        SevenDaysSignDLC,
		upgrade_liaoji,
		upgrade_chibang,
		NormalChest_Open_daodan,
		NormalChest_Open_AD,
        NormalChest_Open_time,
		PowerChest_Open_daodan,
		PowerChest_Open_AD,
        PowerChest_Open_time,
        //无法发射导弹
        NoEnoughMissile,
        NoEnoughProp,
        //无法购买道具
        NoEnoughCrystal
    }
    public static void Init()
    {
    }
    public static void SendEventWithCount(EventType eventType,string count, params string[] event_params)
    {
        // The count is appended with no separator, so Chest_Buy with "3" becomes the event name
        // Chest_Buy3.
        SendEvent(eventType.ToString() + count, event_params);
    }

    public static void SendEvent(EventType eventType, params string[] event_params)
    {
        SendEvent(eventType.ToString(), event_params);
    }
    //游戏内商店相关事件
    public static void SendGiftEvent(EventType eventType, GiftEventType type, params string[] event_params)
    {
        // The State and Level pairs come first and caller params follow them, so those params must
        // also come as key/value pairs. For example, type Auto with a score multiple of 2 and no
        // params gives State, the auto-popup label, Level, 2.
        List<string> eventList = new List<string>();
        eventList.Add("State");
        switch (type)
        {
            case GiftEventType.Activate:
                eventList.Add("手动弹出");
                break;
            case GiftEventType.Auto:
                eventList.Add("自动弹出");
                break;
            case GiftEventType.Show:
                eventList.Add("弹出次数");
                break;
            case GiftEventType.Click:
                eventList.Add("确认次数(购买)");
                break;
            case GiftEventType.Pay:
                eventList.Add("付费次数(计费成功)");
                break;
        }
        eventList.Add("Level");
        eventList.Add(PlayerData.Instance.GetScoreMultiple().ToString());
        eventList.AddRange(event_params);
        SendEvent(eventType.ToString(),eventList.ToArray());
    }

    public static void SendAdEvent(EventType eventType, AdEventType adEventType,params string[] event_params)
    {
        // The event type and ad event type names are joined with an underscore, so AD_Reborn
        // becomes AD_Reborn_ followed by the ad event type's name.
        StringBuilder eventName = new StringBuilder();
        eventName.Append(eventType.ToString());
        eventName.Append("_");
        eventName.Append(adEventType.ToString());
        SendEvent(eventName.ToString(),event_params);
    }

    //每种事件传k-v键值对  k,v,k2,v2...
    private static void SendEvent(string eventName, params string[] event_params)
    {
        try
        {
            //友盟调用
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            StringBuilder sb = new StringBuilder();
            // Even indexes write key-value using the next element. Odd indexes write a separator
            // unless they are the last element. For example, ("a","1","b","2") gives "a-1|b-2".
            // With an odd count the last key reads past the array's end; the exception is caught
            // below and that event is not sent.
            if (event_params != null && event_params.Length > 0)
            {
                for (int i = 0; i < event_params.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        sb.Append(event_params[i]).Append("-").Append(event_params[i + 1]);
                    }
                    else if (i != event_params.Length - 1)
                    {
                        sb.Append("|");
                    }
                }
            }
            else
            {
                sb.Append(string.Empty);
            }

            // The event name and the flattened pair string are the only two arguments the Java
            // side receives.
            if (Is_Umeng_Event)
            {
                ajo.Call("SendEvent", eventName, sb.ToString());
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public static void SendHardwareInfo()
    {
        // The whole hardware description goes out as a single value under the key info, so its
        // line breaks and labels stay inside that one value.
        string message = "型号:" + SystemInfo.deviceName + "\n"
                        + "CPU型号：" + SystemInfo.processorType + "\n"
                        + " (" + SystemInfo.processorCount + " cores核心数"
                        + ", " + SystemInfo.systemMemorySize + "MB RAM内存)\n "
                        + "\n 显卡型号："
                        + SystemInfo.graphicsDeviceName + "\n "
                        + Screen.width + "x" + Screen.height +
                        " @" + Screen.currentResolution.refreshRate +
                        " (" + SystemInfo.graphicsMemorySize + "MB VRAM显存)\n " +
                        "shaderLevel:" + SystemInfo.graphicsShaderLevel + "\n graphicsVendor:"
                        + SystemInfo.graphicsDeviceVendor;
        SendEvent(EventType.HardwarInfo, "info", message);
    }
}
