/*
 * Keeps the four main chest slots: their saved state records in mainTreasureItemDatas and the
 * matching MainTreasureItem views. Init loads or builds the records through CheckData. Refresh
 * then lets the first slot offer a purchase only while every slot is empty, and pushes each record
 * to its view. AddTreasure fills the first free slot and writes the list back to PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainTresaure : MonoBehaviour
{
    public const int maxNormalTreasureCount = 4;    //主宝箱数量
    public const int normalTreasureRemainingTime = 3600 * 3;  
    public const int buyTreasureCost = 2000;    //购买宝箱花费
    public const int nowOpenCost = 36;  //立即打开花费
    public const int engryOpenCost = 72;//能量开启花费
    public const int engryTreasureRemainingTime = 3600 * 6; //能量宝箱倒计时多久开启
    public const string normalTreasureImgName = "icon_treasure";
    public const string engryTreasureImgName = "icon_largetreasure";
    public static MainTresaure Instance;

    /// <summary>
    /// The capacity is only a hint; CheckData either adds four records itself or replaces the list
    /// with the one held by PlayerData.
    /// </summary>
    private List<MainTreasureItemData> mainTreasureItemDatas = new List<MainTreasureItemData>(maxNormalTreasureCount);
    public List<MainTreasureItem> mainTreasureItems = new List<MainTreasureItem>();

    public void Init()
    {
        Instance = this;
        // CheckData must run before Refresh, which indexes the records by view slot.
        CheckData();
        Refresh();
    }

    private void Update()
    {
    }

    public void CheckData()    //检查数据如果没有刚初始化
    {
        // Until the conversion flag is set, four None records are built and the older per-slot
        // fields are carried over for the first GetNormalTreasureCount chests. That count must not
        // exceed maxNormalTreasureCount. Slots 0 and 1 take their saved open time and state, and a
        // state outside the three cases leaves None. Later slots become Open, and each carried
        // chest gets itemId 1. Setting the flag and saving sends later calls to the load branch.
        if (!SingletonBase<PlayerData>.Instance.GetIsDataConvert())
        {
            for (int i = 0; i < maxNormalTreasureCount; i++)
            {
                MainTreasureItemData mainTreasureItemData = new MainTreasureItemData();
                mainTreasureItemData.state = MainTreasureState.None;
                mainTreasureItemData.index = i;
                mainTreasureItemDatas.Add(mainTreasureItemData);
            }
            int c = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount();
            for (int i = 0; i < c; i++)
            {
                if (i == 0)
                {
                    mainTreasureItemDatas[0].openTimeStr = SingletonBase<PlayerData>.Instance.GetPreOpneNormalTreasureTime();
                    switch (SingletonBase<PlayerData>.Instance.GetNormalTreasureState())
                    {
                        case NormalTreasureState.Get:
                            mainTreasureItemDatas[0].state = MainTreasureState.Get;
                            break;
                        case NormalTreasureState.Open:
                            mainTreasureItemDatas[0].state = MainTreasureState.Open;
                            break;
                        case NormalTreasureState.RemianingTimeBuy:
                            mainTreasureItemDatas[0].state = MainTreasureState.RemianingTimeBuy;
                            break;
                    }
                }
                else if (i == 1)
                {
                    mainTreasureItemDatas[1].openTimeStr = SingletonBase<PlayerData>.Instance.GetPreOpneSecondNormalTreasureTime();
                    switch (SingletonBase<PlayerData>.Instance.GetSecondNormalTreasureState())
                    {
                        case NormalTreasureState.Get:
                            mainTreasureItemDatas[1].state = MainTreasureState.Get;
                            break;
                        case NormalTreasureState.Open:
                            mainTreasureItemDatas[1].state = MainTreasureState.Open;
                            break;
                        case NormalTreasureState.RemianingTimeBuy:
                            mainTreasureItemDatas[1].state = MainTreasureState.RemianingTimeBuy;
                            break;
                    }
                }
                else
                {
                    mainTreasureItemDatas[i].state = MainTreasureState.Open;
                }
                mainTreasureItemDatas[i].itemId = 1;
            }
            SingletonBase<PlayerData>.Instance.SetIsDataConvert(true);
            SingletonBase<PlayerData>.Instance.SetMainTreasureItemDatas(mainTreasureItemDatas);
            SingletonBase<PlayerData>.Instance.SaveData();
        }
        else
        {
            // Once converted, the stored list is used as it is.
            mainTreasureItemDatas = SingletonBase<PlayerData>.Instance.GetMainTreasureItemDatas();
        }
    }


    /// <summary>
    /// Counts slots that hold a chest, meaning neither None nor Buy; this count and GetEmptyCount
    /// always add up to the number of records.
    /// </summary>
    public int GetTreasureCount()
    {
        int num = 0;
        for (int i = 0; i < mainTreasureItemDatas.Count; i++)
        {
            if (mainTreasureItemDatas[i].state != MainTreasureState.None && mainTreasureItemDatas[i].state != MainTreasureState.Buy)
            {
                num += 1;
            }
        }
        return num;
    }

    public void Refresh()
    {
        // Example: with states None, None, None, None, slot 0 turns into Buy. If a Buy slot comes
        // before any None, nothing changes. If at least one chest is held, the first Buy slot goes
        // back to None, so the buy offer shows only while all slots are empty.
        if (GetEmptyCount() == maxNormalTreasureCount)
        {
            for (int i = 0; i < mainTreasureItemDatas.Count; i++)
            {
                if (mainTreasureItemDatas[i].state == MainTreasureState.Buy)
                {
                    break;
                }
                if (mainTreasureItemDatas[i].state == MainTreasureState.None)
                {
                    mainTreasureItemDatas[i].state = MainTreasureState.Buy;
                    mainTreasureItems[i].Init(mainTreasureItemDatas[i]);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < mainTreasureItemDatas.Count; i++)
            {
                if (mainTreasureItemDatas[i].state == MainTreasureState.Buy)
                {
                    mainTreasureItemDatas[i].state = MainTreasureState.None;
                    mainTreasureItems[i].Init(mainTreasureItemDatas[i]);
                    break;
                }
            }
        }
        // Every view is re-initialised, so mainTreasureItems must not outnumber the records.
        // Refresh changes states but does not save them itself.
        for (int i = 0; i < mainTreasureItems.Count; i++)
        {
            mainTreasureItems[i].Init(mainTreasureItemDatas[i]);
        }
    }

    public int GetRemainingTimeCount()
    {
        int num = 0;
        for (int i = 0; i < mainTreasureItemDatas.Count; i++)
        {
            if (mainTreasureItemDatas[i].state == MainTreasureState.RemianingTimeBuy)
            {
                num += 1;
            }
        }
        return num;
    }

    public int GetEmptyCount()
    {
        int num = 0;
        for (int i = 0; i < mainTreasureItemDatas.Count; i++)
        {
            if (mainTreasureItemDatas[i].state == MainTreasureState.None || mainTreasureItemDatas[i].state == MainTreasureState.Buy)
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Puts itemId into the first None or Buy slot, marks it Open and returns that index, or
    /// returns -1 when every slot holds a chest. The following Refresh moves or removes the buy
    /// offer before the list is stored.
    /// </summary>
    public int AddTreasure(int itemId)
    {
        int index = -1;
        for (int i = 0; i < mainTreasureItemDatas.Count; i++)
        {
            if (mainTreasureItemDatas[i].state == MainTreasureState.None || mainTreasureItemDatas[i].state == MainTreasureState.Buy)
            {
                mainTreasureItemDatas[i].state = MainTreasureState.Open;
                mainTreasureItemDatas[i].itemId = itemId;
                index = i;
                break;
            }
        }
        Refresh();
        SaveData();
        return index;
    }

    public void SaveData()
    {
        // Only hands the list to PlayerData; unlike CheckData, it does not call
        // PlayerData.SaveData.
        if (mainTreasureItemDatas != null)
        {
            SingletonBase<PlayerData>.Instance.SetMainTreasureItemDatas(mainTreasureItemDatas);
        }
    }
}
