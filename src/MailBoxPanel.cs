/*
 * Keeps reward mails in one JSON object whose keys are "0", "1", … in order, stored as a string
 * through MailBoxJsonData. AddMailItem appends a mail under the next key, and CleanMailItemData
 * drops expired mails and renumbers the rest. LoadMailItemData parses unexpired mails into
 * mailItemList and records each one's stored key in mailKeyList, and RefreshPanelItem rebuilds the
 * MailItem rows from that list. A claimed row passes its list position to RemoveMailItemData,
 * which maps it to a key, removes and renumbers, then reloads and redraws. Expiry comes from
 * getRemindDays, which counts a 30-day window from the stored date.
 */
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class MailBoxPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel; MailItem rows reach the panel through it when claimed.
    /// </summary>
    public static MailBoxPanel Instance;

    private Transform itemTran;
    public Transform mailItemParentTran;
    public ScrollRect mailItemScrollRect;
    private RectTransform mailItemRectTransform;

    public GameObject goHintText;

    private List<MailItemInfo> mailItemList = new List<MailItemInfo>();
    // Stored key of each loaded entry, in the same order as mailItemList.
    private List<int> mailKeyList = new List<int>();

    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
        mailItemRectTransform = mailItemParentTran.GetComponent<RectTransform>();
        InitData();
    }

    private void InitData()
    {
        // Cleaning runs first, so the load sees pruned, renumbered keys.
        CleanMailItemData();
        LoadMailItemData();
        RefreshPanelItem();
    }

    /// <summary>
    /// Rebuilds all rows from mailItemList. Row i gets index i, so a claim can be mapped back to
    /// its stored key through mailKeyList.
    /// </summary>
    public void RefreshPanelItem()
    {
        int count = mailItemParentTran.childCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(mailItemParentTran.GetChild(i).gameObject);
        }

        int totalItemCount = mailItemList.Count;
        if (totalItemCount == 0)
        {
            return;
        }

        for (int i = 0; i < totalItemCount; i++)
        {
            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("MailItem").transform;
            itemTran.name = "MailItem" + i;
            itemTran.SetParent(mailItemParentTran);
            MailItem item = itemTran.GetComponent<MailItem>();
            item.SetItemIndex(i);
            item.SetTitle(mailItemList[i].title);

            int remindDays = getRemindDays(mailItemList[i].addTimeStr);
            string RemindStr = "领取期限奖励剩余XX天".Replace("XX", remindDays.ToString());
            item.SetDesc(RemindStr);

            item.SetReward(mailItemList[i].propType, mailItemList[i].propCount);
            item.transform.localScale = Vector3.one;
            item.containerEffect.DotweenEffectPlay();
        }

        mailItemRectTransform.localPosition = Vector3.zero;
        // Each row gets 100 units of content height, so 5 mails give 500.
        mailItemRectTransform.sizeDelta = new Vector2(0, totalItemCount * 100);
    }

    /// <summary>
    /// 添加条目 
    /// </summary>
    public void AddMailItem(int seasonIndex, RankType rankType, PropType propType, int propCount)
    {
        var mailData = new Dictionary<object, object>();
        string RankTypeStr = (rankType == RankType.Season) ? "赛季榜" : "段位榜";
        mailData.Add("title", "第" + seasonIndex + "赛季" + RankTypeStr + "结算奖励");
        mailData.Add("propType", propType.ToString());
        mailData.Add("propCount", propCount.ToString());
        System.DateTime now = System.DateTime.Now;
        // The date is stored as a short date string in the invariant culture, which getRemindDays
        // parses back with Convert.ToDateTime.
        string nowDate = now.ToString("d", CultureInfo.InvariantCulture);
        mailData.Add("addTimeStr", nowDate);

        // A null value means nothing is stored yet, so the first mail goes under key "0".
        var strData = SingletonBase<MailBoxJsonData>.Instance.GetJsonData();
        if (strData == null)
        {
            var dicData = new Dictionary<object, object>();
            dicData.Add("0", mailData);
            SingletonBase<MailBoxJsonData>.Instance.SetJsonData(Json.Serialize(dicData));
        }
        else
        {
            var dicData = Json.Deserialize(strData) as Dictionary<string, object>;
            // Keys run without gaps from 0, so the count is the next free key: with "0" to "2"
            // stored, the new mail goes under "3".
            var index = dicData.Count;
            dicData.Add("" + index, mailData);
            SingletonBase<MailBoxJsonData>.Instance.SetJsonData(Json.Serialize(dicData));
        }

        MaininterfacePanel.Instance.mailBoxTipObj.SetActive(true);
    }

    //全部从本地加载、反序列化
    public void LoadMailItemData()
    {
        mailItemList.Clear();
        mailKeyList.Clear();
        var jsonData = SingletonBase<MailBoxJsonData>.Instance.GetJsonData();
        if (jsonData == null)
        {
            goHintText.SetActive(true);
            return;
        }

        var mailData = Json.Deserialize(jsonData) as Dictionary<string, object>;

        // An empty stored object shows the hint and hides the main-interface mail marker.
        if (mailData.Count == 0)
        {
            goHintText.SetActive(true);
            MaininterfacePanel.Instance.mailBoxTipObj.SetActive(false);
            return;
        }
        else
        {
            goHintText.SetActive(false);
            MaininterfacePanel.Instance.mailBoxTipObj.SetActive(true);
        }

        // Keys "0" to Count−1 are read by number. This relies on the gapless numbering that Add,
        // Clean and Remove keep.
        for (int i = 0; i < mailData.Count; i++)
        {
            var mailKV = mailData[i.ToString()] as Dictionary<string, object>;
            try
            {
                var temItem = new MailItemInfo();
                temItem.title = mailKV["title"].ToString();
                temItem.propType = (PropType) (
                    System.Enum.Parse(typeof(PropType), (mailKV["propType"].ToString())));
                temItem.propCount = int.Parse(mailKV["propCount"].ToString());
                temItem.addTimeStr = mailKV["addTimeStr"].ToString();

                int remindDays = getRemindDays(temItem.addTimeStr);
                // Mails with 0 or fewer days left are skipped and their keys are not recorded.
                // List positions can then differ from stored keys, and mailKeyList keeps the two
                // matched.
                if (remindDays > 0)
                {
                    mailItemList.Add(temItem);
                    mailKeyList.Add(i);
                }
            }
            catch
            {
                // A malformed entry is logged and skipped, and the other mails still load.
                Debug.Log("LoadData is error");
            }
        }
    }

    /// <summary>
    /// removeIndex is a position in the list as loaded. It is mapped to the stored key recorded
    /// when the list was loaded.
    /// </summary>
    public void RemoveMailItemData(int removeIndex)
    {
        // Example: with keys 0, 1 and 2 stored and key 1 expired, list position 1 maps to key 2.
        int removeKey = mailKeyList[removeIndex];
        var jsonData = SingletonBase<MailBoxJsonData>.Instance.GetJsonData();
        if (jsonData == null) return;
        var mailData = Json.Deserialize(jsonData) as Dictionary<string, object>;
        var newMailData = new Dictionary<string, object>();
        var newIndex = 0;
        for (int i = 0; i < mailData.Count; i++)
        {
            var mailKV = mailData[i.ToString()] as Dictionary<string, object>;
            try
            {
                if (i != removeKey)
                {
                    // Kept entries get new keys counted from 0, which closes the gap left by the
                    // removed one.
                    newMailData.Add(newIndex.ToString(), mailKV);
                    newIndex++;
                }
            }
            catch
            {
                Debug.Log("RemoveData is error");
            }
        }

        SingletonBase<MailBoxJsonData>.Instance.SetJsonData(Json.Serialize(newMailData));
        // Reloading and redrawing makes row indexes match the renumbered keys again.
        LoadMailItemData();
        RefreshPanelItem();
    }

    /// <summary>
    /// 将附件超过30天的并且没有领取的邮件清除
    /// </summary>
    public void CleanMailItemData()
    {
        var jsonData = SingletonBase<MailBoxJsonData>.Instance.GetJsonData();

        if (jsonData == null) return;
        var mailData = Json.Deserialize(jsonData) as Dictionary<string, object>;

        MailItemInfo mailItemInfo;
        var newMailData = new Dictionary<string, object>();
        var newIndex = 0;
        for (int i = 0; i < mailData.Count; i++)
        {
            var mailKV = mailData[i.ToString()] as Dictionary<string, object>;
            try
            {
                mailItemInfo = new MailItemInfo();
                mailItemInfo.addTimeStr = mailKV["addTimeStr"].ToString();
                int remindDays = getRemindDays(mailItemInfo.addTimeStr);
                // Same rule as loading: expired mails are dropped and the rest are renumbered from
                // 0.
                if (remindDays > 0)
                {
                    newMailData.Add(newIndex.ToString(), mailKV);
                    newIndex++;
                }
            }
            catch
            {
                Debug.Log("CleanData is error");
            }
        }

        SingletonBase<MailBoxJsonData>.Instance.SetJsonData(Json.Serialize(newMailData));
    }

    /// <summary>
    /// Returns the days left in a 30-day window. Both dates are parsed from invariant short-date
    /// strings, so the current time becomes midnight and the difference counts whole calendar days.
    /// A mail added today gives span 0, days 1 and returns 30. One added 29 days ago returns 1, and
    /// one added 30 days ago returns 0, which callers treat as expired.
    /// </summary>
    public int getRemindDays(string addTimeStr)
    {
        System.DateTime now = System.DateTime.Now;
        string nowDate = now.ToString("d", CultureInfo.InvariantCulture);
        System.DateTime dt = System.Convert.ToDateTime(addTimeStr, CultureInfo.InvariantCulture);
        System.DateTime dt1 = System.Convert.ToDateTime(nowDate, CultureInfo.InvariantCulture);
        System.TimeSpan span = dt1.Subtract(dt);
        int days = span.Days + 1;
        int RemindDays = 31 - days;
        return RemindDays;
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Reloads without cleaning, so expired mail is left out of the list but stays stored until
        // the next InitPanel.
        LoadMailItemData();
        RefreshPanelItem();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MailBoxStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.MailBoxEnd);
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MailBoxPanel);
    }
}
