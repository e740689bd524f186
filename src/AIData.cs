/*
 * Fills a leaderboard of nine computer-controlled rivals around the local player and keeps it
 * between calls as JSON in DanJsonData. GetRankList asks GetAIInfo for the rivals, adds the
 * player's own entry and sorts everyone by score. GetAIInfo first calls RefreshList if no JSON is
 * stored yet. RefreshList draws unique names from this table and scores based on the player's
 * season score.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class AIData : IData<AIData>
{
    public AIData()
    {
        InitData("AIData");
    }

    public string GetRandomName()
    {
        // The int overload of Random.Range excludes its upper bound, so this picks a row id from 1
        // to GetDataRow() inclusive.
        return GetProperty("Name", Random.Range(1, GetDataRow() + 1));
    }

    public List<RankPlayerInfo> GetRankList()
    {
        List<RankPlayerInfo> list = GetAIInfo();
        RankPlayerInfo player = new RankPlayerInfo();
        player.name = SingletonBase<PlayerData>.Instance.GetNickName();
        player.score = SingletonBase<PlayerData>.Instance.GetSeasonScore();
        player.avatar = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        player.isPlayer = true;

        list.Add(player);

        //排序
        list.Sort((RankPlayerInfo a, RankPlayerInfo b) =>
        {
            // b minus a sorts the list in descending order. For scores 500 and 900, 900 - 500 is
            // positive, so 900 comes first.
            return b.score - a.score;
        });

        return list;
    }

    private List<RankPlayerInfo> GetAIInfo()
    {
        // Builds and stores a fresh list first, so the deserialize below always has data to read.
        if (string.IsNullOrEmpty(SingletonBase<DanJsonData>.Instance.GetJsonData()))
        {
            RefreshList();
        }

        Dictionary<string, object> data = Json.Deserialize(SingletonBase<DanJsonData>.Instance.GetJsonData()) as Dictionary<string, object>;
        List<RankPlayerInfo> playerList = new List<RankPlayerInfo>();
        // Reads keys "0" to "8", the nine entries that RefreshList writes.
        for (int i = 0; i < 9; i++)
        {
            Dictionary<string, object> playerDic = data[i.ToString()] as Dictionary<string, object>;
            
            RankPlayerInfo player = new RankPlayerInfo();
            player.name = playerDic["nickName"].ToString();
            // The JSON parser returns numbers as a general numeric object, not int, so they are
            // converted here.
            player.score = System.Convert.ToInt32(playerDic["score"]);
            player.avatar = System.Convert.ToInt32(playerDic["avatar"]);
            player.isPlayer = false;
            playerList.Add(player);
        }
        return playerList;
    }

    public void RefreshList()
    {
        List<string> nameList = new List<string>();

        Dictionary<string, object> dic = new Dictionary<string, object>();
        int score = SingletonBase<PlayerData>.Instance.GetSeasonScore();
        for (int i = 0; i < 9; i++)
        {
            Dictionary<string, object> player = new Dictionary<string, object>();
            string name = GetRandomName();
            // Draws again until the name is unused, so the table needs at least nine distinct
            // names or this loop never ends.
            while (nameList.Contains(name))
            {
                name = GetRandomName();
            }
            nameList.Add(name);
            // The index decides the score band: the first five rivals score above the player, the
            // other four below.
            int tempscore = GetRandomScore(score, i);

            player.Add("nickName", name);
            player.Add("score", tempscore);
            player.Add("avatar", GetRandomAvatar());

            dic.Add(i.ToString(), player);
        }

        SingletonBase<DanJsonData>.Instance.SetJsonData(Json.Serialize(dic));
    }

    /// <summary>
    /// 获取随机头像
    /// </summary>
    /// <returns></returns>
    private int GetRandomAvatar()
    {
        // Gives 101, 201, 301, 401 or 501, since the int range 1 to 6 excludes 6.
        return Random.Range(1, 5 + 1) * 100 + 1;
    }

    /// <summary>
    /// 获取随机分数
    /// </summary>
    /// <returns></returns>
    private int GetRandomScore(int score, int index)
    {
        int randomScore = 0;
        if (score == 0)
        {
            // A player with no season score gets rivals scored uniformly from 100 to 49999.
            randomScore = Random.Range(100, 50000);
        }
        else if (index < 5)
        {
            // With score 1000, the factor from 1.05 to 1.3 gives 1050 to 1300, and the bonus adds
            // 50 to 9999.
            randomScore = Mathf.FloorToInt(score * Random.Range(1.05f, 1.3f)) + Random.Range(50, 10000);
        }
        else
        {
            // The factor from 0.7 to 0.99 puts the base below the player, but the added bonus can
            // still lift the total above.
            randomScore = Mathf.FloorToInt(score * Random.Range(0.7f, 0.99f)) + Random.Range(50, 10000);
        }
        return randomScore;
    }
}
