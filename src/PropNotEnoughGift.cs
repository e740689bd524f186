/*
 * Opens the purchase screen that matches a PayType when the player lacks an item. Nothing happens
 * when freeGet is set, and the ShenHe pay version always opens the general shop instead. Otherwise
 * the callback e is stored on the chosen panel before it is shown, and two of the cases also send
 * a collection event with the score multiple.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 可以进行道具购买提示
/// </summary>
public class PropNotEnoughGift : SingletonBase<PropNotEnoughGift>
{

    /// <summary>
    /// 显示礼包等界面
    /// </summary>
    /// <param name="type"></param>
    /// <param name="e"></param>
    public void ShowGift(PayType type, Action e = null)
    {
        //只有购买属性才生效
        if (BuildSetting.Instance.freeGet)
        {
            return;
        }
        
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            // On this path e is not handed to any panel.
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
            return;
        }
        
        // PayTypes without a case open nothing.
        switch (type)
        {
            case PayType.ThreeHundredTwentyFiveKey:
                ShopSecondSurePanel.Instance.InitData(4);
                // The callback is assigned before ShowPanel so it is in place when the panel
                // appears.
                ShopSecondSurePanel.Instance.PayCallbackSuccess = e;
                UIManager.Instance.ShowPanel(PanelType.ShopSecondSurePanel);
                break;
            case PayType.OneHundredSixtyCrystal:
                ShopSecondSurePanel.Instance.InitData(7);
                ShopSecondSurePanel.Instance.PayCallbackSuccess = e;
                UIManager.Instance.ShowPanel(PanelType.ShopSecondSurePanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Power_Less,
                    new[] {"Level", PlayerData.Instance.GetScoreMultiple().ToString()});
                break;
            case PayType.LimitedTimeGift:
                LimitTimeGiftPanel.Instance.PayCallbackSuccess = e;
                UIManager.Instance.ShowPanel(PanelType.LimitTimeGiftPanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Coin_Less,
                    new[] {"Level", PlayerData.Instance.GetScoreMultiple().ToString()});
                break;
            case PayType.UpgradeGift:
                UpgradeGiftPanel.Instance.PayCallbackSuccess = e;
                UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
                break;
        }
    }
}
