/*
 * Exercises the equipment panel: choosing and removing planes and wings, key-paid upgrades through
 * EquipUpgradePanel, and locked items. It also checks how the worn pair changes GameData's
 * power-up times and revive behaviour in a run. Items are addressed either by the first plane's
 * path or by name with a #n suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipmentTests
{
    /// <summary>
    /// Path of the first item in the plane list. Its upgrade button and star objects are reached
    /// below it.
    /// </summary>
    const string FirstPlane = "PlaneContainer/Content/EquipmentPanelItem";

    [Fact]
    public void APlaneIsPickedAndUpgradedWithKeysToLevelFive()
    {
        // Five upgrades spend all 150 keys, and the effect goes from +2 to +7 seconds, one second
        // per level.
        ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Key, 150); p.SetBuildUnitUnlockState(1, 1); });
        ReturningPlayer.Tap("EquipBtn");
        ReturningPlayer.Tap("WingTabBtn");
        Assert.True(ReturningPlayer.IsShown("WingContainer"));
        Assert.False(ReturningPlayer.IsShown("PlaneContainer"));
        ReturningPlayer.Tap("PlaneTabBtn");

        ReturningPlayer.Tap(FirstPlane);
        Assert.Equal(1, PlayerData.Instance.GetPlaneId());
        Assert.Equal("磁铁时间+2秒", ReturningPlayer.TextOf("Effects/PlaneEffect/Value"));
        ReturningPlayer.Tap(FirstPlane + "/UpgradeBtn");
        for (int i = 0; i < 5; i++)
        {
            ReturningPlayer.Tap("EquipUpgradeBtn");
        }

        Assert.Equal(new[] { 5, 0, 0, 0 }, PlayerData.Instance.GetPlaneLevel());
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal("磁铁时间+7秒", ReturningPlayer.TextOf("EquipUpgradePanel/EquipEffect/Value"));
        // At level 5 the upgrade button is hidden and the fifth star shows, so five taps is the
        // most this piece takes.
        Assert.False(ReturningPlayer.IsShown("EquipUpgradeBtn"));
        Assert.True(ReturningPlayer.IsShown(FirstPlane + "/Stars/Star5"));
        Assert.Equal("磁铁时间+7秒", ReturningPlayer.TextOf("Effects/PlaneEffect/Value"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ShortOfKeysTheUpgradeOffersKeysAndTakesNothing()
    {
        // Nine keys are below the first upgrade's cost. The tap closes the upgrade panel and opens
        // the shortfall panel, with keys and levels unchanged.
        ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Key, 9); p.SetBuildUnitUnlockState(1, 1); });
        ReturningPlayer.Tap("EquipBtn");

        ReturningPlayer.Tap(FirstPlane + "/UpgradeBtn");
        ReturningPlayer.Tap("EquipUpgradeBtn");
        Assert.False(EquipUpgradePanel.Instance.IsActiveInScene);
        Assert.Equal("钥匙不足", ReturningPlayer.TextOf("PropNotEnoughPanel/Title"));
        Assert.Equal(9, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(new[] { 0, 0, 0, 0 }, PlayerData.Instance.GetPlaneLevel());
    }

    [Fact]
    public void ALockedPieceCannotBeWornOrUpgradedAndTappingTheWornOneTakesItOff()
    {
        ReturningPlayer.Boot(p => { p.AddPropNum(PropType.Key, 100); p.SetBuildUnitUnlockState(1, 1); });
        ReturningPlayer.Tap("EquipBtn");

        // The second plane's lock text names the district that unlocks it. Tapping the item or its
        // upgrade button changes neither the worn plane nor the upgrade panel.
        Assert.Equal("解锁城市三区获得", EquipmentPanel.Instance.planeContent.GetChild(1).Find("Lock/Text").GetComponent<Text>().text);
        ReturningPlayer.Tap("EquipmentPanelItem#2");
        ReturningPlayer.Tap("EquipmentPanelItem/UpgradeBtn#2");
        Assert.Equal(0, PlayerData.Instance.GetPlaneId());
        Assert.False(EquipUpgradePanel.Instance.IsActiveInScene);
        // Tapping the worn plane a second time takes it off, returning the plane id to 0 and the
        // effect text to its inactive value.
        ReturningPlayer.Tap(FirstPlane);
        ReturningPlayer.Tap(FirstPlane);

        Assert.Equal(0, PlayerData.Instance.GetPlaneId());
        Assert.Equal("未激活", ReturningPlayer.TextOf("Effects/PlaneEffect/Value"));
    }

    [Fact]
    public void TheWornPiecesLengthenTheRunsPowerUpsAndAMatchingPairAddsItsLink()
    {
        // All five groups unlocked make the later items available, and plane 2 with wing 1 shows a
        // link effect.
        ReturningPlayer.Boot(p => p.SetBuildUnitUnlockState(new[] { 1, 1, 1, 1, 1 }));
        ReturningPlayer.Tap("EquipBtn");
        ReturningPlayer.Tap("EquipmentPanelItem#2");
        ReturningPlayer.Tap("WingTabBtn");
        ReturningPlayer.Tap("EquipmentPanelItem#1");
        Assert.Equal("双倍能量时间延长", ReturningPlayer.TextOf("Effects/LinkEffect/Value"));

        // Init is called directly so GameData recomputes its times from the worn items. The
        // expected values are written as a base of 7 plus each item's bonus.
        GameData.Instance.Init();
        Assert.Equal(7f + 2, GameData.Instance.protectShieldTime);
        Assert.Equal(7f + 3, GameData.Instance.doubleCoinTime);
        // This pair's link is not the revive one, so IsCallReborn stays false.
        Assert.False(EquipmentMgr.Instance.IsCallReborn());
    }

    [Fact]
    public void TheLinkedPairRevivesTheRunnerOnceInARun()
    {
        ReturningPlayer.Boot(p => p.SetBuildUnitUnlockState(new[] { 1, 1, 1, 1, 1 }));
        ReturningPlayer.Tap("EquipBtn");
        ReturningPlayer.Tap("EquipmentPanelItem#4");
        ReturningPlayer.Tap("WingTabBtn");
        ReturningPlayer.Tap("EquipmentPanelItem#3");
        ReturningPlayer.Tap("EquipCloseBtn");
        ReturningPlayer.Tap("StartGameBtn");
        Assert.Equal(7f + 2, GameData.Instance.doubleCoinTime);

        // FinalDead kills the runner. The linked pair revives once, counting one rebirth without
        // showing the resurrect panel, and IsCallReborn afterwards reports false.
        PlayerController.Instance.FinalDead();
        GameScene.RunFrames(90);

        Assert.Equal(1, GameData.Instance.rebornTimes);
        Assert.False(GameData.Instance.IsDead);
        Assert.False(ResurreecPanel.Instance.IsActiveInScene);
        Assert.False(EquipmentMgr.Instance.IsCallReborn());
    }
}
