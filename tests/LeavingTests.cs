/*
 * Tests the Escape key as the back button: closing the top panel, saving and quitting from the
 * main menu, asking first on the VIVO ad channel, and panels that keep the key. It also opens the
 * warn tip and version info panels and checks that they close. Quitting is observed through
 * EngineLoop.QuitRequested.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeavingTests
{
    [Fact]
    public void TheBackKeyClosesTheTopPanelAndOnTheMenuSavesAndQuits()
    {
        string folder = ReturningPlayer.Boot();
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);

        // Key must report true here. The settings panel closes and the main menu becomes current
        // without any quit request.
        Assert.True(GameScene.Key("Escape"));
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.SettingPanel));
        Assert.Equal(PanelType.MaininterfacePanel, UIManager.Instance.CurrentPanelType);
        Assert.False(EngineLoop.QuitRequested);
        // Keys added between the two Escapes are found after the reboot, so the quit path saved
        // the data.
        PlayerData.Instance.AddPropNum(PropType.Key, 5);

        GameScene.Key("Escape");

        Assert.True(EngineLoop.QuitRequested);
        Assert.False(ReturningPlayer.Shows(PanelType.QuitGamePanel));
        TestGame.Boot(folder);
        Assert.Equal(5, PlayerData.Instance.GetPropNum(PropType.Key));
    }

    [Fact]
    public void OnTheVivoChannelTheBackKeyAsksFirstAndCancelKeepsTheGame()
    {
        ReturningPlayer.Boot();
        // Setting the ad channel at run time is enough for the next Escape to show QuitGamePanel
        // instead of quitting.
        BuildSetting.Instance.adChannel = AdChannelsType.VIVO;

        GameScene.Key("Escape");
        GameScene.RunFrames(30);
        Assert.True(ReturningPlayer.Shows(PanelType.QuitGamePanel));
        TestGame.Click("QuitCancelBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.QuitGamePanel));
        Assert.False(EngineLoop.QuitRequested);

        GameScene.Key("Escape");
        TestGame.Click("QuitSureBtn");

        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void APanelThatHoldsTheBackKeyIsNotClosedByIt()
    {
        // An empty last-sign time makes the sign panel show at launch. Escape leaves it open and
        // does not quit.
        ReturningPlayer.Boot(d => d.SetLastSignTime(""));

        GameScene.Key("Escape");
        GameScene.RunFrames(30);

        Assert.True(ReturningPlayer.Shows(PanelType.SignPanel));
        Assert.False(EngineLoop.QuitRequested);
    }

    [Fact]
    public void TheWarnTipAndVersionInfoPanelsOpenAndClose()
    {
        // Three normal chests with the first two already opening, so trying to open the third
        // raises the warning tip.
        ReturningPlayer.Boot(d =>
        {
            d.SetNormalTreasureCount(3);
            d.SetPreOpneNormalTreasureTime(DateTime.Now.ToString());
            d.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
            d.SetPreOpneSecondNormalTreasureTime(DateTime.Now.ToString());
            d.SetSecondNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
        });
        TestGame.Click("TreasureBtn");
        GameScene.RunFrames(30);
        TestGame.Click("TreasureItem3/openBtn");
        GameScene.RunFrames(30);
        Assert.Equal("你只能同时开启前两个宝箱哦~", GameObject.Find("WarnTipPanel/Desc").GetComponent<Text>().text);
        TestGame.Click("WarnSureBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.WarnTipPanel));
        Assert.True(ReturningPlayer.Shows(PanelType.TreasurePanel));

        // VersionInfoPanel is shown directly. Escape removes it from the panel dictionary and
        // destroys its object, leaving TreasurePanel current.
        UIManager.Instance.ShowPanel(PanelType.VersionInfoPanel);
        GameScene.RunFrames(30);
        GameScene.Key("Escape");
        GameScene.RunFrames(30);

        Assert.False(UIManager.Instance.m_PanelDict.ContainsKey(PanelType.VersionInfoPanel));
        Assert.Null(GameObject.Find("VersionInfoPanel"));
        Assert.Equal(PanelType.TreasurePanel, UIManager.Instance.CurrentPanelType);
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }
}
