/*
 * Tests drive the game by clicks and frame runs and check its chest flows: main-screen slot chests
 * (countdown, unlock, buying for energy, opening early for keys) and the chest screen's normal,
 * free and jewel chests with their odds panel. ChestRewards taps revealed reward cards and sums
 * every prop count in PlayerData, so tests compare totals before and after a draw. To pass time,
 * tests move saved timestamps back and boot again from the same save folder. One test swaps
 * CultureInfo.CurrentCulture and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The chest screens' reward cards and the save's prop total.</summary>
public static class ChestRewards
{
    /// <summary>Taps each revealed reward card in turn, as the player does to see the next one.</summary>
    public static void TapRewards(int count)
    {
        // Cards are named from 1, so the loop runs 1..count, and 40 frames run after each tap
        // before the next card is clicked.
        for (int i = 1; i <= count; i++)
        {
            TestGame.Click("RewardItem#" + i);
            GameScene.RunFrames(40);
        }
    }

    public static int PropTotal()
    {
        // Summing over every PropType value means a reward of any kind raises the total, so
        // callers need not know which props were drawn.
        return Enum.GetValues(typeof(PropType)).Cast<PropType>().Sum(t => PlayerData.Instance.GetPropNum(t));
    }
}

public class TreasureTests
{
    /// <summary>
    /// Reads the data held by the slot's MainTreasureItem, the live object its Update changes and
    /// compares with what it shows, rather than the saved list.
    /// </summary>
    static MainTreasureItemData Slot(int index)
    {
        return MainTresaure.Instance.mainTreasureItems[index].data;
    }

    [Fact]
    public void AChestWonInARunCountsDownThreeHoursOnItsSlotAndOpensIntoThreeDifferentPropsInTheSave()
    {
        string folder = ReturningPlayer.Boot();
        // The first added chest is expected in slot 0; saving and booting again makes the slot
        // come back from storage as Open.
        Assert.Equal(0, MainTresaure.Instance.AddTreasure(1));
        PlayerData.Instance.SaveData();
        TestGame.Boot(folder);
        Assert.Equal(MainTreasureState.Open, Slot(0).state);

        TestGame.Click("TreasureSlot1");
        TestGame.Click("unLockBtn");
        GameScene.RunFrames(10);

        // The unlock starts a three-hour count: 10800 seconds less under one elapsed second
        // truncates to 10799, which formats as 02:59:59, so the test checks only the 02:59:
        // prefix.
        Assert.Contains("TimeTxt: 02:59:", GameScene.Screen());
        List<MainTreasureItemData> saved = PlayerData.Instance.GetMainTreasureItemDatas();
        Assert.Equal(MainTreasureState.RemianingTimeBuy, saved[0].state);
        // Moving the saved start three hours back leaves no time remaining, so after the next boot
        // the slot is expected to be Get.
        saved[0].openTimeStr = DateTime.Parse(saved[0].openTimeStr).AddHours(-3).ToString();
        PlayerData.Instance.SetMainTreasureItemDatas(saved);
        PlayerData.Instance.SaveData();

        TestGame.Boot(folder);
        Assert.Equal(MainTreasureState.Get, Slot(0).state);
        int before = ChestRewards.PropTotal();
        TestGame.Click("TreasureSlot1");
        TestGame.Click("GetTreasureBtn");
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(3);
        MainRewardResultItem[] results = MainTreasureWinningPanel.Instance.goRewardResultItem.Take(3).Select(go => go.GetComponent<MainRewardResultItem>()).ToArray();
        // Each card's count text reads like "+n"; the sign is trimmed before parsing so the three
        // draws can be summed.
        int drawn = results.Sum(r => int.Parse(r.rewardCount.text.TrimStart('+')));
        // The three rewards must be three different props, told apart by icon sprite name.
        Assert.Equal(3, results.Select(r => r.rewardIcon.sprite.name).Distinct().Count());
        TestGame.Click("goDoubleRewardBtn");
        GameScene.RunFrames(60);
        TestGame.Click("MainWinningCloseBtn");
        GameScene.RunFrames(30);

        // The prop total must rise by exactly the drawn amounts, after closing the panel and again
        // after a reboot, and the slot goes back to Buy.
        Assert.Equal(before + drawn, ChestRewards.PropTotal());
        Assert.DoesNotContain("MainTreasureProbabilityPanel", GameScene.Screen());
        TestGame.Boot(folder);
        Assert.Equal(before + drawn, ChestRewards.PropTotal());
        Assert.Equal(MainTreasureState.Buy, Slot(0).state);
    }

    [Fact]
    public void ANewPlayerBuysAMainChestForEnergyAndOpensItAtOnceForKeysButNotWhenShort()
    {
        // With only 1000 energy the purchase cannot go through (the later purchase shows it costs
        // 2000), so buyBtn is expected to open the gift panel and leave the slot at Buy.
        ReturningPlayer.Boot(p => { p.SetIsNewPlayer(true); p.SetPropNum(PropType.Energy, 1000); p.SetPropNum(PropType.Key, 10); });

        TestGame.Click("TreasureSlot1");
        TestGame.Click("buyBtn");
        Assert.True(LimitTimeGiftPanel.Instance.IsActiveInScene);
        Assert.Equal(MainTreasureState.Buy, Slot(0).state);
        TestGame.Click("LimitTimeGiftCloseBtn");

        PlayerData.Instance.SetPropNum(PropType.Energy, 5000);
        TestGame.Click("TreasureSlot1");
        TestGame.Click("buyBtn");
        // 5000 minus 3000 left is 2000 energy per chest.
        Assert.Equal(3000, PlayerData.Instance.GetPropNum(PropType.Energy));
        TestGame.Click("unLockBtn");
        // With 10 keys, opening at once is expected to show the confirm panel while the slot stays
        // counting down.
        TestGame.Click("buyOpenBtn");
        Assert.True(ShopSecondSurePanel.Instance.IsActiveInScene);
        Assert.Equal(MainTreasureState.RemianingTimeBuy, Slot(0).state);
        TestGame.Click("SecondSureCloseBtn");

        PlayerData.Instance.SetPropNum(PropType.Key, 100);
        TestGame.Click("TreasureSlot1");
        TestGame.Click("buyOpenBtn");

        // 100 keys minus 64 left is 36 keys to open early; the saved slot is then cleared to None
        // with an empty start time.
        Assert.Equal(64, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(MainTreasureWinningPanel.Instance.IsActiveInScene);
        Assert.Equal(MainTreasureState.None, PlayerData.Instance.GetMainTreasureItemDatas()[0].state);
        Assert.Equal(string.Empty, PlayerData.Instance.GetMainTreasureItemDatas()[0].openTimeStr);
    }

    [Fact]
    public void OnlyOneMainChestCountsDownForFreeTheSecondNeedsAnAdThatFailsAndAThirdWaits()
    {
        // Slot 0 has been counting down for five minutes, so it takes the free countdown.
        string later = DateTime.Now.AddMinutes(-5).ToString();
        ReturningPlayer.Boot(p => p.SetMainTreasureItemDatas(new List<MainTreasureItemData>
        {
            new MainTreasureItemData { state = MainTreasureState.RemianingTimeBuy, index = 0, itemId = 1, openTimeStr = later },
            new MainTreasureItemData { state = MainTreasureState.Open, index = 1, itemId = 7 },
            new MainTreasureItemData { state = MainTreasureState.Open, index = 2, itemId = 1 },
            new MainTreasureItemData { state = MainTreasureState.None, index = 3 }
        }));

        TestGame.Click("TreasureSlot2");
        // Slot 2 holds itemId 7, the energy chest; the test expects its longer unlock time text.
        Assert.Contains("unLockTimeTxt: 6小时", GameScene.Screen());
        TestGame.Click("adUnlockBtn");
        GameScene.RunFrames(30);
        // The ad does not complete in the test, so the chest stays Open.
        Assert.Equal(MainTreasureState.Open, Slot(1).state);
        TestGame.Click("MainProbabilityCloseBtn");
        GameScene.RunFrames(30);

        // Setting the live state by hand gives two slots counting down; a third Open chest's panel
        // must then show lockGo instead of unLockGo.
        Slot(1).state = MainTreasureState.RemianingTimeBuy; // as a watched ad would leave it
        TestGame.Click("TreasureSlot3");
        Assert.True(MainTreasureProbabilityPanel.Instance.lockGo.activeInHierarchy);
        Assert.False(MainTreasureProbabilityPanel.Instance.unLockGo.activeInHierarchy);
    }

    [Fact]
    public void OnTheChestScreenAChestBoughtForEnergyCountsDownInTheSecondSlotAndOpens()
    {
        ReturningPlayer.Boot(p => p.SetPropNum(PropType.Energy, 5000));
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(30);

        TestGame.Click("TreasureItem1/openBtn");
        TestGame.Click("TreasureItem2/openBtn");
        TestGame.Click("TreasureItem2/openBtn");
        // The three clicks spend 4000 of the 5000 energy in total and leave the second chest
        // counting down.
        Assert.Equal(1000, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(NormalTreasureState.RemianingTimeBuy, PlayerData.Instance.GetSecondNormalTreasureState());
        // 10795 seconds is 5 short of 10800, three hours; the 400 frames after reopening are
        // expected to carry the countdown past zero.
        PlayerData.Instance.SetPreOpneSecondNormalTreasureTime(DateTime.Now.AddSeconds(-10795).ToString());
        TestGame.Click("TreasureCloseBtn");
        GameScene.RunFrames(30);
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(400);

        Assert.Equal(NormalTreasureState.Get, PlayerData.Instance.GetSecondNormalTreasureState());
        // The first chest was bought but never unlocked, so it is still Open.
        Assert.Equal(NormalTreasureState.Open, PlayerData.Instance.GetNormalTreasureState());
        int before = ChestRewards.PropTotal();
        TestGame.Click("TreasureItem2/openBtn");
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(3);
        Assert.True(ChestRewards.PropTotal() > before);
        // Opening the second chest counts as one opened normal chest, and its slot returns to Buy.
        Assert.Equal(1, PlayerData.Instance.GetNormalTreasureCount());
        Assert.Equal(NormalTreasureState.Buy, PlayerData.Instance.GetSecondNormalTreasureState());
    }

    [Fact]
    public void AfterALanguageChangeTheGameStartsAndAChestsCountdownGoesOn()
    {
        // The thread's culture is kept so the finally block restores it even if an assert fails,
        // since it is shared by later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            string folder = ReturningPlayer.Boot(p => p.SetPropNum(PropType.Energy, 5000));
            // The countdown start is saved under de-DE and the game reads it back under en-US; the
            // display must still show a countdown just under three hours.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            TestGame.Boot(folder);
            TestGame.Click("TreasureBtn");
            GameScene.RunFrames(30);
            TestGame.Click("TreasureItem1/openBtn");
            TestGame.Click("TreasureItem2/openBtn");
            TestGame.Click("TreasureItem2/openBtn");
            PlayerData.Instance.SaveData();

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            TestGame.Boot(folder);
            TestGame.Click("TreasureBtn");
            GameScene.RunFrames(30);
            Assert.Contains("Time: 02:59:", GameScene.Screen());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheFreeChestReturnsEverySixHoursAndTheJewelChestCosts149Keys()
    {
        ReturningPlayer.Boot(p =>
        {
            // A last free open six hours ago makes the free chest available again; after opening,
            // its timer restarts at 05:59: and its button is hidden.
            p.SetPreOpneFreeTreasureTime(DateTime.Now.AddHours(-6).ToString());
            p.SetPropNum(PropType.Key, 100);
        });
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(30);

        int before = ChestRewards.PropTotal();
        TestGame.Click("goFreeTreasureBtn");
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(3);
        Assert.True(ChestRewards.PropTotal() > before);
        TestGame.Click("WinningCloseBtn");
        GameScene.RunFrames(30);
        Assert.Contains("Time: 05:59:", GameScene.Screen());
        Assert.False(TreasurePanel.Instance.goFreeTreasureBtn.activeSelf);

        TestGame.Click("jewelTreasureCostOpenBtn");
        Assert.True(ShopSecondSurePanel.Instance.IsActiveInScene);
        TestGame.Click("SecondSureCloseBtn");
        PlayerData.Instance.SetPropNum(PropType.Key, 200);
        TestGame.Click("jewelTreasureCostOpenBtn");
        // 200 keys minus 51 left is 149 for the jewel chest; with 100 keys the confirm panel
        // appeared instead.
        Assert.Equal(51, PlayerData.Instance.GetPropNum(PropType.Key));
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(5);
        // A jewel chest draw reveals five result cards instead of three.
        Assert.Equal(5, TreasureWinningPanel.Instance.goRewardResultItem.Count(go => go.activeSelf));
    }

    [Fact]
    public void OpeningANormalChestEarlyCosts36KeysAndWithFewerOnlyOffersKeys()
    {
        ReturningPlayer.Boot(p => { p.SetPropNum(PropType.Energy, 2000); p.SetPropNum(PropType.Key, 10); });
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(30);
        TestGame.Click("TreasureItem1/openBtn");
        // The first two clicks are expected to leave the normal chest counting down, as the assert
        // below checks; the third click then asks to open early.
        TestGame.Click("TreasureItem1/openBtn");

        TestGame.Click("TreasureItem1/openBtn");
        Assert.True(ShopSecondSurePanel.Instance.IsActiveInScene);
        Assert.Equal(NormalTreasureState.RemianingTimeBuy, PlayerData.Instance.GetNormalTreasureState());
        TestGame.Click("SecondSureCloseBtn");

        PlayerData.Instance.SetPropNum(PropType.Key, 100);
        TestGame.Click("TreasureItem1/openBtn");
        // 100 minus 64 is 36 keys; opening early shows the winning panel and returns the chest to
        // Buy.
        Assert.Equal(64, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(TreasureWinningPanel.Instance.IsActiveInScene);
        Assert.Equal(NormalTreasureState.Buy, PlayerData.Instance.GetNormalTreasureState());
    }

    [Fact]
    public void EachChestTypesOddsButtonShowsThatChestsOdds()
    {
        ReturningPlayer.Boot();
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(30);
        // The three arrays run in parallel: button i must set title i and show group i, and the
        // item's own odds button shares the normal chest's title and group.
        string[] buttons = { "goNormalTreasureBtn", "FreeProbabilityBtn", "goJewelTreasureBtn", "TreasureItem1/probabilityBtn" };
        string[] titles = { "普通宝箱", "免费宝箱", "能量宝箱", "普通宝箱" };
        GameObject[] groups = { TreasureProbabilityPanel.Instance.goNormalTreasure, TreasureProbabilityPanel.Instance.goFreeTreasure, TreasureProbabilityPanel.Instance.goJewelTreasure, TreasureProbabilityPanel.Instance.goNormalTreasure };

        for (int i = 0; i < buttons.Length; i++)
        {
            TestGame.Click(buttons[i]);
            GameScene.RunFrames(20);
            Assert.Equal(titles[i], TreasureProbabilityPanel.Instance.goTitleText.text);
            Assert.True(groups[i].activeInHierarchy);
            TestGame.Click("ProbabilityCloseBtn");
            GameScene.RunFrames(20);
            // The panel must be hidden after closing, so each pass begins from a closed panel.
            Assert.False(TreasureProbabilityPanel.Instance.IsActiveInScene);
        }
    }
}
