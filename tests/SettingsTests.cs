/*
 * Checks the settings panel that the main menu's settings button opens: the sound and music
 * switches, the quality toggles, the language buttons, the redeem code input and the redeem reward
 * panel. Each test boots a returning player and waits 30 frames for the panel, and some relaunch
 * from the same folder to check that a choice was saved. The two helpers read a toggle's state and
 * a panel's title.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static bool IsOn(string toggle)
    {
        // GameObject.Find only finds active objects, so the settings panel must be open when this
        // is called.
        return GameObject.Find(toggle).GetComponent<Toggle>().isOn;
    }

    static string HiddenTitle(PanelType panel)
    {
        // Reached through the panel's own transform rather than GameObject.Find, so a panel that
        // is not open, such as the mail box, can still be read.
        return UIManager.Instance.m_PanelDict[panel].transform.Find("Title").GetComponent<Text>().text;
    }

    [Fact]
    public void SoundAndMusicSwitchedOffSetTheVolumesAndStayOffAtTheNextLaunch()
    {
        string folder = ReturningPlayer.Boot();
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);

        TestGame.Click("SoundToggle");
        TestGame.Click("MusicToggle");
        TestGame.Click("SettingCloseBtn");

        Assert.True(AudioManager.Instance.SoundVolume < 0.01f);
        // The first AudioSource's volume also drops right after closing the panel.
        Assert.True(AudioManager.Instance.GetComponents<AudioSource>()[0].volume < 0.01f);
        // Relaunching from the same folder loads the saved choices: music stays off and both
        // toggles read off.
        TestGame.Boot(folder);
        Assert.True(AudioManager.Instance.MusicVolume < 0.01f);
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);
        Assert.False(IsOn("SoundToggle"));
        Assert.False(IsOn("MusicToggle"));

        TestGame.Click("SoundToggle");
        // Turning sound back on raises its volume at once.
        Assert.True(AudioManager.Instance.SoundVolume > 0.01f);
    }

    [Fact]
    public void OneQualityIsOnAtATimeAndTheGameReadsTheChosenOne()
    {
        string folder = ReturningPlayer.Boot();
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);

        TestGame.Click("QualityLowToggle");
        Assert.True(QualitySetting.Instance.IsLowQuality);
        Assert.False(IsOn("QualityMidToggle") || IsOn("QualityHighToggle"));
        TestGame.Click("QualityLowToggle");
        // Clicking the low toggle again while it is on leaves it on, so one quality is always
        // chosen.
        Assert.True(IsOn("QualityLowToggle"));
        TestGame.Click("QualityMidToggle");
        Assert.Equal(DeviceQualityLevel.Middle, QualitySetting.Instance.CurDeviceQualityLevel);
        Assert.False(IsOn("QualityLowToggle"));
        TestGame.Click("SettingCloseBtn");

        TestGame.Boot(folder);
        // Middle is still chosen after the relaunch.
        Assert.Equal(DeviceQualityLevel.Middle, QualitySetting.Instance.CurDeviceQualityLevel);
    }

    [Fact]
    public void EnglishRelabelsTheLoadedPanelsAndChineseRestoresThem()
    {
        ReturningPlayer.Boot();
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);

        TestGame.Click("EnglishBtn");
        Assert.Equal("Settings", ReturningPlayer.TextOf("SettingPanel/Title"));
        Assert.Equal("Redeem", ReturningPlayer.TextOf("ExchangeBtn/Label"));
        // The mail box panel is not open, yet its title is relabelled too.
        Assert.Equal("Mail", HiddenTitle(PanelType.MailBoxPanel));
        Assert.Equal(LanguageType.English, PlayerData.Instance.GetLanguageType());

        TestGame.Click("ChineseBtn");
        Assert.Equal("设置", ReturningPlayer.TextOf("SettingPanel/Title"));
        Assert.Equal("邮件", HiddenTitle(PanelType.MailBoxPanel));
        // Switching back restores the Chinese texts, and the log's error count stays 0.
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void ARedeemCodeWithAForeignCharacterShowsTheHintAndAWellFormedOneIsRefused()
    {
        ReturningPlayer.Boot();
        TestGame.Click("goSettingBtn");
        GameScene.RunFrames(30);

        // The typed code contains '#', and Type returns true.
        Assert.True(GameScene.Type("ExchangeInput", "abc#12"));
        TestGame.Click("ExchangeBtn");
        Assert.Equal("兑换码无效或已被使用", ReturningPlayer.TextOf("ExchangeItem/HintText"));
        GameScene.RunFrames(60);
        // The hint is gone after 60 frames, so Find returns null.
        Assert.Null(GameObject.Find("ExchangeItem/HintText"));

        GameScene.Type("ExchangeInput", "ABCD-EFGH-1234-56");
        TestGame.Click("ExchangeBtn");

        Assert.NotNull(GameObject.Find("ExchangeItem/HintText"));
        Assert.False(ReturningPlayer.Shows(PanelType.ExchangeCodeRewardPanel));
        Assert.Null(PlayerData.Instance.GetExchangeCode());
        // A well-formed code is still refused: the hint shows, no reward panel opens, no code is
        // stored and crystals stay at 0.
        Assert.Equal(0, PlayerData.Instance.GetPropNum(PropType.Crystal));
    }

    [Fact]
    public void TheRedeemRewardPanelGrantsItsTwoRewardsOnce()
    {
        ReturningPlayer.Boot();
        // Shown straight through UIManager, without entering a code.
        UIManager.Instance.ShowPanel(PanelType.ExchangeCodeRewardPanel);
        GameScene.RunFrames(30);

        TestGame.Click("ExchangeRewardGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(20, PlayerData.Instance.GetPropNum(PropType.Crystal));
        Assert.Equal(5, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.False(ReturningPlayer.Shows(PanelType.ExchangeCodeRewardPanel));
        // A second click reports false, so the rewards of 20 crystals and 5 keys cannot be granted
        // again.
        Assert.False(GameScene.Click("ExchangeRewardGetBtn"));
    }
}
