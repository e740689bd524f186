/*
 * One mail row. MailBoxPanel fills in its index, title, description and reward. Claiming grants
 * the reward, saves player data and asks the panel to remove the mail.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItem : MonoBehaviour
{
    public Text TitleText;
    public Text DescText;

    public Text goRewardItemCount;
    public Image goRewardItemIcon;

    public UIDotweenEffect containerEffect;
    public GameObject goGetBtn;

    /// <summary>
    /// Position in the panel's loaded list, not the stored key.
    /// </summary>
    public int ItemIndex;
    private PropType mailRewardType;
    private int mailRewardCount;

    public void SetItemIndex(int index)
    {
        ItemIndex = index;
    }

    public void SetTitle(string titleStr)
    {
        TitleText.text = titleStr;
    }

    public void SetDesc(string descStr)
    {
        DescText.text = descStr;
    }

    public void SetReward(PropType propType, int propCount)
    {
        mailRewardType = propType;
        mailRewardCount = propCount;
        string iconName = SingletonBase<PropTypeData>.Instance.GetPropIconName((int) propType);
        goRewardItemIcon.sprite = SpriteManager.Instance.GetSpriteByName(iconName);
        goRewardItemCount.text = propCount.ToString();
    }

    /// <summary>
    /// The button is hidden first so it can't be pressed again while the effect rewinds. The reward
    /// is added and saved before removal, because removal reloads the panel and destroys this row.
    /// </summary>
    public void GetOnClick()
    {
        goGetBtn.SetActive(false);
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        SingletonBase<PlayerData>.Instance.AddPropNum(mailRewardType, mailRewardCount);
        SingletonBase<PlayerData>.Instance.SaveData();

        PropertyDisplayPanel.Instance.SetIcon1Effect(goRewardItemIcon, mailRewardType);
        containerEffect.DotweenEffectRewind();
        MailBoxPanel.Instance.RemoveMailItemData(ItemIndex);
    }
}
