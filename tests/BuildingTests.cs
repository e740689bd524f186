using UnityEngine;
using Xunit;

public class BuildingTests
{
    static GameObject Unit3D(string path)
    {
        return BuildingUpgrade3DController.Instance.transform.Find(path).gameObject;
    }

    [Fact]
    public void AUnitUpgradeTakesItsEnergyRaisesThe3DUnitAndADoubleTapSkipsTheEffect()
    {
        string folder = MenuPlayer.Boot(p => p.AddPropNum(PropType.Energy, 150));
        MenuPlayer.Tap("BuildingBtn");
        Assert.Equal("城市一区", MenuPlayer.TextOf("BuildingDetailPanel/Title"));

        MenuPlayer.Tap("UpgradeBtn");
        Assert.Equal(50, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.True(Unit3D("BuildingGroup1/Unit0/Level1").activeSelf);
        Assert.False(Unit3D("BuildingGroup1/Unit0/Level0").activeSelf);
        Assert.True(Unit3D("BuildingGroup1/Unit0/upgradeEffect").activeSelf);
        TestGame.Click("SkipBtn");
        MenuPlayer.Tap("SkipBtn");

        Assert.False(Unit3D("BuildingGroup1/Unit0/upgradeEffect").activeSelf);
        Assert.False(BuildingDetailPanel.Instance.IsActiveInScene);
        Assert.True(MaininterfacePanel.Instance.IsActiveInScene);
        Assert.Equal(0, Debug.errorCount);
        TestGame.Boot(folder);
        Assert.Equal(new[] { 101, 110, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        Assert.Equal(2, PlayerData.Instance.GetScoreMultiple());
        Assert.True(Unit3D("BuildingGroup1/Unit0/Level1").activeSelf);
    }

    [Fact]
    public void OnlyWhenEveryUnitIsAtTheTopTheNextGroupItsHeroAndSceneUnlock()
    {
        MenuPlayer.Boot(p =>
        {
            p.AddPropNum(PropType.Crystal, 20);
            p.SetBuildingUnitItemState(1, new[] { 104, 114, 125 });
        });

        MenuPlayer.Tap("BuildingBtn");
        MenuPlayer.Tap("UpgradeBtn");
        GameScene.RunFrames(150);
        Assert.Equal(0, PlayerData.Instance.GetBuildUnitUnlockState(1));
        MenuPlayer.Tap("BuildingBtn");
        MenuPlayer.Tap("UpgradeBtn");
        GameScene.RunFrames(150);

        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.Equal(new[] { 105, 115, 125 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        Assert.Equal(1, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(201, PlayerData.Instance.GetCharacterState()[1]);
        Assert.Equal(1, PlayerData.Instance.GetSceneState()[1]);
        Assert.Equal(2, MaininterfacePanel.Instance.SelectSceneIndex);
        Assert.True(Unit3D("BuildingGroup2").activeSelf);
        Assert.True(MenuPlayer.IsShown("StartGameBtn"));
    }

    [Fact]
    public void SteppingToALockedGroupOffersItForKeysAndItsPanelStartsARunThere()
    {
        MenuPlayer.Boot(p => p.AddPropNum(PropType.Key, 50));

        MenuPlayer.Tap("goRightBtn");
        Assert.False(MenuPlayer.IsShown("StartGameBtn"));
        Assert.Equal("50", MenuPlayer.TextOf("UnlockBuildObj/UnlockBtn/Cost"));
        MenuPlayer.Tap("goLeftBtn");
        Assert.True(MenuPlayer.IsShown("StartGameBtn"));
        Assert.True(Unit3D("BuildingGroup1").activeSelf);
        MenuPlayer.Tap("goRightBtn");
        MenuPlayer.Tap("UnlockBtn");

        Assert.True(UnlockBuildingPanel.Instance.IsActiveInScene);
        Assert.Equal("赤隼", MenuPlayer.TextOf("NewEquipItems/Item1/Name"));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(1, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(201, PlayerData.Instance.GetCharacterState()[1]);
        MenuPlayer.Tap("UnlockStartGameBtn");
        GameScene.RunFrames(90);
        Assert.Equal(2, PlayerData.Instance.GetSelectScene());
        Assert.Equal(SceneType.City2, GameData.Instance.CurRunSceneType);
        Assert.True(GameData.Instance.IsRunning);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TooLittleEnergyOrKeysTakesNothingAndTheOffersFail()
    {
        MenuPlayer.Boot(p => { p.AddPropNum(PropType.Energy, 99); p.AddPropNum(PropType.Key, 49); });
        MenuPlayer.Tap("BuildingBtn");

        MenuPlayer.Tap("UpgradeBtn");
        Assert.Equal("能量不足", MenuPlayer.TextOf("PropNotEnoughPanel/Title"));
        MenuPlayer.Tap("PropNotEnoughAdBtn");
        MenuPlayer.Tap("PropNotEnoughCloseBtn");
        PlayerData.Instance.SetWatchAdCount(PropType.Energy, 10);
        MenuPlayer.Tap("UpgradeBtn");
        MenuPlayer.Tap("LimitTimeGiftBuyAreaBtn");
        Assert.True(LimitTimeGiftPanel.Instance.IsActiveInScene);
        Assert.Equal(99, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(new[] { 100, 110, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        MenuPlayer.Tap("LimitTimeGiftCloseBtn");
        MenuPlayer.Tap("BuildingCloseBtn");

        MenuPlayer.Tap("goRightBtn");
        MenuPlayer.Tap("UnlockBtn");
        Assert.Equal("钥匙不足", MenuPlayer.TextOf("PropNotEnoughPanel/Title"));
        Assert.Equal(0, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(49, PlayerData.Instance.GetPropNum(PropType.Key));
    }
}
