using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipmentTests
{
    const string FirstPlane = "PlaneContainer/Content/EquipmentPanelItem";

    [Fact]
    public void APlaneIsPickedAndUpgradedWithKeysToLevelFive()
    {
        MenuPlayer.Boot(p => { p.AddPropNum(PropType.Key, 150); p.SetBuildUnitUnlockState(1, 1); });
        MenuPlayer.Tap("EquipBtn");
        MenuPlayer.Tap("WingTabBtn");
        Assert.True(MenuPlayer.IsShown("WingContainer"));
        Assert.False(MenuPlayer.IsShown("PlaneContainer"));
        MenuPlayer.Tap("PlaneTabBtn");

        MenuPlayer.Tap(FirstPlane);
        Assert.Equal(1, PlayerData.Instance.GetPlaneId());
        Assert.Equal("磁铁时间+2秒", MenuPlayer.TextOf("Effects/PlaneEffect/Value"));
        MenuPlayer.Tap(FirstPlane + "/UpgradeBtn");
        for (int i = 0; i < 5; i++)
        {
            MenuPlayer.Tap("EquipUpgradeBtn");
        }

        Assert.Equal(new[] { 5, 0, 0, 0 }, PlayerData.Instance.GetPlaneLevel());
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal("磁铁时间+7秒", MenuPlayer.TextOf("EquipUpgradePanel/EquipEffect/Value"));
        Assert.False(MenuPlayer.IsShown("EquipUpgradeBtn"));
        Assert.True(MenuPlayer.IsShown(FirstPlane + "/Stars/Star5"));
        Assert.Equal("磁铁时间+7秒", MenuPlayer.TextOf("Effects/PlaneEffect/Value"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void ShortOfKeysTheKeyAdFailsThenTheShopOpens()
    {
        MenuPlayer.Boot(p => { p.AddPropNum(PropType.Key, 9); p.SetBuildUnitUnlockState(1, 1); });
        MenuPlayer.Tap("EquipBtn");

        MenuPlayer.Tap(FirstPlane + "/UpgradeBtn");
        MenuPlayer.Tap("EquipUpgradeBtn");
        Assert.False(EquipUpgradePanel.Instance.IsActiveInScene);
        Assert.Equal("钥匙不足", MenuPlayer.TextOf("PropNotEnoughPanel/Title"));
        MenuPlayer.Tap("PropNotEnoughAdBtn");
        MenuPlayer.Tap("PropNotEnoughCloseBtn");
        PlayerData.Instance.SetWatchAdCount(PropType.Key, 10);
        MenuPlayer.Tap(FirstPlane + "/UpgradeBtn");
        MenuPlayer.Tap("EquipUpgradeBtn");

        Assert.True(ShopPanel.Instance.IsActiveInScene);
        Assert.Equal(9, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(new[] { 0, 0, 0, 0 }, PlayerData.Instance.GetPlaneLevel());
    }

    [Fact]
    public void ALockedPieceCannotBeWornOrUpgradedAndTappingTheWornOneTakesItOff()
    {
        MenuPlayer.Boot(p => { p.AddPropNum(PropType.Key, 100); p.SetBuildUnitUnlockState(1, 1); });
        MenuPlayer.Tap("EquipBtn");

        Assert.Equal("解锁城市三区获得", EquipmentPanel.Instance.planeContent.GetChild(1).Find("Lock/Text").GetComponent<Text>().text);
        MenuPlayer.Tap("EquipmentPanelItem#2");
        MenuPlayer.Tap("EquipmentPanelItem/UpgradeBtn#2");
        Assert.Equal(0, PlayerData.Instance.GetPlaneId());
        Assert.False(EquipUpgradePanel.Instance.IsActiveInScene);
        MenuPlayer.Tap(FirstPlane);
        MenuPlayer.Tap(FirstPlane);

        Assert.Equal(0, PlayerData.Instance.GetPlaneId());
        Assert.Equal("未激活", MenuPlayer.TextOf("Effects/PlaneEffect/Value"));
    }

    [Fact]
    public void TheWornPiecesLengthenTheRunsPowerUpsAndAMatchingPairAddsItsLink()
    {
        MenuPlayer.Boot(p => p.SetBuildUnitUnlockState(new[] { 1, 1, 1, 1, 1 }));
        MenuPlayer.Tap("EquipBtn");
        MenuPlayer.Tap("EquipmentPanelItem#2");
        MenuPlayer.Tap("WingTabBtn");
        MenuPlayer.Tap("EquipmentPanelItem#1");
        Assert.Equal("双倍能量时间延长", MenuPlayer.TextOf("Effects/LinkEffect/Value"));

        GameData.Instance.Init();
        Assert.Equal(7f + 2, GameData.Instance.protectShieldTime);
        Assert.Equal(7f + 3, GameData.Instance.doubleCoinTime);
        Assert.False(EquipmentMgr.Instance.IsCallReborn());
    }

    [Fact]
    public void TheLinkedPairRevivesTheRunnerOnceInARun()
    {
        MenuPlayer.Boot(p => p.SetBuildUnitUnlockState(new[] { 1, 1, 1, 1, 1 }));
        MenuPlayer.Tap("EquipBtn");
        MenuPlayer.Tap("EquipmentPanelItem#4");
        MenuPlayer.Tap("WingTabBtn");
        MenuPlayer.Tap("EquipmentPanelItem#3");
        MenuPlayer.Tap("EquipCloseBtn");
        MenuPlayer.Tap("StartGameBtn");
        Assert.Equal(7f + 2, GameData.Instance.doubleCoinTime);

        PlayerController.Instance.FinalDead();
        GameScene.RunFrames(90);

        Assert.Equal(1, GameData.Instance.rebornTimes);
        Assert.False(GameData.Instance.IsDead);
        Assert.False(ResurreecPanel.Instance.IsActiveInScene);
        Assert.False(EquipmentMgr.Instance.IsCallReborn());
    }
}
