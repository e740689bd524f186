/*
 * Boots the game from a fresh save, and again from a reused save folder. It then checks through
 * UIManager, AudioManager and the scene dump that the loading page is gone, the main menu is
 * current with every PanelType registered, the looping music plays and no error was logged.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstLaunchEndsOnTheMainMenuWithEveryPanelLoadedAndTheMenuMusic()
    {
        TestGame.Boot();

        Assert.Null(GameObject.Find("LoadingPage"));
        Assert.Equal(PanelType.MaininterfacePanel, UIManager.Instance.CurrentPanelType);
        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            Assert.True(UIManager.Instance.m_PanelDict.ContainsKey(type), type + " not loaded");
        }
        AudioSource music = AudioManager.Instance.GetComponents<AudioSource>().Single(s => s.loop);
        Assert.True(music.isPlaying);
        Assert.Equal("UIBackground", music.clip.name);
        Assert.Contains("[StartGameObj]", GameScene.Screen());
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void AReturningPlayersSaveBootsToTheFullMainMenu()
    {
        // The folder returned by the first boot is reused, so the guide flag saved here is what
        // the second boot reads.
        string folder = TestGame.Boot();
        PlayerData.Instance.SetUIGuideFirstStarGameState(true);
        PlayerData.Instance.SaveData();

        TestGame.Boot(folder);

        Assert.True(UIManager.Instance.m_PanelDict[PanelType.MaininterfacePanel].IsActiveInScene);
        Assert.Contains("MaininterfacePanel", GameScene.Screen());
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }
}
