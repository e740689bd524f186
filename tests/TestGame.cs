using System;
using System.IO;
using Xunit;

/// <summary>Starts the game as the host does, on a save folder of the test's own.</summary>
public static class TestGame
{
    public static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Launches the game on the folder and runs frames until the main menu is up.</summary>
    public static string Boot(string dataFolder = null)
    {
        dataFolder = dataFolder ?? NewDataFolder();
        GameScene.Start(dataFolder);
        GameScene.RunFrames(400);
        Assert.True(UIManager.Instance.isLoadComplete);
        return dataFolder;
    }

    public static void Click(string name)
    {
        Assert.True(GameScene.Click(name), "nothing active to click named " + name);
    }
}
