using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The returning player of the hero, building and equipment tests, and the taps and reads they use.</summary>
public static class MenuPlayer
{
    /// <summary>A returning player's save (ReturningPlayer) who has also played a first run; setup changes it before the launch.</summary>
    public static string Boot(Action<PlayerData> setup = null)
    {
        return ReturningPlayer.Boot(p =>
        {
            p.SetIsFirstEnterGame(false);
            setup?.Invoke(p);
        });
    }

    /// <summary>Clicks the object and lets the panels' show and hide effects finish.</summary>
    public static void Tap(string name)
    {
        TestGame.Click(name);
        GameScene.RunFrames(30);
    }

    public static string TextOf(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static bool IsShown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy;
    }
}
