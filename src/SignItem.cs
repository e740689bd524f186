/*
 * Shows one day of the sign-in calendar and grants that day's rewards. Init compares the day with
 * the player's streak. Days already signed show a check and hide the reward groups, the next day
 * to sign also plays a highlight particle, and unsigned days show their reward icons and counts.
 * SignComplete then marks the item done and adds each reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignItem : MonoBehaviour
{
    public Text title;
    public Image rightImage;
    public Image[] rewardIcon;
    public Text[] rewardCountText;
    public ParticleSystem kuangPs;

    private int[] rewardType;
    private int[] rewardCount;

    private int day;

    //初始化一个item
    public void Init(int day)
    {
        this.day = day;

        title.text = SingletonBase<SignData>.Instance.GetDay(day);
        kuangPs.gameObject.SetActive(false);
        // With a streak of 3, days 1 to 3 count as signed, day 4 is highlighted, and days 5 and up
        // just list their rewards.
        if (day < SingletonBase<PlayerData>.Instance.GetContinuousSignDays() + 1)
        {
            rightImage.gameObject.SetActive(true);
            rewardIcon[0].transform.parent.gameObject.SetActive(false);
            // Only the first two reward groups are hidden, so the layout holds two slots.
            rewardIcon[1].transform.parent.gameObject.SetActive(false);
        }
        else 
        {
            if (day == SingletonBase<PlayerData>.Instance.GetContinuousSignDays() + 1)
            {
                kuangPs.gameObject.SetActive(true);
            }
            rewardType = SingletonBase<SignData>.Instance.GetAwardType(day);
            rewardCount = SingletonBase<SignData>.Instance.GetAwardCount(day);
            for (int i = 0; i < rewardType.Length; i++)
            {
                rewardIcon[i].gameObject.SetActive(true);
                rewardIcon[i].sprite = SpriteManager.Instance.GetSpriteByName(GetSpriteName(rewardType[i]));
                rewardIcon[i].SetNativeSize();
                rewardCountText[i].text = "X" + rewardCount[i].ToString();
            }
        }
    }

    /// <summary>
    /// Same type mapping as the double-reward panel, but with small icon names.
    /// </summary>
    private string GetSpriteName(int type)
    {
        switch (type)
        {
            case 6:
                return "icon_prop_small_magnet";
            case 7:
                return "icon_prop_small_sheild";
            case 8:
                return "icon_prop_small_fly";
            case 9:
                return "icon_prop_small_doubleenergy";
            default:
                return SingletonBase<PropTypeData>.Instance.GetPropIconName(type);
        }
    }


    /// <summary>
    /// 领取完奖励
    /// </summary>
    public void SignComplete()
    {
        rightImage.gameObject.SetActive(true);
        // rewardType is loaded only for unsigned days, so SignComplete needs an item initialised
        // with a day not yet signed.
        for (int i=0; i<rewardType.Length; i++) 
        {
            rewardIcon[i].transform.parent.gameObject.SetActive(false);
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(rewardType[i]), rewardCount[i]);
        }

        AudioManager.Instance.PlaySound(SoundName.GetProp); ;
    }
}
