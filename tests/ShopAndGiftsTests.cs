/*
 * Drives the shop, gift and reward panels of a booted returning player by clicking named buttons
 * and running frames, then checks prop counts in PlayerData and which panels show. Setup delegates
 * shape the save before launch. A purchase succeeds only when
 * Store.BillingStore.SetAnswerForTest("Success") comes before the buy click. Tests that keep the
 * returned folder reboot on it to check what persisted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopAndGiftsTests
{
    [Fact]
    public void AShopPurchaseIsRefusedByTheStoreAndGrantsNothing()
    {
        ReturningPlayer.Boot();
        TestGame.Click("ShopBtn");
        GameScene.RunFrames(30);
        // The first listed item's title is checked against its expected text before any purchase,
        // so the buy click below acts on a known item.
        Assert.Equal("18钥匙", GameObject.Find("ShopItemList").transform.GetChild(0).Find("Title").GetComponent<Text>().text);

        TestGame.Click("BuyBtn#1");
        GameScene.RunFrames(30);

        // With no store answer set the purchase is refused: keys stay at 0, the shop stays open
        // and nothing is logged as an error.
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(ReturningPlayer.Shows(PanelType.ShopPanel));
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void APaidShopItemAddsItsKeys()
    {
        ReturningPlayer.Boot();
        TestGame.Click("ShopBtn");
        GameScene.RunFrames(30);
        // The success answer is set after the shop has opened and before the buy click, so this
        // purchase is the one expected to succeed.
        Store.BillingStore.SetAnswerForTest("Success");

        TestGame.Click("BuyBtn#1");
        GameScene.RunFrames(30);

        Assert.Equal(AndroidShopData.Instance.GetNumber(1), PlayerData.Instance.GetPropNum(PropType.Key));
    }

    [Fact]
    public void TheFirstCheckpointOffersTheFreeKeysAndLaterOnesThePaidGift()
    {
        ReturningPlayer.Boot(d => d.SetIsCheckPointBagState(true));

        // The first call offers the free checkpoint gift; claiming it gives 18 keys, sets the
        // free-gift state and closes that panel.
        AutoGiftCheck.Instance.CheckPointGift();
        GameScene.RunFrames(30);
        TestGame.Click("FreeGiftGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(18, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(PlayerData.Instance.GetFreeCheckPointGiftState());
        Assert.False(ReturningPlayer.Shows(PanelType.FreeCheckPointGift));
        // After the free claim, the next call shows no paid gift and the call after it does, and
        // neither brings back the free offer.
        AutoGiftCheck.Instance.CheckPointGift();
        Assert.False(ReturningPlayer.Shows(PanelType.LimitTimeGiftPanel));
        AutoGiftCheck.Instance.CheckPointGift();
        Assert.True(ReturningPlayer.Shows(PanelType.LimitTimeGiftPanel));
        Assert.False(ReturningPlayer.Shows(PanelType.FreeCheckPointGift));
    }

    [Fact]
    public void AnOwnedMonthCardGrantsItsKeysOnceAMonthAndTheStripShowsTheTotal()
    {
        string folder = ReturningPlayer.Boot(d =>
        {
            d.SetMonthCardGiftState(true);
            d.SetBuyMonthCardDate(DateTime.Now.Month);
        });
        Assert.True(ReturningPlayer.Shows(PanelType.MonthCardGiftRewardPanel));

        TestGame.Click("MonthCardRewardGetBtn");
        GameScene.RunFrames(60);

        Assert.Equal(600, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal("600", GameObject.Find("PropertyDisplayPanel/Key/Count").GetComponent<Text>().text);
        // Rebooting on the same folder shows no reward panel, so the 600-key claim is kept for
        // this month.
        TestGame.Boot(folder);
        Assert.False(ReturningPlayer.Shows(PanelType.MonthCardGiftRewardPanel));
    }

    [Fact]
    public void TheConfiguredGiftsPopOneAfterAnotherAtTheMenu()
    {
        ReturningPlayer.Boot(d =>
        {
            d.SetIsShowedMonthCardGift(true);
            d.SetIsCTypeBagState(true);
        });
        Assert.True(ReturningPlayer.Shows(PanelType.LimitTimeGiftPanel));
        Assert.False(ReturningPlayer.Shows(PanelType.MonthCardGiftPanel));

        TestGame.Click("LimitTimeGiftCloseBtn");
        GameScene.RunFrames(30);
        Assert.True(ReturningPlayer.Shows(PanelType.MonthCardGiftPanel));
        // No store answer is set, so tapping the buy area leaves the month card unowned; closing
        // then leaves neither gift panel up.
        TestGame.Click("MonthCardGiftBuyAreaBtn");
        GameScene.RunFrames(30);
        TestGame.Click("MonthCardGiftCloseBtn");
        GameScene.RunFrames(30);

        Assert.False(PlayerData.Instance.GetMonthCardGiftState());
        Assert.False(ReturningPlayer.Shows(PanelType.MonthCardGiftPanel));
        Assert.False(ReturningPlayer.Shows(PanelType.LimitTimeGiftPanel));
    }

    [Fact]
    public void TheABagPopsOnEverySecondReturnToTheMenuButNotRightAfterAGift()
    {
        ReturningPlayer.Boot(d =>
        {
            d.SetIsATypeBagState(true);
            d.SetATypeBagPayCode(10);
        });
        Assert.False(ReturningPlayer.Shows(PanelType.UpgradeGiftPanel));

        TestGame.Click("goMailBoxBtn");
        TestGame.Click("MailCloseBtn");
        GameScene.RunFrames(30);
        Assert.True(ReturningPlayer.Shows(PanelType.UpgradeGiftPanel));
        TestGame.Click("UpgradeGiftCloseBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.UpgradeGiftPanel));

        TestGame.Click("goMailBoxBtn");
        TestGame.Click("MailCloseBtn");
        GameScene.RunFrames(30);
        // The return right after closing the gift shows nothing, and the next one shows it again,
        // so it pops on every second return.
        Assert.False(ReturningPlayer.Shows(PanelType.UpgradeGiftPanel));
        TestGame.Click("goMailBoxBtn");
        TestGame.Click("MailCloseBtn");
        GameScene.RunFrames(30);
        Assert.True(ReturningPlayer.Shows(PanelType.UpgradeGiftPanel));
    }

    [Fact]
    public void TheRewardPanelsBehindASuccessfulAdGrantWhatTheyShowOnce()
    {
        ReturningPlayer.Boot();
        RedPacketRewardPanel.Instance.SetData(PropType.Key, 45);
        UIManager.Instance.ShowPanel(PanelType.RedPacketRewardPanel);
        // A click right after showing the panel finds no active button; only after 60 frames can
        // the reward be taken.
        Assert.False(GameScene.Click("RedPacketGetBtn"));
        GameScene.RunFrames(60);
        TestGame.Click("RedPacketGetBtn");
        GameScene.RunFrames(30);
        Assert.Equal(45, PlayerData.Instance.GetPropNum(PropType.Key));

        AdvertisementRewardPanel.Instance.SetData(new[] { PropType.Energy, PropType.Crystal }, new[] { 10, 2 }, false);
        UIManager.Instance.ShowPanel(PanelType.AdvertisementRewardPanel);
        GameScene.RunFrames(30);
        Assert.Equal("X2", GameObject.Find("Rewards/Reward2/Count").GetComponent<Text>().text);
        TestGame.Click("AdRewardGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(10, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(2, PlayerData.Instance.GetPropNum(PropType.Crystal));
        // After the grant the button is no longer clickable, so the reward is given once.
        Assert.False(GameScene.Click("AdRewardGetBtn"));
    }
}
