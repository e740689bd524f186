using UnityEngine;
using Xunit;

public class HeroTests
{
    [Fact]
    public void AHeroIsSwipedTo_BoughtWithKeys_SelectedAndUpgradedWithFragments()
    {
        string folder = MenuPlayer.Boot(p => { p.AddPropNum(PropType.Key, 325); p.AddPropNum(PropType.Magnet, 20); });
        MenuPlayer.Tap("CharacterBtn");

        GameScene.Swipe("right");
        Assert.Equal("紫电", MenuPlayer.TextOf("CharacterName"));
        MenuPlayer.Tap("BuyHeroBtn");
        MenuPlayer.Tap("SelectHeroBtn");
        MenuPlayer.Tap("PropLevelItem1/UpgradeBtn");

        Assert.Equal(": 9s", MenuPlayer.TextOf("PropLevelItem1/PropTime"));
        Assert.True(MenuPlayer.IsShown("goSeletedBtn"));
        MenuPlayer.Tap("CharacterCloseBtn");
        Assert.True(MaininterfacePanel.Instance.IsActiveInScene);
        CharacterInstance shown = CharacterShowManager.Instance.GetCharacter();
        Assert.Equal("Hero5", shown.prefabName);
        Assert.True(shown.modelTran.gameObject.activeSelf);
        MenuPlayer.Tap("StartGameBtn");
        Assert.Same(PlayerController.Instance.transform, shown.modelTran.parent);
        Assert.Equal(9f, GameData.Instance.magnetTime);
        Assert.Equal(0, Debug.errorCount);

        TestGame.Boot(folder);
        Assert.Equal(501, PlayerData.Instance.GetSelectedModel());
        Assert.Equal(501, PlayerData.Instance.GetCharacterState()[4]);
        Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerData.Instance.GetCharacterPopLevel(501));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Magnet));
    }

    [Fact]
    public void APowerUpsDurationGrowsAsTheTableSaysUpToItsMaxLevel()
    {
        MenuPlayer.Boot(p => p.AddPropNum(PropType.DoubleEnergy, 310));
        MenuPlayer.Tap("CharacterBtn");

        string[] shown = new string[5];
        for (int i = 0; i < 5; i++)
        {
            MenuPlayer.Tap("PropLevelItem4/UpgradeBtn");
            shown[i] = MenuPlayer.TextOf("PropLevelItem4/PropTime");
        }

        Assert.Equal(new[] { ": 9s", ": 11s", ": 13s", ": 15s", ": 17s" }, shown);
        Assert.True(MenuPlayer.IsShown("PropLevelItem4/MaxLevel"));
        Assert.False(MenuPlayer.IsShown("PropLevelItem4/UpgradeBtn"));
        Assert.Equal(10, PlayerData.Instance.GetPropNum(PropType.DoubleEnergy));
        Assert.Equal(5, PlayerData.Instance.GetCharacterPopLevel(101, 3));
    }

    [Fact]
    public void ShortOfFragmentsTheAdFailsThenTheUpgradeGiftIsRefused()
    {
        MenuPlayer.Boot(p => p.AddPropNum(PropType.Shield, 19));
        MenuPlayer.Tap("CharacterBtn");

        MenuPlayer.Tap("PropLevelItem2/UpgradeBtn");
        Assert.Equal("碎片不足", MenuPlayer.TextOf("PropNotEnoughPanel/Title"));
        MenuPlayer.Tap("PropNotEnoughAdBtn");
        Assert.True(PropNotEnoughPanel.Instance.IsActiveInScene);
        Assert.Equal(0, PlayerData.Instance.GetWatchAdCount(PropType.Shield));
        MenuPlayer.Tap("PropNotEnoughCloseBtn");

        PlayerData.Instance.SetWatchAdCount(PropType.Shield, 10);
        MenuPlayer.Tap("PropLevelItem2/UpgradeBtn");
        Assert.True(UpgradeGiftPanel.Instance.IsActiveInScene);
        MenuPlayer.Tap("UpgradeGiftBuyAreaBtn");

        Assert.True(UpgradeGiftPanel.Instance.IsActiveInScene);
        Assert.Equal(19, PlayerData.Instance.GetPropNum(PropType.Shield));
        Assert.Equal(0, PlayerData.Instance.GetCharacterPopLevel(101, 1));
    }

    [Fact]
    public void AHeroOneKeyShortStaysLockedAndTheKeyOfferIsRefused()
    {
        MenuPlayer.Boot(p => p.AddPropNum(PropType.Key, 324));
        MenuPlayer.Tap("CharacterBtn");
        MenuPlayer.Tap("CharacterLeftBtn");

        MenuPlayer.Tap("BuyHeroBtn");
        Assert.True(ShopSecondSurePanel.Instance.IsActiveInScene);
        MenuPlayer.Tap("SecondSureBuyAreaBtn");

        Assert.Equal(500, PlayerData.Instance.GetCharacterState()[4]);
        Assert.Equal(324, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.True(MenuPlayer.IsShown("BuyHeroBtn"));
    }

    [Fact]
    public void TheArrowsWrapRoundTheHeroesAndLeavingReturnsToTheSelectedOne()
    {
        MenuPlayer.Boot();
        MenuPlayer.Tap("CharacterBtn");

        MenuPlayer.Tap("CharacterLeftBtn");
        Assert.Equal("紫电", MenuPlayer.TextOf("CharacterName"));
        MenuPlayer.Tap("CharacterRightBtn");
        MenuPlayer.Tap("CharacterRightBtn");
        Assert.Equal("蓝翼", MenuPlayer.TextOf("CharacterName"));
        Assert.True(MenuPlayer.IsShown("goUnlockBtn"));
        Assert.False(MenuPlayer.IsShown("SelectHeroBtn"));
        Assert.Equal("解锁第2座建筑后获得", MenuPlayer.TextOf("PropLevelItems/Mask/UnlockTip"));
        Assert.Equal(1, CharacterShowManager.Instance.curSelectedIndex);

        MenuPlayer.Tap("CharacterCloseBtn");
        MenuPlayer.Tap("CharacterBtn");
        Assert.Equal("红焰", MenuPlayer.TextOf("CharacterName"));
        Assert.True(MenuPlayer.IsShown("goSeletedBtn"));
        Assert.Equal(0, CharacterShowManager.Instance.curSelectedIndex);
    }
}
