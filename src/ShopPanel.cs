/*
 * Builds and runs the shop screen and its purchase confirmation dialog. ShopPanel spawns one
 * ShopItem per row of AndroidShopData into a three-column grid, hides the property display's shop
 * button while it is open, and sends start and end ad points on show and hide; RefreshShopItem
 * tears the grid down and rebuilds it. ShopSecondSurePanel starts a payment for the inherited
 * payCode, and on a "Success" result grants each prop in the inherited prop arrays, saves player
 * data, closes, then runs the one-shot success handler. Both panels route back and cancel through
 * their CloseOnClick, which also restores the screen the player came from.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>
public class ShopPanel : PanelBase
{
    /// <summary>
    /// 单例
    /// </summary>
    public static ShopPanel Instance;

    /// <summary>
    /// 布局节点
    /// </summary>
    public Transform shopItemList;

    /// <summary>
    /// 新手商店Item
    /// </summary>
    public GameObject newPlayerGiftItem;
   

    /// <summary>
    /// 是否从主者面板跳转过来，（是的话设置玩家货币显示界面开关）
    /// </summary>
    public bool  isFromMaininterface;


    /// <summary>
    /// 是否显示Shop下面的手指
    /// </summary>
    public bool isShowHand;

    /// <summary>
    /// 初始化界面
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();

        // The grid is built once here; later rebuilds go through RefreshShopItem.
        InitItem();
    }

    /// <summary>
    /// 初始化Item
    /// </summary>
    private void InitItem()
    {
        int amount = 7;
        // The item count is the number of shop data rows; each item gets a 1-based row number
        // through Init(i + 1).
        amount = SingletonBase<AndroidShopData>.Instance.GetDataRow();

        for (int i = 0; i < amount; i++)
        {
           
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("ShopItem");
            go.GetComponent<ShopItem>().Init(i + 1);
            // Parenting happens before localPosition is set, so the coordinates below are relative
            // to shopItemList.
            go.transform.SetParent(shopItemList);
            // Items fill three columns 230 units apart, centred on x = 0, with rows at y 245, -115
            // and -475 (360 apart); the column is i mod 3, so x = 230 * (column - 1). Example: i =
            // 4 lands in row two at x = 230 * (4 - 4) = 0, y = -115. Indices from 9 up get no
            // position here.
            if (i < 3)
            {
                go.transform.localPosition = new Vector3(230 * (i - 1), 245, 0);
            }
            else if (i < 6)
            {
                go.transform.localPosition = new Vector3(230 * (i - 4), -115, 0);
            }
            else if(i < 9)
            {
                go.transform.localPosition = new Vector3(230 * (i - 7), -475, 0);

                // The ninth item (i = 8) is the special slot. With the ad treasure switch on, it
                // becomes a video item. Otherwise it is kept in newPlayerGiftItem and starts
                // hidden when GetNewPlayerGiftState returns true.
                if(i==8)
                {
                    
                    if (MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adTreasure))
                    {
                        //视频商城开
                        go.GetComponent<ShopItem>().VideoShopItemAdInit();

                    }
                    else
                    {
                        if (SingletonBase<PlayerData>.Instance.GetNewPlayerGiftState())
                        {
                            go.SetActive(false);
                        }

                        newPlayerGiftItem = go;
                    }
                }
             
            }

            //添加Item出场效果
            UIDotweenEffect temUIDotweenEffect = go.GetComponent<UIDotweenEffect>();
            // Staggers the entrance effect by 0.05 s per index, so item 0 starts at once and item
            // 8 starts at 0.4 s.
            temUIDotweenEffect.delayTime = 0.05f * i;
        }

    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();

        // The shop button stays hidden while the shop is open and is shown again in HidePanel.
        PropertyDisplayPanel.Instance.shopBtnObj.SetActive(false);

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ShopStart);
    }

    /// <summary>
    /// 面板显示的回调事件
    /// </summary>
    public override void ShowPanelCallBack()
    {
        // The property display comes up once the show transition finishes; CloseOnClick hides it
        // again only when the shop was opened from the main interface.
        PropertyDisplayPanel.Instance.ShowPanel();
        base.ShowPanelCallBack();
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        PropertyDisplayPanel.Instance.shopBtnObj.SetActive(true);

        // Ends the ShopStart ad point sent in ShowPanel.
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.ShopEnd);
    }


    /// <summary>
    /// 返回键
    /// </summary>
    public override void Back()
    {
        base.Back();

        // Back follows the same path as the close button, including the sound and the return to
        // the previous screen.
        CloseOnClick();
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);

        UIManager.Instance.HidePanel(PanelType.ShopPanel);

        // Closing hides the property display and reopens the main panel only when the shop was
        // entered from the main interface. The flag is cleared so that a later opening from
        // elsewhere skips this step.
        if (isFromMaininterface)
        {
            PropertyDisplayPanel.Instance.HidePanel();
            UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
            isFromMaininterface = false;
        }

        // This check runs after the main panel may have been reopened above, so it sees the panel
        // type that step leaves current; the hand guide is shown once, and isShowHand is cleared.
        if (isShowHand && UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            isShowHand = false;
            UIGuide.Instance.Show(GuideStep.HomeStartHand);
        }

        //切换皮肤之后
        if (UIManager.Instance.CurrentPanelType == PanelType.ResurreecPanel)
        {
            // The revive countdown resumes when the shop closes back onto the revive panel.
            ResurreecPanel.Instance.isPauseCountDown = false;
        }
    }

    /// <summary>
    /// 刷新物品信息
    /// </summary>
    public void RefreshShopItem()
    {
        //销毁旧视图
        for (int i = 0; i < shopItemList.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every child is visited. The rebuild is deferred 0.2 s through Invoke, by
            // which time the old items are gone. Because InitItem is called by name, renaming it
            // breaks the refresh.
            Destroy(shopItemList.GetChild(i).gameObject);
        }

      //初始化每个ShopItem 内部有特殊处理
        Invoke("InitItem", 0.2f);
    }

}

/// <summary>
/// 购物二次确认界面（此界面用来提示玩家商品信息，让其购买，不属于商城界面）
/// </summary>
public class ShopSecondSurePanel : GiftBase
{
    /// <summary>
    /// 单例
    /// </summary>
    public static ShopSecondSurePanel Instance = null;


    /// <summary>
    /// 初始化界面
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        // Sends the show analytics event for whatever payCode is set when the panel is shown.
        CollectInfoShowEventFun(payCode);
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();

        // Clears the success handler so it cannot fire for a later purchase; for this reason
        // PayCallback reads it into a local first.
        PayCallbackSuccess = null;
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
       
        // The payment result arrives later in PayCallback; nothing is granted here.
        PayBuild.PayBuildPayManage.Instance.Pay(payCode, PayCallback);

        //收集信息
        CollectInfoShowEventFun(payCode);

    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public void CancleOnClick()
    {
        // Cancel is the same as close: no payment is made and the game is resumed.
        CloseOnClick();
    }

    /// <summary>
    /// 返回功能
    /// </summary>
    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.ShopSecondSurePanel);
        // Resumes the game on every close path, whether cancel, back or successful payment.
        GameController.Instance.Resume();
    }

    /// <summary>
    /// BuildPay支付结果回调
    /// </summary>
    /// <param name="result">结果</param>
    private void PayCallback(string result)
    {
        // Any result other than the exact string "Success" does nothing and leaves the dialog
        // open.
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(this.giftType);

            //购买成功加道具
            for(int i=0,max=propTypeArray.Length;i<max;i++)
            {
                // The loop runs over propTypeArray's length, so propCountArray needs at least as
                // many entries; each type index is turned into a prop type before its count is
                // added.
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
            }
            // Saved once, after all props are added.
            SingletonBase<PlayerData>.Instance.SaveData();

            // Read before CloseOnClick because hiding the panel nulls PayCallbackSuccess; the
            // handler then runs after the game has resumed.
            var onSuccess = PayCallbackSuccess;
            CloseOnClick();
            if (onSuccess != null)
            {
                onSuccess();
            }

            // The pay analytics event is sent last, after the handler.
            CollectInfoPayEventFun(payCode);
        }
    }

    /// <summary>
    /// Maps payCode 2 to 8 onto one gift event type each and sends it with the player's score
    /// multiple under the "Level" key; any other code sends nothing. The Click and Pay variants
    /// below use the same mapping.
    /// </summary>
    private void CollectInfoShowEventFun(int index)
    {
        switch (index)
        {
            case 2: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 3: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 4: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 5: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 6: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 7: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 8: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            default: break;
        }
    }
    private void CollectInfoClickEventFun(int index)
    {
        switch (index)
        {
            case 2: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 3: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 4: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 5: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 6: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 7: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 8: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            default: break;
        }
    }
    private void CollectInfoPayEventFun(int index)
    {
        switch (index)
        {
            case 2: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 3: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 4: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 5: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 6: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 7: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            case 8: CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()); break;
            default: break;
        }
    }

}
