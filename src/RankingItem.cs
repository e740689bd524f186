/*
 * One row of a ranking list, filled in by setter calls: name, score, reward count, avatar, rank
 * number with colours, and background. SetRank and SetBgImage both treat ranks below 4 specially
 * and fold higher ranks into shared styles. Text and outline colours come from SeasonData, and
 * sprites come from SpriteManager by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VertexEffects;

public class RankingItem : MonoBehaviour
{
    public Text nameText;
    public Text rankText;
    public Image bgImage;
    public Text scoreText;
    public Text crystalText;
    public Image iconImage;
    public GameObject playerImage;

    public void SetName(string name)
    {
        nameText.text = name;
    }

    public void SetIcon(int modelId)
    {
        // The model id is mapped through Util.GetModelIndex to a sprite named tx- plus that index,
        // so index 3 loads tx-3. SetNativeSize then resizes the image to that sprite.
        int index = Util.GetModelIndex(modelId);
        iconImage.sprite = SpriteManager.Instance.GetSpriteByName("tx-" + index);
        iconImage.SetNativeSize();
    }

    public void SetRank(int rank)
    {
        rankText.text = rank.ToString();

        // Any rank below 4, including zero or a negative value, looks up its own colour entry.
        // Every higher rank reuses entry 4 for both the rank text and the crystal text.
        if (rank < 4)
        {
            rankText.color = SingletonBase<SeasonData>.Instance.GetTextColor(rank);
            rankText.GetComponent<CircleOutline>().effectColor = SingletonBase<SeasonData>.Instance.GetOutColor(rank);
            crystalText.color = SingletonBase<SeasonData>.Instance.GetTextColor(rank);
            crystalText.GetComponent<CircleOutline>().effectColor = SingletonBase<SeasonData>.Instance.GetOutColor(rank);
        }
        else
        {
            rankText.color = SingletonBase<SeasonData>.Instance.GetTextColor(4);
            rankText.GetComponent<CircleOutline>().effectColor = SingletonBase<SeasonData>.Instance.GetOutColor(4);
            crystalText.color = SingletonBase<SeasonData>.Instance.GetTextColor(4);
            crystalText.GetComponent<CircleOutline>().effectColor = SingletonBase<SeasonData>.Instance.GetOutColor(4);
        }
    }

    public void SetScore(int score)
    {
        scoreText.text = score.ToString();
    }

    public void SetCrystal(int crystal)
    {
        crystalText.text = crystal.ToString();
    }

    /// <summary>
    /// Ranks 1 to 3 get tier sprites. From rank 4 on, even ranks hide the background and odd ranks
    /// show a stripe. The background is turned back on first, so a reused row shows it again.
    /// </summary>
    public void SetBgImage(int rank,bool is_current_user,bool is_season)
    {
        bgImage.gameObject.SetActive(true);
        if (rank < 4)
        {
            // Top ranks load a sprite named after the rank, so rank 2 loads bg-d2m.
            bgImage.sprite = SpriteManager.Instance.GetSpriteByName(String.Format("bg-d{0}m", rank));
            bgImage.color = new Color(1, 1, 1, 1);
        }
        else if (rank % 2 == 0)
        {
            bgImage.gameObject.SetActive(false);
        }
        else if (is_season)
        {
            bgImage.sprite = SpriteManager.Instance.GetSpriteByName("bg-phb-di-qs");
            bgImage.color = new Color(1, 1, 1, 1);
        }
        else
        {
            bgImage.sprite = SpriteManager.Instance.GetSpriteByName ("bg-bai");
            // Alpha 0.05 keeps the white stripe faint. The other visible branches set alpha back
            // to 1, because an earlier call on the same row may have left it at 0.05.
            bgImage.color = new Color(1, 1, 1, 0.05f);
        }

        // The player marker follows is_current_user on every call, even on rows whose background
        // is hidden.
        playerImage.SetActive(is_current_user);
    }
}
