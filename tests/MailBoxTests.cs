/*
 * Tests the mail box. Mails are written as JSON through MailBoxJsonData before boot, then listed
 * with days left before a 30-day limit, claimed for their props and removed, or cleaned at launch
 * once expired.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MailBoxTests
{
    /// <summary>
    /// Takes flat triples of prop type, count and age in days. Each mail's key is its triple index
    /// as a string, and its add date is today minus the age in short date format.
    /// </summary>
    static void KeepMails(params object[] typeCountAge)
    {
        Dictionary<string, object> mails = new Dictionary<string, object>();
        // An argument count that is not a multiple of three throws on the index past the end.
        for (int i = 0; i < typeCountAge.Length; i += 3)
        {
            mails.Add((i / 3).ToString(), new Dictionary<string, object>
            {
                { "title", "第1赛季赛季榜结算奖励" },
                { "propType", typeCountAge[i].ToString() },
                { "propCount", typeCountAge[i + 1].ToString() },
                { "addTimeStr", DateTime.Now.AddDays(-(int)typeCountAge[i + 2]).ToShortDateString() }
            });
        }
        MailBoxJsonData.Instance.SetJsonData(Json.Serialize(mails));
    }

    /// <summary>
    /// Counts the mails left by deserializing the stored JSON to a dictionary.
    /// </summary>
    static int MailsKept()
    {
        return (Json.Deserialize(MailBoxJsonData.Instance.GetJsonData()) as Dictionary<string, object>).Count;
    }

    [Fact]
    public void KeptMailsAreListedWithTheirDaysLeftAndClaimingOneAddsItsPropsAndRemovesIt()
    {
        // Ages 10 and 0 show 20 and 30 days left, so days left are 30 minus the age.
        ReturningPlayer.Boot(d => KeepMails(PropType.Key, 30, 10, PropType.Crystal, 5, 0));

        TestGame.Click("goMailBoxBtn");
        GameScene.RunFrames(30);
        Assert.Equal("领取期限奖励剩余20天", GameObject.Find("MailItem0/Desc").GetComponent<Text>().text);
        Assert.Equal("领取期限奖励剩余30天", GameObject.Find("MailItem1/Desc").GetComponent<Text>().text);

        TestGame.Click("MailItem0/MailGetBtn");
        GameScene.RunFrames(30);

        Assert.Equal(30, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(1, MailsKept());
        // Claiming the first mail moves the crystal mail up to MailItem0, and no second row
        // remains.
        Assert.Equal("5", GameObject.Find("MailItem0/Reward/Count").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("MailItem1"));
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void MailsOlderThanTheirThirtyDaysAreCleanedAtLaunch()
    {
        // A mail aged 30 days is removed at launch, while one aged 29 survives with 1 day left.
        ReturningPlayer.Boot(d => KeepMails(PropType.Key, 1, 30, PropType.Key, 2, 29));

        Assert.Equal(1, MailsKept());
        TestGame.Click("goMailBoxBtn");
        GameScene.RunFrames(30);
        Assert.Equal("领取期限奖励剩余1天", GameObject.Find("MailItem0/Desc").GetComponent<Text>().text);
        TestGame.Click("MailGetBtn");
        Assert.Equal(2, PlayerData.Instance.GetPropNum(PropType.Key));
    }

    [Fact]
    public void TheLastMailClaimedLeavesTheEmptyHint()
    {
        ReturningPlayer.Boot(d => KeepMails(PropType.Crystal, 5, 0));
        TestGame.Click("goMailBoxBtn");
        GameScene.RunFrames(30);
        Assert.Null(GameObject.Find("MailBoxPanel/HintText"));

        TestGame.Click("MailGetBtn");
        GameScene.RunFrames(30);

        Assert.NotNull(GameObject.Find("MailBoxPanel/HintText"));
        // After the last claim no claim button remains, so the click fails and the crystal count
        // stays 5.
        Assert.False(GameScene.Click("MailGetBtn"));
        Assert.Equal(5, PlayerData.Instance.GetPropNum(PropType.Crystal));
    }
}
