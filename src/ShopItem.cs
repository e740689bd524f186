/*
 * Represents one shop entry. It is either a paid item set up from the shop and pay tables by Init,
 * or a free ad chest set up by VideoShopItemAdInit. Depending on the second-confirm switch, a
 * click opens a confirmation or gift panel, or it starts payment directly; a successful direct
 * payment credits the entry's props. Analytics events for activate, click and pay are sent by
 * entry index. The ad path shows an advertisement and, on success, opens the reward panel with a
 * fixed bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using PayBuild;

public class ShopItem : MonoBehaviour
{
    public Text titleText;
    public Text costText;
    public Image propIconImage;
    /// <summary>
    /// Prop amount and type credited by PayCallback. Init sets them only for ids below 8.
    /// </summary>
    int propCount;
    PropType propType;

    /// <summary>
    /// Pay code passed to the confirmation panel or to the direct payment call.
    /// </summary>
    int paycode;
    int idIndex; //保存ID

    public GameObject BuyBtn;
    public GameObject VideoAdBtn;
    public Text VideoAdCountText;

    /// <summary>
    /// Two-slot buffers, reused for every successful ad and handed to AdvertisementRewardPanel.
    /// </summary>
    PropType[] adPropTypeArray = new PropType[2];
    int[] adPropCounteArray = new int[2];
    public void Init(int id)
    {
        idIndex = id;
        // id indexes the shop table, and its pay id supplies the title, price and pay code.
        int PayId = SingletonBase<AndroidShopData>.Instance.GetPayId(id);
        titleText.text = SingletonBase<PayData>.Instance.GetDesc(PayId);
        // Ids 8 and 9 are gift entries that open their own panels, so no prop or amount is read
        // for them.
        if (id < 8)
        {
            propCount = SingletonBase<AndroidShopData>.Instance.GetNumber(id);
            propType = SingletonBase<PropTypeData>.Instance.GetPropType(SingletonBase<AndroidShopData>.Instance.GetPropId(id));
        }
        // The price text is the cost followed by the yuan character.
        costText.text = SingletonBase<PayData>.Instance.GetCost(PayId).ToString() + "元";
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<AndroidShopData>.Instance.GetIconName(id));
        propIconImage.SetNativeSize();
        paycode = SingletonBase<PayData>.Instance.GetPayCode(SingletonBase<AndroidShopData>.Instance.GetPayId(id));

        // Resets the entry to buy mode, so it shows the buy button even if VideoShopItemAdInit had
        // switched it to ad mode.
        BuyBtn.SetActive(true);
        VideoAdBtn.SetActive(false);
        VideoAdCountText.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // With the second-confirm switch on, ids below 8 go through ShopSecondSurePanel with the
        // pay code instead of paying here, and an activate event is logged. With it off, ids other
        // than 8 and 9 pay directly, and a click event is logged.
        if (SingletonBase<PayJsonData>.Instance.GetShopSecondSureState())
        {
            if (idIndex < 8)
            {
                ShopSecondSurePanel.Instance.InitData(paycode);
                UIManager.Instance.ShowPanel(PanelType.ShopSecondSurePanel);
            }
            else if (idIndex == 8)
            {
                UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
            }
            else if (idIndex == 9)
            {
                UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
            }

            CollectInfoActivateEventFun(idIndex);
        }
        else
        {
            if (idIndex == 8)
            {
                UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
            }
            else if (idIndex == 9)
            {
                UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
            }
            else
            {
                // The payment result comes back as a string through PayCallback.
                PayBuildPayManage.Instance.Pay(paycode, PayCallback);
            }
            CollectInfoClickEventFun(idIndex);
        }
    }

    void PayCallback(string result)
    {
        // Only the exact result Success credits props and logs a pay event. Any other result
        // changes nothing here.
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(propType, propCount);
            CollectInfoPayEventFun(idIndex);
        }
        else
        {
        }
    }

    void CollectInfoActivateEventFun(int index)
    {
        // Indexes 1 to 9 each map to their own gift event, with the player's score multiple sent
        // as the Level parameter. Index 0 and any other value send nothing.
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 8:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 9:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Activate, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
        }
    }

    void CollectInfoClickEventFun(int index)
    {
        // Unlike the activate events, only indexes 1 to 7 send click events, so gift entries 8 and
        // 9 log no click.
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Click, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
        }
    }

    void CollectInfoPayEventFun(int index)
    {
        // Pay events cover indexes 1 to 7. A successful payment on index 0 still credits props but
        // logs no event.
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Pay, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
        }
    }

    /// <summary>
    /// Turns the entry into the free ad chest: title, icon and caption are replaced, the icon is
    /// scaled to 0.8, and only the video button is shown.
    /// </summary>
    public void VideoShopItemAdInit()
    {
        titleText.text = "免费宝箱";
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName("btn_treasure_ad");
        propIconImage.transform.localScale = Vector3.one * 0.8f;

        VideoAdCountText.gameObject.SetActive(true);
        VideoAdCountText.text = "免费获得3元礼包";

        BuyBtn.SetActive(false);
        VideoAdBtn.SetActive(true);
    }

    public void AdOnClick()
    {
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adTreasure, AdvertiseFinish);
        // The click event carries how many times the treasure ad has been shown, as read from
        // AdvertisementData.
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Treasure, AdEventType.Click, new string[] { "Times", SingletonBase<AdvertisementData>.Instance.GetAdvertiseTimes(AdvertisementData.SwitchType.adTreasure).ToString() });
    }

    public void AdvertiseFinish(bool isSuccess)
    {
        // An unsuccessful ad grants nothing.
        if (!isSuccess)
            return;

        // The reward is fixed: 7 of prop type id 3 and 500 of prop type id 1. Both are written
        // into the shared arrays before the reward panel reads them.
        adPropTypeArray[0] = SingletonBase<PropTypeData>.Instance.GetPropType(3);
        adPropCounteArray[0] = 7;

        adPropTypeArray[1] = SingletonBase<PropTypeData>.Instance.GetPropType(1);
        adPropCounteArray[1] = 500;

        AdvertisementRewardPanel.Instance.SetData(adPropTypeArray, adPropCounteArray, false);
        UIManager.Instance.ShowPanel(PanelType.AdvertisementRewardPanel);

    }
}
