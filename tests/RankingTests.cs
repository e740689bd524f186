/*
 * Runs the ranking screen against a local ranking server started for each test instance on a
 * loopback port. The server's address reaches the game through the RANKING_SERVER environment
 * variable at boot. Each test prepares a returning player's save, seeds other players with HTTP
 * form posts, opens the ranking and waits for the wait panel to go, then checks rows, season data,
 * mails and saved fields. Dispose stops the server and clears the variable, and the assembly's
 * collection setting keeps tests from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using RankingStandIn;
using UnityEngine;
using Xunit;

/// <summary>The ranking against the server stand-in, started here on a loopback port of its own.</summary>
public class RankingTests : IDisposable
{
    /// <summary>
    /// The reconnect test replaces this with a new instance, so Dispose stops whichever server is
    /// current.
    /// </summary>
    RankingServer server = new RankingServer();

    public RankingTests()
    {
        // Port 0 lets the server choose a free port, and server.Url is read afterwards for the
        // address in use.
        server.Start("http://127.0.0.1:0");
    }

    public void Dispose()
    {
        server.Stop();
        Environment.SetEnvironmentVariable("RANKING_SERVER", null);
    }

    static int Season
    {
        // The season index comes from the server's own calculation for the current time, so the
        // save and the server agree on it.
        get { return RankingServer.SeasonAt(DateTimeOffset.Now); }
    }

    /// <summary>A save past the first-run guides, in this season unless the setup says otherwise, launched against the server.</summary>
    string BootReturningPlayer(Action<PlayerData> setup)
    {
        // The first boot creates the save folder. The flags and season are set and saved on it,
        // and the second boot reads them with the server address in place.
        string folder = TestGame.Boot();
        PlayerData.Instance.SetUIGuideFirstStarGameState(true);
        PlayerData.Instance.SetUIGuideRankingState(true);
        PlayerData.Instance.SetSeasonIndex(Season);
        setup?.Invoke(PlayerData.Instance);
        PlayerData.Instance.SaveData();
        // The variable is set only before the second boot, so the setup boot runs without a server
        // address.
        Environment.SetEnvironmentVariable("RANKING_SERVER", server.Url);
        TestGame.Boot(folder);
        return folder;
    }

    /// <summary>Another device's player, or this device's (its save folder's) when uid is null.</summary>
    void AddPlayer(string uid, string name, int score)
    {
        // For this device, the password and id come from NetworkHelper so the server account
        // matches what the game sends. The password must be chosen before uid is replaced, or it
        // would become "pw-" plus the id.
        string pw = uid == null ? NetworkHelper.Instance.GetUserPassword() : "pw-" + uid;
        uid = uid ?? NetworkHelper.Instance.GetUserId();
        // Each player is created with score 0, and updatenewseason then sets the score for the
        // current season.
        Post("/i/users/create", ("uid", uid), ("userpw", pw), ("nickname", name), ("avatar", "201"), ("score", "0"));
        Post("/i/users/updatenewseason", ("uid", uid), ("userpw", pw), ("avatar", "201"), ("score", score.ToString()));
    }

    void Post(string path, params (string, string)[] fields)
    {
        using (HttpClient client = new HttpClient())
        {
            var content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
            // .Result blocks until the response arrives, and a non-success status fails the test.
            Assert.True(client.PostAsync(server.Url + path, content).Result.IsSuccessStatusCode);
        }
    }

    /// <summary>Runs frames until the ranking's requests are answered (its wait panel is gone).</summary>
    static void RunUntilAnswered()
    {
        // Waits at most 10 seconds, sleeping 5 ms between frames so the server's replies can
        // arrive, then runs 20 more frames.
        Stopwatch clock = Stopwatch.StartNew();
        while (WaitForPanel.Instance.gameObject.activeSelf)
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "the ranking got no answer");
            Thread.Sleep(5);
            GameScene.RunFrames(1);
        }
        GameScene.RunFrames(20);
    }

    static void OpenRanking()
    {
        TestGame.Click("goRankBtn");
        RunUntilAnswered();
    }

    static RankingItem SeasonRow(int index)
    {
        Transform row = RankingPanel.Instance.seasonParentTran.Find("RankItem" + index);
        // An inactive row is returned as null, so callers can filter out unused slots.
        return row.gameObject.activeSelf ? row.GetComponent<RankingItem>() : null;
    }

    [Fact]
    public void EmptyTooLongOddAndBannedNicknamesShowTheirHintAndAGoodOneCreatesThePlayerAndIsSaved()
    {
        string folder = BootReturningPlayer(null);
        OpenRanking();
        Assert.True(ReturningPlayer.Shows(PanelType.NickNameSettingPanel));
        NickNameSettingPanel panel = (NickNameSettingPanel)UIManager.Instance.m_PanelDict[PanelType.NickNameSettingPanel];

        // Each bad name shows its hint, keeps the panel open and sends no request, since the wait
        // panel stays hidden. The names cover blank, too long, a hyphen and a listed word.
        foreach (var (name, hint) in new[] { ("  ", "昵称不能为空！"), ("abcdefgh", "亲，昵称太长了！"), ("a-b", "昵称包含非法字符！"), ("badword", "昵称包含敏感词！") })
        {
            Assert.True(GameScene.Type("NickNameInput", name));
            TestGame.Click("NickNameSureBtn");
            Assert.Equal(hint, panel.errorTip.text);
            Assert.True(ReturningPlayer.Shows(PanelType.NickNameSettingPanel));
            Assert.False(WaitForPanel.Instance.gameObject.activeSelf);
        }
        Assert.True(GameScene.Type("NickNameInput", "跑者Leo"));
        TestGame.Click("NickNameSureBtn");
        RunUntilAnswered();

        Assert.False(ReturningPlayer.Shows(PanelType.NickNameSettingPanel));
        // The stored season board is JSON keyed by row index, and here row "0" is the player's own
        // entry.
        var board = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SeasonJsonData.Instance.GetJsonData());
        var own = (Dictionary<string, object>)board["0"];
        Assert.Equal("跑者Leo", own["nickname"]);
        Assert.Equal(true, own["is_current_user"]);
        Assert.Equal("跑者Leo", SeasonRow(0).nameText.text);
        Assert.Equal(0, UnityEngine.Debug.errorCount);
        Application.Quit();
        TestGame.Boot(folder);
        // The reboot reads the nickname back from the save.
        Assert.Equal("跑者Leo", PlayerData.Instance.GetNickName());
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void TheSeasonBoardShowsTheServersPlayersWithTheOwnRowRankAndTheSeasonsCountdown()
    {
        // The other players are added before boot. This device's player is added after boot,
        // because its id and password come from NetworkHelper. It is posted with 0 yet ranks with
        // 5200, the saved season score.
        AddPlayer("dev-a", "阿飞", 3200);
        AddPlayer("dev-c", "Max", 15000);
        AddPlayer("dev-b", "小鹿", 900);
        BootReturningPlayer(p => { p.SetNickName("跑者Leo"); p.SetSeasonScore(5200); });
        AddPlayer(null, "跑者Leo", 0);

        OpenRanking();

        Assert.False(ReturningPlayer.Shows(PanelType.NickNameSettingPanel));
        string[] rows = Enumerable.Range(0, 5).Select(i => SeasonRow(i)).Where(r => r != null)
            .Select(r => r.rankText.text + " " + r.nameText.text + " " + r.scoreText.text + " " + r.crystalText.text + (r.playerImage.activeSelf ? " me" : "")).ToArray();
        // Each row reads rank, name, score and crystal reward, with "me" on the own row. Scores
        // 15000, 5200, 3200 and 900 sort to ranks 1 to 4 with rewards 500, 300, 200 and 150, and
        // the fifth slot is inactive.
        Assert.Equal(new[] { "1 Max 15000 500", "2 跑者Leo 5200 300 me", "3 阿飞 3200 200", "4 小鹿 900 150" }, rows);
        Assert.Equal(2, PlayerData.Instance.GetSeasonRankIndex());
        Assert.Equal("第 " + Season + " 赛季", RankingPanel.Instance.seasonText.text);
        Match time = Regex.Match(RankingPanel.Instance.timeText.text, @"^(\d\d):(\d\d)$");
        Assert.True(time.Success, RankingPanel.Instance.timeText.text);
        // The season ends at a fixed start plus 3 days per season index. With an hour or more left
        // the text is read as hours:minutes, otherwise as minutes:seconds, within 2 units. For
        // example, 90 minutes left reads "01:30", which gives 90.
        DateTimeOffset end = new DateTimeOffset(new DateTime(2020, 3, 6).AddDays(3 * Season));
        double left = (end - DateTimeOffset.Now).TotalMinutes;
        int shown = int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
        double expected = left >= 60 ? left : left * 60;
        Assert.InRange(shown, expected - 2, expected + 2);
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    /// <summary>
    /// Rank 2 and tier 3 yield 300 and 20 keys, while -1 for both gives no mails and leaves the
    /// empty hint.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 300, 20)]
    [InlineData(-1, -1, 0, 0)]
    public void ANewSeasonMailsLastSeasonsRankAndTierRewardsAndStartsTheScoreOver(int rank, int dan, int seasonKeys, int tierKeys)
    {
        // The save is one season behind, with rank and tier set. Opening the ranking moves it to
        // the current season, zeroes the score and mails the rewards.
        BootReturningPlayer(p =>
        {
            p.SetNickName("跑者Leo");
            p.SetSeasonIndex(Season - 1);
            p.SetSeasonRankIndex(rank);
            p.SetDanIndex(dan);
            p.SetSeasonScore(800);
        });
        AddPlayer(null, "跑者Leo", 0);

        OpenRanking();
        TestGame.Click("RankCloseBtn");
        TestGame.Click("goMailBoxBtn");
        GameScene.RunFrames(30);

        Assert.Equal(Season, PlayerData.Instance.GetSeasonIndex());
        Assert.Equal(0, PlayerData.Instance.GetSeasonScore());
        MailItem[] mails = MailBoxPanel.Instance.mailItemParentTran.GetComponentsInChildren<MailItem>();
        // Two mails titled with last season's number carry the rank and tier key counts, and with
        // no rewards the list is empty.
        string[] expected = seasonKeys == 0 ? new string[0] : new[]
        {
            "第" + (Season - 1) + "赛季赛季榜结算奖励 " + seasonKeys,
            "第" + (Season - 1) + "赛季段位榜结算奖励 " + tierKeys
        };
        Assert.Equal(expected, mails.Select(m => m.TitleText.text + " " + m.goRewardItemCount.text).ToArray());
        Assert.Equal(seasonKeys == 0, MailBoxPanel.Instance.goHintText.activeSelf);
        if (seasonKeys > 0)
        {
            // Claiming the first mail gives the season keys and leaves only the tier mail.
            TestGame.Click("MailGetBtn");
            GameScene.RunFrames(30);
            Assert.Equal(seasonKeys, PlayerData.Instance.GetPropNum(PropType.Key));
            Assert.Single(MailBoxPanel.Instance.mailItemParentTran.GetComponentsInChildren<MailItem>());
        }
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    /// <summary>
    /// A score of 16000 falls in tier 3, pays 20 and is saved as 3. A score of 0 is listed under
    /// tier 6, with the saved index staying -1 and no reward.
    /// </summary>
    [Theory]
    [InlineData(16000, 3, 3, 20)]
    [InlineData(0, 6, -1, 0)]
    public void TheTierBoardPutsThePlayerAndNineMadeUpRivalsInTheTierOfTheirScore(int score, int tier, int savedTier, int reward)
    {
        BootReturningPlayer(p => { p.SetNickName("跑者Leo"); p.SetSeasonScore(score); });
        AddPlayer(null, "跑者Leo", 0);
        OpenRanking();

        TestGame.Click("HighScoreBtn");

        Assert.True(RankingPanel.Instance.hightPanel.activeSelf);
        Assert.Equal("段位榜", RankingPanel.Instance.titleText.text);
        var rows = RankingPanel.Instance.hightParentTran.GetComponentsInChildren<RankingItem>();
        Assert.Equal(10, rows.Length);
        RankingItem own = rows.Single(r => r.playerImage.activeSelf);
        DanItem ownTier = own.GetComponentInParent<DanItem>();
        Assert.Equal(DanData.Instance.GetName(tier), ownTier.titleText.text);
        Assert.Equal(reward.ToString(), own.crystalText.text);
        Assert.Equal(savedTier, PlayerData.Instance.GetDanIndex());
        // Rival names must come from the second column of AIData.csv, after its header row.
        string[] names = System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources/Public/Data/CSV/AIData.csv")).Skip(1).Select(l => l.Split(',')[1]).ToArray();
        foreach (RankingItem rival in rows.Where(r => r != own))
        {
            Assert.Contains(rival.nameText.text, names);
            // Each rival's tier title is the name at GetDanIndex of its shown score plus one.
            int tierOfScore = DanData.Instance.GetDanIndex(int.Parse(rival.scoreText.text)) + 1;
            Assert.Equal(DanData.Instance.GetName(tierOfScore), rival.GetComponentInParent<DanItem>().titleText.text);
        }
        // Nine distinct names besides the player's mean no rival repeats.
        Assert.Equal(9, rows.Select(r => r.nameText.text).Distinct().Count(n => n != "跑者Leo"));
        Assert.True(PlayerData.Instance.GetUIGuideRankingDanState());
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void TheRulePanelShowsTheOpenBoardsRulesAndTheRewardPanelItsCountsAndBothClose()
    {
        BootReturningPlayer(p => p.SetNickName("跑者Leo"));
        AddPlayer(null, "跑者Leo", 0);
        OpenRanking();

        // The rule panel shows the section of whichever board is open: the season section first,
        // then the tier section after switching with HighScoreBtn.
        TestGame.Click("RuleBtn");
        Assert.True(ReturningPlayer.Shows(PanelType.RankingRulePanel));
        Assert.True(RankingRulePanel.Instance.seasonGO.activeSelf);
        Assert.False(RankingRulePanel.Instance.danGO.activeSelf);
        TestGame.Click("RuleSureBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.RankingRulePanel));
        Assert.True(PlayerData.Instance.GetUIGuideRankingRuleState());
        TestGame.Click("HighScoreBtn");
        TestGame.Click("RuleBtn");
        Assert.True(RankingRulePanel.Instance.danGO.activeSelf);
        Assert.False(RankingRulePanel.Instance.seasonGO.activeSelf);

        // InitData is called before the panel is shown, and the key text shows the second argument
        // as X20.
        RankingRewardPanel.Instance.InitData(100, 20);
        UIManager.Instance.ShowPanel(PanelType.RankingRewardPanel);
        GameScene.RunFrames(30);
        Assert.Equal("X20", RankingRewardPanel.Instance.keyText.text);
        TestGame.Click("RankRewardBtn");
        GameScene.RunFrames(30);
        Assert.False(ReturningPlayer.Shows(PanelType.RankingRewardPanel));
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    [Fact]
    public void WithTheServerNotStartedTheRankingOffersReconnectWhichWorksOnceItIsUp()
    {
        // The URL is kept because the game was booted with it, so the restarted server must listen
        // on the same address for the reconnect to reach it.
        string url = server.Url;
        server.Stop();
        BootReturningPlayer(p => p.SetNickName("跑者Leo"));

        OpenRanking();

        Assert.True(RankingPanel.Instance.DisconnectContent.activeInHierarchy);
        Assert.False(RankingPanel.Instance.SeasonContent.activeSelf);
        server = new RankingServer();
        server.Start(url);
        AddPlayer(null, "跑者Leo", 0);
        // NetConnectBtn retries the requests. The season content then replaces the network
        // content, with the player's row first.
        TestGame.Click("NetConnectBtn");
        RunUntilAnswered();
        Assert.True(RankingPanel.Instance.SeasonContent.activeSelf);
        Assert.False(RankingPanel.Instance.NetContent.activeSelf);
        Assert.Equal("跑者Leo", SeasonRow(0).nameText.text);
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }
}
