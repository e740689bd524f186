/*
 * Drives the ranking screen, which has a season leaderboard of up to 30 rows and a dan board that
 * groups players by score band. Opening the panel asks the server for the current time. That time
 * fixes the season number, rolls over an ended season by mailing its rewards and resetting local
 * season state, and starts a countdown to the season's end. At most once per clock hour the
 * player's score is uploaded and the top-user list fetched; otherwise both boards are rebuilt from
 * the cached JSON and the list held by AIData. Row objects are created once in InitData and then
 * reused, shown or hidden on each refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// One leaderboard entry, built from server JSON in RefreshSeasonData or supplied by AIData for the
/// dan board; isPlayer flags the local user's entry.
/// </summary>
public class RankPlayerInfo
{
    public string name;
    public int score;
    public bool isPlayer;
    public int avatar;

    /// <summary>
    /// Maps a 1-based rank to a reward amount: 1→500, 2→300, 3→200, 4–10→150, 11–20→100, 21–30→80,
    /// above 30→0. Because the checks run in this order, a rank of 0 or below falls into the 150
    /// branch; CalculateSeasonIndex skips the -1 "unranked" value before calling.
    /// </summary>
    public static int GetRewardCount(int rank)
    {
        if (rank == 1)
            return 500;
        if (rank == 2)
            return 300;
        if (rank == 3)
            return 200;
        if (rank < 11)
            return 150;
        if (rank < 21)
            return 100;
        if (rank < 31)
            return 80;
        return 0;
    }
}

/// <summary>
/// 积分排名面板
/// </summary>
public class RankingPanel : PanelBase
{

    /// <summary>
    /// Assigned in InitPanel, so it is null until the panel has been initialised.
    /// </summary>
    public static RankingPanel Instance;


    public GameObject hightPanel;
    public Image hightBtnImage;
    public Text hightBtnText;
    public Transform hightParentTran;
    public ScrollRect hightScrollRect;
    /// <summary>
    /// Taken from hightParentTran in InitPanel; RefreshHightData sets its height to the sum of all
    /// dan item heights.
    /// </summary>
    private RectTransform hightRectTransform;

    public GameObject seasonPanel;
    public Image seasonBtnImage;
    public Text seasonBtnText;
    public Transform seasonParentTran;
    public ScrollRect seasonScrollRect;
    /// <summary>
    /// Taken from seasonParentTran in InitPanel; RefreshSeasonData sets its height to 90 per entry
    /// in the cached JSON, e.g. 12 entries give 1080.
    /// </summary>
    private RectTransform seasonRectTransform;



    public Text seasonText;
    public Text timeText;
    /// <summary>
    /// SeasonContent and NetContent are alternatives: ShowNetContent shows the network block in its
    /// disconnected state and HandleTimeData switches back to SeasonContent. ConnectingContent is
    /// shown while NetConnectOnClick retries.
    /// </summary>
    public GameObject SeasonContent;
    public GameObject NetContent;
    public GameObject ConnectingContent;
    public GameObject DisconnectContent;


    /// <summary>
    /// Scratch fields reused by the creation and refresh loops; they hold only the last row touched
    /// and carry no state between calls.
    /// </summary>
    private Transform itemTran;
    private RankingItem itemScript;

    /// <summary>
    /// Number of season rows created in InitData and the most RefreshSeasonData will fill; it
    /// matches the last rank (30) that earns a reward in GetRewardCount.
    /// </summary>
    private int itemCount = 30;

    public Text titleText;

    /// <summary>
    /// One DanItem per DanData row, in row order, so a dan index from DanData addresses this list
    /// directly.
    /// </summary>
    private List<DanItem> danList = new List<DanItem>();
    /// <summary>
    /// The 10 high-score rows; every DanItem receives this same list in RefreshHightData together
    /// with its starting row.
    /// </summary>
    private List<RankingItem> itemList = new List<RankingItem>();

    /// <summary>
    /// Base of the season count: season N covers whole days 3(N-1) to 3N-1 after this moment, and
    /// it ends at this moment plus 3N days.
    /// </summary>
    DateTime defaultDT = new DateTime(2020, 3, 6, 00, 00, 00);

    /// <summary>
    /// Tab currently shown; the click handlers compare against it to ignore a repeat tap, and
    /// RuleOnClick passes it to the rule panel.
    /// </summary>
    RankType curRankType;

    /// <summary>
    /// The RectTransforms are cached before InitData, which resets their positions. The reward
    /// request sent here only runs the season calculation, so a rollover and its reward mail can
    /// happen without the panel ever being shown.
    /// </summary>
    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
        hightRectTransform = hightParentTran.GetComponent<RectTransform>();

        seasonRectTransform = seasonParentTran.GetComponent<RectTransform>();

        InitData();
        SendRewardRequest();
    }

    void ShowRankPanel(RankType rankType)
    {
        // Toggles which board is visible and restyles the two tabs: the selected one gets
        // full-opacity text and an outline, the other half-opacity text and no outline, and their
        // sprites are swapped.
        curRankType = rankType;
        seasonPanel.SetActive(rankType == RankType.Season);
        hightPanel.SetActive(rankType == RankType.Hight);

        if (rankType == RankType.Season)
        {
            titleText.text = "赛季榜";
            hightBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn-wxz");
            seasonBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn-xzz");

            hightBtnImage.rectTransform.localScale = new Vector3(1, 1, 1);
            seasonBtnImage.rectTransform.localScale = new Vector3(1, 1, 1);

            hightBtnText.color = new Color(1, 1, 1, 0.5f);
            seasonBtnText.color = new Color(1, 1, 1, 1);

            hightBtnText.GetComponent<VertexEffects.CircleOutline>().enabled = false;
            seasonBtnText.GetComponent<VertexEffects.CircleOutline>().enabled = true;
        }
        else
        {
            titleText.text = "段位榜";
            hightBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn-xzz");
            seasonBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn-wxz");

            // In dan mode both tab images are mirrored horizontally (x scale -1); season mode sets
            // scale 1 again.
            hightBtnImage.rectTransform.localScale = new Vector3(-1, 1, 1);
            seasonBtnImage.rectTransform.localScale = new Vector3(-1, 1, 1);

            hightBtnText.color = new Color(1, 1, 1, 1);
            seasonBtnText.color = new Color(1, 1, 1, 0.5f);

            hightBtnText.GetComponent<VertexEffects.CircleOutline>().enabled = true;
            seasonBtnText.GetComponent<VertexEffects.CircleOutline>().enabled = false;
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        //创建排行ItemUI
        for (int i = 0; i < itemCount; i++)
        {
            // Season rows are not kept in a list; RefreshSeasonData finds them again by this name,
            // so the name format must stay in step with that lookup.
            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("SeasonRankItem").transform;
            itemTran.name = "RankItem" + i;
            itemTran.SetParent(seasonParentTran);
            itemTran.localScale = Vector3.one;
            itemTran.gameObject.SetActive(false);
            itemTran.localScale = Vector3.one;
        }


        for (int i = 0; i < 10; i++)
        {
            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("HighScoreRankItem").transform;
            // These rows reuse the RankItem names, but under hightParentTran, so the name lookups
            // on seasonParentTran never reach them.
            itemTran.name = "RankItem" + i;
            itemTran.SetParent(hightParentTran);
            itemTran.localScale = Vector3.one;
            itemTran.gameObject.SetActive(false);


            var itemScript = itemTran.GetComponent<RankingItem>();
            itemList.Add(itemScript);
        }

        //创建段位ItemUI
        int dataRow = SingletonBase<DanData>.Instance.GetDataRow();
        DanItem danItem;
        for (int i = 0; i < dataRow; i++)
        {
            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("DanItem").transform;
            itemTran.name = "DanItem" + i;
            // Dan items share hightParentTran with the high-score rows and are added after them;
            // RefreshHightData moves them to sibling positions 0 to dataRow-1.
            itemTran.SetParent(hightParentTran);
            itemTran.localScale = Vector3.one;
            danItem = itemTran.GetComponent<DanItem>();
            // Dan items are numbered from 1, while danList is indexed from 0.
            danItem.Init(i + 1);
            danList.Add(danItem);
        }

        //初始化位置
        hightRectTransform.localPosition = Vector3.zero;
        // Both scroll contents go back to their local origin so the lists open at their start.
        seasonRectTransform.localPosition = Vector3.zero;
    }



    /// <summary>
    /// 刷新赛季排行数据
    /// </summary>
    void RefreshSeasonData()
    {
        string jsonData = SingletonBase<SeasonJsonData>.Instance.GetJsonData();
        // The cached JSON is expected to be an object keyed "0", "1", … up to Count-1, each entry
        // holding nickname, is_current_user, avatar and score; CalculateSeasonIndex writes the
        // same shape.
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(jsonData) as Dictionary<string, object>;
        List<RankPlayerInfo> rankPlayerList = new List<RankPlayerInfo>();
        RankPlayerInfo rankPlayerInfo;
        bool isExist = false;

        for (int i = 0; i < dic.Count; i++)
        {
            Dictionary<string, object> d = dic[i.ToString()] as Dictionary<string, object>;

            // Each entry is parsed inside its own try, so a malformed entry is logged and dropped
            // while the rest still appear.
            try
            {
                rankPlayerInfo = new RankPlayerInfo();
                rankPlayerInfo.name = d["nickname"].ToString();
                rankPlayerInfo.isPlayer = (bool)d["is_current_user"];
                rankPlayerInfo.avatar = int.Parse(d["avatar"].ToString());
                rankPlayerInfo.score = int.Parse(d["score"].ToString());

                // For the local user the higher of the server score and the local season score
                // wins, and the name and avatar come from local data; e.g. server 120 and local
                // 150 shows 150.
                if (rankPlayerInfo.isPlayer)
                {
                    if (SingletonBase<PlayerData>.Instance.GetSeasonScore() > rankPlayerInfo.score)
                    {
                        rankPlayerInfo.score = SingletonBase<PlayerData>.Instance.GetSeasonScore();
                    }
                    rankPlayerInfo.name = SingletonBase<PlayerData>.Instance.GetNickName();
                    rankPlayerInfo.avatar = SingletonBase<PlayerData>.Instance.GetSelectedModel();
                    isExist = true;
                }
                rankPlayerList.Add(rankPlayerInfo);
            }
            catch
            {
                Debug.Log("RefreshData is error");
            }
        }
        // If the server list lacks the local user, a local entry is added so the player is always
        // ranked, though the sort may push them past the shown rows.
        if (!isExist)
        {
            rankPlayerInfo = new RankPlayerInfo();
            rankPlayerInfo.name = SingletonBase<PlayerData>.Instance.GetNickName();
            rankPlayerInfo.isPlayer = true;
            rankPlayerInfo.score = SingletonBase<PlayerData>.Instance.GetSeasonScore();
            rankPlayerInfo.avatar = SingletonBase<PlayerData>.Instance.GetSelectedModel();
            rankPlayerList.Add(rankPlayerInfo);
        }

        //排序
        rankPlayerList.Sort((a, b) => { return b.score - a.score; });

        //设置UI
        var count = (rankPlayerList.Count > itemCount) ? itemCount : rankPlayerList.Count;
        // Rows are filled in descending score order from the sort above, capped at itemCount: 45
        // entries fill 30 rows, 5 entries fill 5, and the leftover rows are hidden below.
        for (int i = 0; i < count; i++)
        {
            itemTran = seasonParentTran.Find("RankItem" + i);
            itemTran.gameObject.SetActive(true);
            itemScript = itemTran.GetComponent<RankingItem>();

            rankPlayerInfo = rankPlayerList[i];
            itemScript.SetName(rankPlayerInfo.name);
            itemScript.SetIcon(rankPlayerInfo.avatar);
            itemScript.SetScore(rankPlayerInfo.score);
            itemScript.SetRank(i + 1);
            itemScript.SetBgImage(i + 1, rankPlayerInfo.isPlayer, true);

            // The reward shown follows the row's rank, e.g. the fourth row shows 150.
            itemScript.SetCrystal(RankPlayerInfo.GetRewardCount(i + 1));

            if (rankPlayerInfo.isPlayer)
            {
                // Only a player within the shown rows has the rank stored; otherwise the
                // previously stored value remains. CalculateSeasonIndex reads it at season end to
                // mail the reward.
                SingletonBase<PlayerData>.Instance.SetSeasonRankIndex(i + 1);
            }
        }

        //隐藏掉多余的ItemUI
        for (int i = count; i < itemCount; i++)
        {
            itemTran = seasonParentTran.Find("RankItem" + i);
            itemTran.gameObject.SetActive(false);
        }

        //设置滑动区域
        seasonRectTransform.sizeDelta = new Vector2(0, dic.Count * 90);

    }

    /// <summary>
    /// 刷新段位排行数据
    /// </summary>
    void RefreshHightData()
    {
        // Lists are cleared first so players from an earlier refresh do not stay in a dan.
        int dataRow = SingletonBase<DanData>.Instance.GetDataRow();
        DanItem danItem;
        for (int i = 0; i < dataRow; i++)
        {
            danList[i].ClearRankList();
        }

        List<RankPlayerInfo> rankPlayerList = SingletonBase<AIData>.Instance.GetRankList();
        RankPlayerInfo rankPlayerInfo;
        for (int i = 0; i < rankPlayerList.Count; i++)
        {
            rankPlayerInfo = rankPlayerList[i];
            // GetDanIndex must return 0 to dataRow-1, since its result indexes danList directly.
            var danIndex = SingletonBase<DanData>.Instance.GetDanIndex(rankPlayerInfo.score);
            danList[danIndex].AddRankList(rankPlayerInfo);
        }
        //设置UI
        var row = 0;
        var hight = 0;
        for (int i = 0; i < dataRow; i++)
        {
            danItem = danList[i];
            // Puts the dans in row order ahead of the high-score rows that share the parent.
            danItem.transform.SetSiblingIndex(i);
            // row is the running offset into itemList, the sum of GetCount over the earlier dans;
            // e.g. dans with counts 2 and 3 give the third dan row 5.
            danItem.SetRankItem(itemList, row);
            row += danItem.GetCount();
            hight += danItem.GetHight();
        }

        //设置滑动区域
        hightRectTransform.sizeDelta = new Vector2(0, hight);
    }

    /// <summary>
    /// Offline view: hides the season block and shows the network block in its disconnected state.
    /// </summary>
    void ShowNetContent()
    {
        SeasonContent.SetActive(false);
        NetContent.SetActive(true);
        ConnectingContent.SetActive(false);
        DisconnectContent.SetActive(true);
    }



    /// <summary>
    /// 发送获取时间请求
    /// </summary>
    public void SendRewardRequest()
    {
        // When offline nothing happens and no message is shown; unlike the other requests, this
        // one shows no wait panel.
        if (!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe())
        {
            return;
        }

        Dictionary<string, string> form = new Dictionary<string, string>();
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.TimeUrl, BestHTTP.HTTPMethods.Get, OnRewardRequestFinished, form);
    }


    /// <summary>
    /// Only runs the season calculation; a non-numeric body or any other exception is swallowed
    /// without a message.
    /// </summary>
    private void OnRewardRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        try
        {
            if (response.StatusCode == 200)
            {
                HandleRewardData(long.Parse(response.DataAsText));
            }
            else
            {
                Debug.Log("Error get time");
            }
        }
        catch (Exception)
        {

        }
    }



    /// <summary>
    /// 发送获取时间请求
    /// </summary>
    public void SendTimeRequest()
    {
        // Stops the countdown while a fresh time is fetched; HandleTimeData restarts it, so when
        // offline it stays stopped until a later request succeeds.
        isRun = false;
        if (!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe())
        {
            ShowNetContent();
            return;
        }

        // Each request that shows the wait panel hides it first thing in its callback, before any
        // parsing that could throw.
        WaitForPanel.Instance.ShowPanel();
        Dictionary<string, string> form = new Dictionary<string, string>();
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.TimeUrl, BestHTTP.HTTPMethods.Get, OnTimeRequestFinished, form);
    }


    /// <summary>
    /// 发送更新玩家请求
    /// </summary>
    public void SendUpdateRequest()
    {

        if (!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe())
        {
            ShowNetContent();
            return;
        }

        WaitForPanel.Instance.ShowPanel();
        Dictionary<string, string> form = new Dictionary<string, string>();
        // Uploads the local season score and selected model with the stored uid and password; on
        // success OnUpdateRequestFinished goes on to SendSeasonRequest.
        form.Add("uid", SingletonBase<NetworkHelper>.Instance.GetUserId());
        form.Add("userpw", SingletonBase<NetworkHelper>.Instance.GetUserPassword());
        form.Add("avatar", SingletonBase<PlayerData>.Instance.GetSelectedModel().ToString());
        form.Add("score", SingletonBase<PlayerData>.Instance.GetSeasonScore().ToString());
        form.Add("platform", SingletonBase<NetworkHelper>.Instance.GetPlatform());
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.UpdateNewSeasonUrl, BestHTTP.HTTPMethods.Post, OnUpdateRequestFinished, form);
    }

    /// <summary>
    /// 发送赛季请求
    /// </summary>
    public void SendSeasonRequest()
    {
        if (!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe())
        {
            ShowNetContent();
            return;
        }

        WaitForPanel.Instance.ShowPanel();
        Dictionary<string, string> form = new Dictionary<string, string>();

        form.Add("uid", SingletonBase<NetworkHelper>.Instance.GetUserId());
        form.Add("userpw", SingletonBase<NetworkHelper>.Instance.GetUserPassword());
        // Asks the server for that many top users; RefreshSeasonData still shows no more than
        // itemCount of them.
        form.Add("count", SectionSettingData.Instance.topUserCount.ToString());
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.NewSeasonUrl, BestHTTP.HTTPMethods.Post, OnSeasonRequestFinished, form);
    }

    private void OnTimeRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();
        try
        {
            if (response.StatusCode == 200)
            {
                // The body must be a plain integer time, treated as milliseconds downstream; a
                // parse failure lands in the catch and shows the server-maintenance toast.
                HandleTimeData(long.Parse(response.DataAsText));
            }
            else
            {
                Debug.Log("Error get time");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    private void OnUpdateRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();
        try
        {
            if (response.StatusCode == 200)
            {
                Dictionary<string, object> d = MiniJSON.Json.Deserialize(response.DataAsText) as Dictionary<string, object>;
                // The server nickname is adopted only when no local nickname exists yet.
                if (string.IsNullOrEmpty(SingletonBase<PlayerData>.Instance.GetNickName()))
                {
                    SingletonBase<PlayerData>.Instance.SetNickName(d["nickname"].ToString());
                }

                // The top-user list is fetched only after the upload has succeeded.
                SendSeasonRequest();
            }
            else if (response.StatusCode == 401)
            {
                // A 401 opens the nickname setting panel instead of fetching the list.
                UIManager.Instance.ShowPanel(PanelType.NickNameSettingPanel);
            }
            else
            {
                Debug.Log("Error update user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");

        }
    }

    private void OnSeasonRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();
        try
        {
            if (response.StatusCode == 200)
            {
                // The JSON is cached before parsing, so a refresh later in the same hour reads it
                // without a request.
                SingletonBase<SeasonJsonData>.Instance.SetJsonData(response.DataAsText);
                RefreshSeasonData();
                RefreshHightData();
            }
            else
            {
                Debug.Log("Error get top user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    /// <summary>
    /// Hides the main background, reports the open event, starts on the season tab and requests the
    /// server time, which drives the rest of the refresh chain.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        MainBgController.Instance.panelTran.gameObject.SetActive(false);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Rank, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.RankingStart);

        ShowRankPanel(RankType.Season);
        SendTimeRequest();

        // The rule guide is shown first; the dan guide appears only once the rule guide is done.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingRuleState())
        {
            UIGuide.Instance.Show(GuideStep.RankingRule);
        }
        else if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingDanState())
        {
            UIGuide.Instance.Show(GuideStep.RankingDan);
        }
    }

    /// <summary>
    /// 计算赛季序号
    /// </summary>
    /// <param name="nowTime"></param>
    void CalculateSeasonIndex(long nowTime)
    {

        // Season number from whole days elapsed since defaultDT, three days per season. nowTime is
        // divided by 1000 before the base timestamp is subtracted, so it is treated as
        // milliseconds. Example: 7 days elapsed gives 7/3 = 2, so season 3; days 0–2 give season
        // 1.
        long targetTime = TimeTool.DateTimeToTimestamp(defaultDT);
        long day = (nowTime / 1000 - targetTime) / (24 * 3600);//天
        int seasonIndex = (int)day / 3 + 1;

        seasonText.text = string.Format("第 {0} 赛季", seasonIndex);

        // A season higher than the stored one means the stored season has ended. Its rank and dan
        // rewards are mailed, then score, rank and dan are reset so the next rollover finds -1 and
        // sends nothing unless they are set again.
        if (seasonIndex > SingletonBase<PlayerData>.Instance.GetSeasonIndex())
        {

            //赛季菜单
            int seasonRankIndex = SingletonBase<PlayerData>.Instance.GetSeasonRankIndex();
            // -1 means the player held no season rank.
            if (seasonRankIndex != -1)
            {
                int rewardCount = RankPlayerInfo.GetRewardCount(seasonRankIndex);
                // GetSeasonIndex still returns the ended season here because SetSeasonIndex runs
                // only at the end of the method, so the mail is labelled with that season.
                MailBoxPanel.Instance.AddMailItem(SingletonBase<PlayerData>.Instance.GetSeasonIndex(), RankType.Season, PropType.Key, rewardCount);
            }

            //段位菜单
            string danName = "未上榜";
            int danIndex = SingletonBase<PlayerData>.Instance.GetDanIndex();
            // -1 means no dan; the name then keeps its default in the analytics event.
            if (danIndex != -1)
            {
                danName = SingletonBase<DanData>.Instance.GetName(danIndex);
                int rewardCount = SingletonBase<DanData>.Instance.GetRewardCount(danIndex);
                MailBoxPanel.Instance.AddMailItem(SingletonBase<PlayerData>.Instance.GetSeasonIndex(), RankType.Hight, PropType.Key, rewardCount);
            }
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.DanReward, "name", danName);

            //清除本赛季积分
            SingletonBase<PlayerData>.Instance.SetSeasonScore(0);
            //重置赛季索引
            SingletonBase<PlayerData>.Instance.SetSeasonRankIndex(-1);
            SingletonBase<PlayerData>.Instance.SetDanIndex(-1);

            //重置本地缓存赛季数据
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            // The cache is replaced by a single entry for the local user with score 0, in the
            // keyed shape RefreshSeasonData reads, so a new-season board shows until server data
            // arrives.
            dictionary.Add("nickname", SingletonBase<PlayerData>.Instance.GetNickName());
            dictionary.Add("avatar", SingletonBase<PlayerData>.Instance.GetSelectedModel().ToString());
            dictionary.Add("is_current_user", true);
            dictionary.Add("score", 0);
            Dictionary<object, object> temp = new Dictionary<object, object>();
            temp.Add("0", dictionary);
            SingletonBase<SeasonJsonData>.Instance.SetJsonData(MiniJSON.Json.Serialize(temp));
        }
        // Stored on every call, with or without a rollover; HandleTimeData relies on it right
        // after to compute the season end.
        SingletonBase<PlayerData>.Instance.SetSeasonIndex(seasonIndex);
    }

    private void HandleRewardData(long nowTime)
    {
        CalculateSeasonIndex(nowTime);
    }

    /// <summary>
    /// Switches to the season view, updates the season, starts the countdown and then either
    /// refreshes from the server or redraws from cached data.
    /// </summary>
    private void HandleTimeData(long nowTime)
    {
        SeasonContent.SetActive(true);
        NetContent.SetActive(false);

        CalculateSeasonIndex(nowTime);


        // CalculateSeasonIndex has just stored the current season N, so its end is defaultDT plus
        // 3N days; e.g. season 3 ends 9 days after the base.
        DateTime endDate = defaultDT;
        endDate = endDate.AddDays(3 * SingletonBase<PlayerData>.Instance.GetSeasonIndex());

        long endTime = TimeTool.DateTimeToTimestamp(endDate); ;

        // Seconds left in the season, counted down in Update.
        deltaSecond = endTime - (nowTime / 1000);


        isRun = true;


        DateTime updateTime = TimeTool.TimestampToDateTime((SingletonBase<PlayerData>.Instance.GetRankUpdateTime() / 1000).ToString());
        DateTime currentDate = TimeTool.TimestampToDateTime((nowTime / 1000).ToString());


        // Server data is refreshed when the stored update time and now differ in hour, day, month
        // or year, so at most once per clock hour; otherwise both boards are rebuilt from cached
        // data.
        if (updateTime.Hour != currentDate.Hour || updateTime.Day != currentDate.Day || updateTime.Month != currentDate.Month || updateTime.Year != currentDate.Year)
        {
            // The time is saved before the request is sent, so a failed request still holds off
            // another one until the hour changes.
            SingletonBase<PlayerData>.Instance.SetRankUpdateTime(nowTime);
            SendUpdateRequest();
            // AIData's list is regenerated here; RefreshHightData reads it once the season
            // response arrives.
            SingletonBase<AIData>.Instance.RefreshList();
        }
        else
        {
            RefreshSeasonData();
            RefreshHightData();
        }

    }

    /// <summary>
    /// Countdown state: deltaSecond is decremented in Update while isRun is set; hour, minute and
    /// second hold the last displayed split.
    /// </summary>
    float deltaSecond;
    bool isRun;
    int hour;
    int minute;
    int second;

    private void Update()
    {
        if (!isRun) return;
        // Time is subtracted every frame, but the label changes only every 10th frame.
        deltaSecond -= Time.deltaTime;
        if (Time.frameCount % 10 == 0)
        {
            if (deltaSecond < 0)
            {
                // Season over: fetch the time again. SendTimeRequest clears isRun, so this fires
                // once rather than every 10th frame.
                SendTimeRequest();
            }
            else
            {
                hour = Mathf.FloorToInt(deltaSecond / (60 * 60));

                // At an hour or more the label shows hours:minutes, with minutes rounded up and 60
                // carried into the hour; e.g. 7170 s is 1 h and 59.5 min, rounded to 60, shown as
                // 02:00.
                if (hour > 0)
                {
                    minute = Mathf.CeilToInt((deltaSecond - ((hour) * 60 * 60)) / 60);
                    if (minute == 60)
                    {
                        minute = 0;
                        hour += 1;
                    }
                    timeText.text = string.Format("{0:D2}:{1:D2}", hour, minute);
                }
                else
                {
                    // Under an hour it shows minutes:seconds, with seconds rounded; e.g. 59.6 s
                    // rounds to 60 and carries to 01:00.
                    minute = Mathf.FloorToInt((deltaSecond - ((hour) * 60 * 60)) / 60);
                    second = Mathf.RoundToInt(deltaSecond - minute * 60);
                    if (second == 60)
                    {
                        second = 0;
                        minute += 1;
                    }
                    timeText.text = string.Format("{0:D2}:{1:D2}", minute, second);
                }
            }
        }
    }

    /// <summary>
    /// Undoes ShowPanel: restores the main background, closes any guide still unfinished and shows
    /// the main screen's rank button again.
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();

        MainBgController.Instance.panelTran.gameObject.SetActive(true);

        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.RankingEnd);

        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingRuleState())
        {
            UIGuide.Instance.Hide(GuideStep.RankingRule);
        }

        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingDanState())
        {
            UIGuide.Instance.Hide(GuideStep.RankingDan);
        }
        MaininterfacePanel.Instance.goRankBtn.SetActive(true);
    }

    /// <summary>
    /// 关闭积分排行面板
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.RankingPanel);
        // HidePanel has just set PrePanelType to RankingPanel while panels remain beneath it, so
        // the check passes and the main screen comes back.
        if (UIManager.Instance.PrePanelType != PanelType.MaininterfacePanel)
        {
            UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        }

    }

    /// <summary>
    /// Back goes through CloseOnClick, so the main screen is restored the same way as with the
    /// close button.
    /// </summary>
    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }


    /// <summary>
    /// 显示排行规则说明面板
    /// </summary>
    public void RuleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The rule panel shows the text for whichever tab is current.
        RankingRulePanel.Instance.SetContent(curRankType);
        UIManager.Instance.ShowPanel(PanelType.RankingRulePanel);
    }


    /// <summary>
    /// 段位排行
    /// </summary>
    public void HighScoreOnClick()
    {
        // Repeat taps on the active tab do nothing, not even the click sound.
        if (curRankType == RankType.Hight)
        {
            return;
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowRankPanel(RankType.Hight);
        // The first switch to the dan tab marks the dan guide as done and hides it.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideRankingDanState())
        {
            SingletonBase<PlayerData>.Instance.SetUIGuideRankingDanState(true);
            UIGuide.Instance.Hide(GuideStep.RankingDan);
        }

    }



    public void SeasonRankingOnClick()
    {
        if (curRankType == RankType.Season)
        {
            return;
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowRankPanel(RankType.Season);
    }

    public void NetConnectOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Shows the connecting state during the retry; if still offline, SendTimeRequest calls
        // ShowNetContent, which switches back to disconnected.
        ConnectingContent.SetActive(true);
        DisconnectContent.SetActive(false);
        SendTimeRequest();
    }



}
