/*
 * Builds one tier section of a ranking list. Init reads the tier's sprite, name, score, outline
 * colour and reward count from DanData. AddRankList then collects the players in that tier, and
 * SetRankItem lays rows from a shared RankingItem list under itemParent and resizes the section to
 * fit. Init must run before SetRankItem, because it caches the RectTransform and the reward count
 * that layout uses. GetHight returns the height set by the last SetRankItem call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//段位ITEM
public class DanItem : MonoBehaviour {

    //头部
    public Image titleBg;//标题背景
    public Image lineBg;//分割线上的背景

    public Text titleText;
    public Text scoreText;

    public GameObject lineText;//段位名称

    private RectTransform rectTran;

    /// <summary>
    /// Section height in pixels, set by CalculateHeight and read by GetHight; it stays zero until
    /// SetRankItem runs.
    /// </summary>
    private int height;

    public Transform itemParent;

    /// <summary>
    /// Reward shown on every row of this tier, copied from DanData in Init.
    /// </summary>
    private int rewardCount;

    private int danIndex;
    private List<RankPlayerInfo> rankList = new List<RankPlayerInfo>();

    public void Init(int index)
    {
        danIndex = index;
        string name = SingletonBase<DanData>.Instance.GetSpriteName(index);
        titleBg.sprite = SpriteManager.Instance.GetSpriteByName(name);
        lineBg.sprite = SpriteManager.Instance.GetSpriteByName(name);

        titleText.text = SingletonBase<DanData>.Instance.GetName(index);
        scoreText.text = SingletonBase<DanData>.Instance.GetScore(index).ToString();
        titleText.GetComponent<VertexEffects.CircleOutline>().effectColor = SingletonBase<DanData>.Instance.GetTitleColor(index);

        rectTran = GetComponent<RectTransform>();
        // Init also empties the player list, so a re-initialised section drops its old rows.
        rankList.Clear();

        rewardCount = SingletonBase<DanData>.Instance.GetRewardCount(index);
    }

    public void AddRankList(RankPlayerInfo info)
    {
        rankList.Add(info);
    }

    public void ClearRankList()
    {
        rankList.Clear();
    }

    public int GetCount()
    {
        return rankList.Count;
    }

    /// <summary>
    /// Takes rows from itemList starting at index, one per player in this tier, so the list must
    /// hold at least index + GetCount() items. Rows sit 90 units apart, and the first is centred 45
    /// below the top; the third player (i = 2) goes to y = -225.
    /// </summary>
    public void SetRankItem(List<RankingItem> itemList, int index)
    {
        for (int i = 0; i < rankList.Count; i++)
        {
            RankPlayerInfo rankInfo = rankList[i];
            RankingItem item = itemList[index + i];
            item.gameObject.SetActive(true);
            item.transform.SetParent(itemParent);
            item.transform.localPosition = new Vector3(0, -90 * i - 45,0);

            item.SetName(rankInfo.name);
            // Background rank is 10 + i, so these rows never get the top-three sprites and
            // alternate by parity: i = 0 gives 10, background hidden; i = 1 gives 11, a faint
            // stripe.
            item.SetBgImage(10 + i, rankInfo.isPlayer,false);
            item.SetScore(rankInfo.score);
            item.SetCrystal(rewardCount);
            item.SetIcon(rankInfo.avatar);

            if (rankInfo.isPlayer)
            {
                // Records the player's tier on PlayerData, with tier index 6 stored as -1.
                SingletonBase<PlayerData>.Instance.SetDanIndex(danIndex==6?-1: danIndex);
            }
        }

        CalculateHeight();

        // The tier name line shows only when the tier has no players.
        lineText.SetActive(rankList.Count == 0);

        // The divider background is the section height minus 49; with two players that is 229 - 49
        // = 180.
        int height2 = height - 44-5;
        lineBg.rectTransform.sizeDelta = new Vector2(668, height2);
        rectTran.sizeDelta = new Vector2(0, height);
    }

    void CalculateHeight()
    {
        // An empty tier keeps a fixed height of 93; otherwise the height is 44 plus 90 per row
        // plus 5, so three players give 319.
        if (rankList.Count == 0)
            height = 93;
        else
            height = 44 + rankList.Count * 90 +5 ;
    }

    public int GetHight()
    {
        return height;
    }


}
