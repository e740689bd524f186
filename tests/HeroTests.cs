/*
 * Covers the hero screen: moving between heroes by swipe or arrows, buying with keys, selecting,
 * and upgrading each power-up's duration with fragments, plus the refusals when props fall short.
 * The first test reboots from its save folder to check that the selection, hero state, power-up
 * levels and spent props were saved.
 */
using UnityEngine;
using Xunit;

public class HeroTests
{
    [Fact]
    public void AHeroIsSwipedTo_BoughtWithKeys_SelectedAndUpgradedWithFragments()
    {
        // 325 keys is exactly the hero's price, since 324 is refused in a later test, and 20
        // magnet fragments pay one upgrade of the first power-up.
        string folder = ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Key, 325); p.AddPropNum(PropType.Magnet, 20); });
        ReturningPlayer.Tap("CharacterBtn");

        // Swiping right shows the same hero the left arrow reaches in the arrow test.
        GameScene.Swipe("right");
        Assert.Equal("紫电", ReturningPlayer.TextOf("CharacterName"));
        ReturningPlayer.Tap("BuyHeroBtn");
        ReturningPlayer.Tap("SelectHeroBtn");
        ReturningPlayer.Tap("PropLevelItem1/UpgradeBtn");

        // One upgrade gives the first power-up 9 seconds, and the run started below uses that as
        // magnetTime.
        Assert.Equal(": 9s", ReturningPlayer.TextOf("PropLevelItem1/PropTime"));
        Assert.True(ReturningPlayer.IsShown("goSeletedBtn"));
        ReturningPlayer.Tap("CharacterCloseBtn");
        Assert.True(MaininterfacePanel.Instance.IsActiveInScene);
        CharacterInstance shown = CharacterShowManager.Instance.GetCharacter();
        Assert.Equal("Hero5", shown.prefabName);
        Assert.True(shown.modelTran.gameObject.activeSelf);
        ReturningPlayer.Tap("StartGameBtn");
        // Starting the run reparents the shown hero model under the player controller.
        Assert.Same(PlayerController.Instance.transform, shown.modelTran.parent);
        Assert.Equal(9f, GameData.Instance.magnetTime);
        Assert.Equal(0, Debug.errorCount);

        TestGame.Boot(folder);
        // 501 is the bought hero's id, stored both as the selected model and in the fifth
        // character-state slot, and its power-up levels are 1, 0, 0, 0.
        Assert.Equal(501, PlayerData.Instance.GetSelectedModel());
        Assert.Equal(501, PlayerData.Instance.GetCharacterState()[4]);
        Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerData.Instance.GetCharacterPopLevel(501));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Magnet));
    }

    [Fact]
    public void APowerUpsDurationGrowsAsTheTableSaysUpToItsMaxLevel()
    {
        // 310 fragments pay five upgrades and leave 10, so the five steps cost 300 together.
        ReturningPlayer.Boot(p => p.AddPropNum(PropType.DoubleEnergy, 310));
        ReturningPlayer.Tap("CharacterBtn");

        string[] shown = new string[5];
        for (int i = 0; i < 5; i++)
        {
            ReturningPlayer.Tap("PropLevelItem4/UpgradeBtn");
            shown[i] = ReturningPlayer.TextOf("PropLevelItem4/PropTime");
        }

        // Each level adds 2 seconds, from 9 to 17. After the fifth, MaxLevel shows and the upgrade
        // button hides. Level index 3 of hero 101 is the one PropLevelItem4 drives.
        Assert.Equal(new[] { ": 9s", ": 11s", ": 13s", ": 15s", ": 17s" }, shown);
        Assert.True(ReturningPlayer.IsShown("PropLevelItem4/MaxLevel"));
        Assert.False(ReturningPlayer.IsShown("PropLevelItem4/UpgradeBtn"));
        Assert.Equal(10, PlayerData.Instance.GetPropNum(PropType.DoubleEnergy));
        Assert.Equal(5, PlayerData.Instance.GetCharacterPopLevel(101, 3));
    }

    [Fact]
    public void ShortOfFragmentsTheAdFailsThenTheUpgradeGiftIsRefused()
    {
        // 19 shield fragments fall short. The ad button leaves the shortfall panel open and
        // records no view, so the ad did not complete.
        ReturningPlayer.Boot(p => p.AddPropNum(PropType.Shield, 19));
        ReturningPlayer.Tap("CharacterBtn");

        ReturningPlayer.Tap("PropLevelItem2/UpgradeBtn");
        Assert.Equal("碎片不足", ReturningPlayer.TextOf("PropNotEnoughPanel/Title"));
        ReturningPlayer.Tap("PropNotEnoughAdBtn");
        Assert.True(PropNotEnoughPanel.Instance.IsActiveInScene);
        Assert.Equal(0, PlayerData.Instance.GetWatchAdCount(PropType.Shield));
        ReturningPlayer.Tap("PropNotEnoughCloseBtn");

        // With 10 ad views recorded, the upgrade opens the gift panel. Its buy tap leaves the
        // panel open, the 19 fragments in place and the level at 0.
        PlayerData.Instance.SetWatchAdCount(PropType.Shield, 10);
        ReturningPlayer.Tap("PropLevelItem2/UpgradeBtn");
        Assert.True(UpgradeGiftPanel.Instance.IsActiveInScene);
        ReturningPlayer.Tap("UpgradeGiftBuyAreaBtn");

        Assert.True(UpgradeGiftPanel.Instance.IsActiveInScene);
        Assert.Equal(19, PlayerData.Instance.GetPropNum(PropType.Shield));
        Assert.Equal(0, PlayerData.Instance.GetCharacterPopLevel(101, 1));
    }

    [Fact]
    public void AHeroOneKeyShortStaysLockedAndTheKeyOfferIsRefused()
    {
        // One key below the 325 price. The confirmation panel opens, its buy tap is refused, and
        // the fifth slot keeps 500 instead of the bought value 501.
        ReturningPlayer.Boot(p => p.AddPropNum(PropType.Key, 324));
        ReturningPlayer.Tap("CharacterBtn");
        ReturningPlayer.Tap("CharacterLeftBtn");

        ReturningPlayer.Tap("BuyHeroBtn");
        Assert.True(ShopSecondSurePanel.Instance.IsActiveInScene);
        ReturningPlayer.Tap("SecondSureBuyAreaBtn");

        Assert.Equal(500, PlayerData.Instance.GetCharacterState()[4]);
        Assert.Equal(324, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(ReturningPlayer.IsShown("BuyHeroBtn"));
    }

    [Fact]
    public void TheArrowsWrapRoundTheHeroesAndLeavingReturnsToTheSelectedOne()
    {
        ReturningPlayer.Boot();
        ReturningPlayer.Tap("CharacterBtn");

        // Left from the first hero wraps to the far end. Two rights then reach index 1, which is
        // still locked and shows the unlock button and tip.
        ReturningPlayer.Tap("CharacterLeftBtn");
        Assert.Equal("紫电", ReturningPlayer.TextOf("CharacterName"));
        ReturningPlayer.Tap("CharacterRightBtn");
        ReturningPlayer.Tap("CharacterRightBtn");
        Assert.Equal("蓝翼", ReturningPlayer.TextOf("CharacterName"));
        Assert.True(ReturningPlayer.IsShown("goUnlockBtn"));
        Assert.False(ReturningPlayer.IsShown("SelectHeroBtn"));
        Assert.Equal("解锁第2座建筑后获得", ReturningPlayer.TextOf("PropLevelItems/Mask/UnlockTip"));
        Assert.Equal(1, CharacterShowManager.Instance.curSelectedIndex);

        // Reopening returns to the selected hero at index 0, not the one last browsed.
        ReturningPlayer.Tap("CharacterCloseBtn");
        ReturningPlayer.Tap("CharacterBtn");
        Assert.Equal("红焰", ReturningPlayer.TextOf("CharacterName"));
        Assert.True(ReturningPlayer.IsShown("goSeletedBtn"));
        Assert.Equal(0, CharacterShowManager.Instance.curSelectedIndex);
    }
}
