/*
 * Animates one treasure reward card. Init loads the card's icons and counts from the data
 * singletons, then parks the card hidden. Show flies the card in and credits and saves the reward,
 * and when it lands a tween chain counts the inventory label up and may reveal an upgrade badge.
 * Every tween in that chain carries the id "PropCountChange", so GetOnClick can detect a running
 * animation, kill it and finish quickly through EndOfPropCountChange. OpenNext then resets the
 * card and calls back whichever winning panel is active. Init must run before Show, because Show
 * relies on type and rewardPropCount.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardItem : MonoBehaviour
{
    //道具入口对象
    public GameObject propEntryObj;
    public GameObject upgradeObj;

    //奖励图标
    public Image rewardIcon;
    public Image propIcon;
    public Image upgradeIcon;
    //奖励道具数量
    public Text rewardCount;
    //道具数量
    public Text propCount;

    /// <summary>
    /// Prop category resolved from id in Init; it picks the upgrade icon and drives the upgrade
    /// check.
    /// </summary>
    private PropType type;
    private int rewardPropCount;
    /// <summary>
    /// Prop type index read from the treasure table and used for every PropTypeData lookup.
    /// </summary>
    private int id;
    /// <summary>
    /// Inventory count read before the reward is credited; the count-up tween moves it toward
    /// currentPropCount + rewardPropCount.
    /// </summary>
    private int currentPropCount;
    /// <summary>
    /// Blocks GetOnClick during the 0.3 s delay after a skip; OpenNext sets it back to true.
    /// </summary>
    private bool isCanOnclick = true;

    public void Init(int treasureId)
    {
        id = SingletonBase<TreasureProbabilityData>.Instance.GetPropType(treasureId);
        rewardIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TreasureProbabilityData>.Instance.GetIconName(treasureId));
        rewardIcon.SetNativeSize();
        type = SingletonBase<PropTypeData>.Instance.GetPropType(id);
        rewardPropCount = SingletonBase<TreasureProbabilityData>.Instance.GetCount(treasureId);

        rewardCount.text = "+" + rewardPropCount.ToString();

        propIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(id));
        upgradeIcon.sprite = SpriteManager.Instance.GetSpriteByName(GetUpgradePropName());
        upgradeIcon.SetNativeSize();

        // Read before Show adds the reward, so the label starts at the old count and can animate
        // up to the new total.
        currentPropCount = SingletonBase<PlayerData>.Instance.GetPropNum(type);
        propCount.text = currentPropCount.ToString();


        // Start position and zero scale keep the card, its entry icon and its badge invisible
        // until Show; OpenNext restores the same position and scale.
        transform.localPosition = new Vector3(-136, 104, 0);
        transform.localScale = Vector3.zero;
        upgradeObj.transform.localScale = Vector3.zero;
        propEntryObj.transform.localScale = Vector3.zero;
    }

    private string GetUpgradePropName()
    {

        // The four upgradeable types get a fixed upgrade sprite; any other type falls back to its
        // regular prop icon.
        switch (type)
        {
            //飞机
            case PropType.Aircraft:
                return "icon_prop_fly";
            //双倍
            case PropType.DoubleEnergy:
                return "icon_prop_doubleenergy";
            //护盾
            case PropType.Shield:
                return "icon_prop_shield";
            //磁铁
            case PropType.Magnet:
                return "icon_prop_magnet";
            default:
                return SingletonBase<PropTypeData>.Instance.GetPropIconName(id);
        }
    }

    public void Show()
    {
        // The card starts turned 90 degrees about Z and unwinds to zero while it scales up and
        // rises to (0, 500, 0), all over 0.3 s.
        transform.localEulerAngles = Vector3.forward * 90;
        transform.DOLocalRotate(Vector3.zero, 0.3f).SetId("PropCountChange").SetEase(Ease.OutCirc);
        transform.DOScale(Vector3.one, 0.3f).SetId("PropCountChange").SetEase(Ease.OutBack);
        // Only the move tween triggers PropCountChange, so the count-up starts when the card
        // lands.
        transform.DOLocalMove(new Vector3(0, 500, 0), 0.3f).OnComplete(PropCountChange).SetId("PropCountChange");

        // The reward is credited and saved at once, before any animation ends, so killing or
        // skipping the tweens does not affect the stored count.
        SingletonBase<PlayerData>.Instance.AddPropNum(type, rewardPropCount);
        SingletonBase<PlayerData>.Instance.SaveData();


        AudioManager.Instance.PlaySound(SoundName.OpenTreasureGetProp);
    }

    /// <summary>
    /// 道具数量增加功能实现
    /// </summary>
    private void PropCountChange()
    {
        // For example, 5 owned plus a reward of 3 gives num 8, and the tween steps
        // currentPropCount from 5 to 8 over 0.2 s, rewriting the label on each update.
        int num = currentPropCount + rewardPropCount;

        // The order is: pop the entry icon in 0.2 s, wait 0.1 s, count up, then check for an
        // upgrade with a 0.3 s badge pop.
        var seq = DOTween.Sequence();
        seq.Append(propEntryObj.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear));
        seq.AppendInterval(0.1f);
        seq.Append(DOTween.To(() => currentPropCount, x => currentPropCount = x, num, 0.2f).OnUpdate(
            () =>
            {
                propCount.text = currentPropCount.ToString();
            }).
            OnComplete(
                () =>
                {
                    CheckPropUpgrade(0.3f);
                }
                ));
        // The shared id lets GetOnClick find and kill this sequence together with the Show tweens.
        seq.SetId("PropCountChange");
        seq.Play();
    }

    /// <summary>
    /// 跳过动画结束本次数值直接刷新
    /// </summary>
    private void EndOfPropCountChange()
    {
        // Finishing path after a kill: rotation snaps to zero and the remaining steps run as 0.1 s
        // tweens that carry no id.
        transform.localEulerAngles = Vector3.zero;
        transform.DOScale(Vector3.one, 0.1f);
        transform.DOLocalMove(new Vector3(0, 500, 0), 0.1f);
        propEntryObj.transform.DOScale(Vector3.one, 0.1f);
        int num = currentPropCount + rewardPropCount;
        // Counts up from whatever value currentPropCount held when the chain was killed, then runs
        // the upgrade check with a 0.1 s pop.
        DOTween.To(() => currentPropCount, x => currentPropCount = x, num, 0.1f).OnUpdate(
    () =>
    {
        propCount.text = currentPropCount.ToString();
    }).
    OnComplete(
        () =>
        {
            CheckPropUpgrade(0.1f);
        }
        );
    }

    private void CheckPropUpgrade(float time)
    {
        // Each upgradeable type maps to an index from 0 to 3, and index + 1 is passed to
        // BottomParts; for example, Shield gives 1 and asks about 2. Other types return without
        // touching the badge.
        int id = 0;
        switch (type)
        {
            case PropType.Aircraft:
                id = 2;
                break;
            case PropType.DoubleEnergy:
                id = 3;
                break;
            case PropType.Magnet:
                id = 0;
                break;
            case PropType.Shield:
                id = 1;
                break;
            default:
                return;
        }
        if (BottomParts.Instance.CheckPropUpgradeById(id + 1))
        {
            // On an upgrade the entry icon is hidden and the badge grows from zero over the given
            // time with an overshoot ease.
            propEntryObj.transform.localScale = Vector3.zero;
            upgradeObj.transform.localScale = Vector3.zero;
            upgradeObj.transform.DOScale(Vector3.one, time).SetEase(Ease.OutBack);
        }
    }

    public void GetOnClick()
    {
        if (!isCanOnclick)
            return;
        // If a PropCountChange tween is still running, all such tweens are killed and the card
        // jumps to its end state. OpenNext then waits 0.3 s so the 0.1 s finishing tweens can
        // play, and clicks are ignored meanwhile.
        if (DOTween.IsTweening("PropCountChange"))
        {
            DOTween.Kill("PropCountChange");
            EndOfPropCountChange();
            isCanOnclick = false;
            // Invoke finds the method by its string name, so renaming OpenNext breaks this call
            // without a compile error.
            Invoke("OpenNext", 0.3f);
        }
        else
        {
            OpenNext();
        }
    }

    private void OpenNext()
    {
        isCanOnclick = true;
        transform.localScale = Vector3.zero;
        transform.localPosition = new Vector3(-136, 104, 0);
        // Only one panel is called back, and TreasureWinningPanel takes priority when both are
        // active.
        if (TreasureWinningPanel.Instance.gameObject.activeInHierarchy)
        {
            TreasureWinningPanel.Instance.OpenTreaSureCallBack();
        }
        else if (MainTreasureWinningPanel.Instance.gameObject.activeInHierarchy)
        {
            MainTreasureWinningPanel.Instance.OpenTreaSureCallBack();
        }
    }


}
