/*
 * Drives the building-upgrade flow through ReturningPlayer taps on a save prepared by a setup
 * callback. It checks prop balances in PlayerData, the active level objects under
 * BuildingUpgrade3DController, and which panel ends up shown. Some tests reboot from the same
 * folder to prove the state was saved. Unit states are read as arrays of three unit codes per
 * group, and the group unlock, hero and scene states are checked once the last unit tops out.
 */
using UnityEngine;
using Xunit;

public class BuildingTests
{
    /// <summary>
    /// Resolves a path below the 3D controller's transform. Unity's Find returns null for a missing
    /// child, so a wrong path throws here on .gameObject rather than failing an assertion.
    /// </summary>
    static GameObject Unit3D(string path)
    {
        return BuildingUpgrade3DController.Instance.transform.Find(path).gameObject;
    }

    [Fact]
    public void AUnitUpgradeTakesItsEnergyRaisesThe3DUnitAndADoubleTapSkipsTheEffect()
    {
        // With 150 energy, one upgrade leaves 50, so the first level costs 100 energy, matching
        // the 99-energy refusal in a later test.
        string folder = ReturningPlayer.Boot(p => p.AddPropNum(PropType.Energy, 150));
        ReturningPlayer.Tap("BuildingBtn");
        Assert.Equal("城市一区", ReturningPlayer.TextOf("BuildingDetailPanel/Title"));

        ReturningPlayer.Tap("UpgradeBtn");
        Assert.Equal(50, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.True(Unit3D("BuildingGroup1/Unit0/Level1").activeSelf);
        Assert.False(Unit3D("BuildingGroup1/Unit0/Level0").activeSelf);
        // SkipBtn is clicked once directly and once more through ReturningPlayer, which is the
        // double tap the test name refers to.
        TestGame.Click("SkipBtn");
        ReturningPlayer.Tap("SkipBtn");

        Assert.False(BuildingDetailPanel.Instance.IsActiveInScene);
        Assert.True(MaininterfacePanel.Instance.IsActiveInScene);
        Assert.Equal(0, Debug.errorCount);
        TestGame.Boot(folder);
        // After the reboot the first unit's code has moved from 100 to 101 while the others keep
        // 110 and 120, and the score multiple read back is 2.
        Assert.Equal(new[] { 101, 110, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        Assert.Equal(2, PlayerData.Instance.GetScoreMultiple());
        Assert.True(Unit3D("BuildingGroup1/Unit0/Level1").activeSelf);
    }

    [Fact]
    public void EachLevelIsPaidInItsOwnCurrencyAndOnlyWhenEveryUnitIsAtTheTopTheNextGroupItsHeroAndSceneUnlock()
    {
        // The group starts at 103, 114, 125 with 410 energy. Across the four upgrade taps below,
        // only 400 energy and the 20 added crystals are spent in total.
        ReturningPlayer.Boot(p =>
        {
            p.AddPropNum(PropType.Energy, 410);
            p.SetBuildingUnitItemState(1, new[] { 103, 114, 125 });
        });

        ReturningPlayer.Tap("BuildingBtn");
        ReturningPlayer.Tap("UpgradeBtn");
        // Frames are run between upgrades here, where the first test skips the effect with SkipBtn
        // instead.
        GameScene.RunFrames(150);
        ReturningPlayer.Tap("BuildingBtn");
        ReturningPlayer.Tap("UpgradeBtn");
        // The second upgrade asks for crystals rather than energy, and the balance of 10 already
        // shows 400 energy spent by the first.
        Assert.Equal("水晶不足", ReturningPlayer.TextOf("PropNotEnoughPanel/Title"));
        Assert.Equal(10, PlayerData.Instance.GetPropNum(PropType.Energy));
        ReturningPlayer.Tap("PropNotEnoughCloseBtn");
        PlayerData.Instance.AddPropNum(PropType.Crystal, 20);
        ReturningPlayer.Tap("UpgradeBtn");
        GameScene.RunFrames(150);
        // The unlock state is still 0 after this upgrade. After the final one it becomes 1,
        // together with the next hero, the next scene and a scene index of 2.
        Assert.Equal(0, PlayerData.Instance.GetBuildUnitUnlockState(1));
        ReturningPlayer.Tap("BuildingBtn");
        ReturningPlayer.Tap("UpgradeBtn");
        GameScene.RunFrames(150);

        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.Equal(10, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(new[] { 105, 115, 125 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        Assert.Equal(1, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(201, PlayerData.Instance.GetCharacterState()[1]);
        Assert.Equal(1, PlayerData.Instance.GetSceneState()[1]);
        Assert.Equal(2, MaininterfacePanel.Instance.SelectSceneIndex);
        Assert.True(Unit3D("BuildingGroup2").activeSelf);
        Assert.True(ReturningPlayer.IsShown("StartGameBtn"));
    }

    [Fact]
    public void SteppingToALockedGroupOffersItForKeysAndItsPanelStartsARunThere()
    {
        // Fifty keys are exactly the unlock cost shown on the button, so the unlock leaves 0.
        ReturningPlayer.Boot(p => p.AddPropNum(PropType.Key, 50));

        // goRightBtn steps to the next, locked group, which hides StartGameBtn and shows the
        // unlock cost, and goLeftBtn steps back to group 1.
        ReturningPlayer.Tap("goRightBtn");
        Assert.False(ReturningPlayer.IsShown("StartGameBtn"));
        Assert.Equal("50", ReturningPlayer.TextOf("UnlockBuildObj/UnlockBtn/Cost"));
        ReturningPlayer.Tap("goLeftBtn");
        Assert.True(ReturningPlayer.IsShown("StartGameBtn"));
        Assert.True(Unit3D("BuildingGroup1").activeSelf);
        ReturningPlayer.Tap("goRightBtn");
        ReturningPlayer.Tap("UnlockBtn");

        Assert.True(UnlockBuildingPanel.Instance.IsActiveInScene);
        Assert.Equal("赤隼", ReturningPlayer.TextOf("NewEquipItems/Item1/Name"));
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(1, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(201, PlayerData.Instance.GetCharacterState()[1]);
        // Starting from the unlock panel selects scene 2 and begins a City2 run.
        ReturningPlayer.Tap("UnlockStartGameBtn");
        GameScene.RunFrames(90);
        Assert.Equal(2, PlayerData.Instance.GetSelectScene());
        Assert.Equal(SceneType.City2, GameData.Instance.CurRunSceneType);
        Assert.True(GameData.Instance.IsRunning);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void TooLittleEnergyOrKeysTakesNothingAndOffersMore()
    {
        // Each balance is one short: 99 energy against the 100 upgrade and 49 keys against the 50
        // unlock. Neither balance nor any state changes.
        ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Energy, 99); p.AddPropNum(PropType.Key, 49); });
        ReturningPlayer.Tap("BuildingBtn");

        ReturningPlayer.Tap("UpgradeBtn");
        Assert.Equal("能量不足", ReturningPlayer.TextOf("PropNotEnoughPanel/Title"));
        Assert.Equal(99, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(new[] { 100, 110, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));
        ReturningPlayer.Tap("PropNotEnoughCloseBtn");
        ReturningPlayer.Tap("BuildingCloseBtn");

        ReturningPlayer.Tap("goRightBtn");
        ReturningPlayer.Tap("UnlockBtn");
        Assert.Equal("钥匙不足", ReturningPlayer.TextOf("PropNotEnoughPanel/Title"));
        Assert.Equal(0, PlayerData.Instance.GetBuildUnitUnlockState(1));
        Assert.Equal(49, PlayerData.Instance.GetPropNum(PropType.Key));
    }

    [Fact]
    public void WithNoEnergyAdsLeftTheGiftBoughtForAnUpgradePaysTheUpgrade()
    {
        // With the energy ad count set to 10, the upgrade opens the limited-time gift panel
        // instead of the shortfall panel.
        ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Energy, 99); p.SetWatchAdCount(PropType.Energy, 10); });
        ReturningPlayer.Tap("BuildingBtn");
        ReturningPlayer.Tap("UpgradeBtn");
        Assert.True(LimitTimeGiftPanel.Instance.IsActiveInScene);

        // The billing store is set to answer Success, so buying the gift pays for the pending
        // upgrade and the unit code moves from 100 to 101.
        Store.BillingStore.SetAnswerForTest("Success");
        ReturningPlayer.Tap("LimitTimeGiftBuyAreaBtn");
        Assert.Equal(new[] { 101, 110, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));
    }
}
