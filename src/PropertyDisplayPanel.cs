/*
 * Shows the player's energy, key and crystal counts in a shared header that is reparented onto the
 * canvas of whichever panel hosts it. On show it reads the current counts and subscribes to
 * PlayerData's change events, and each change tweens the displayed number to the new total over
 * 0.5 seconds. HidePanel unsubscribes, cancels pending invokes and hides both fly icons. Two icon
 * slots let a reward image fly from its source to the matching counter, and each slot restarts its
 * own tween when reused.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropertyDisplayPanel : PanelBase
{
    public static PropertyDisplayPanel Instance;

    public GameObject shopBtnObj;
    public Text energyCountText; //能量石数量
    public Text keyCountText;  //钥匙数量
    public Text crystalCountText; //晶石
    private int energyCount;
    private int keyCount;
    private int crystalCount;
    public Image Icon1;
    public Image Icon2;
    /// <summary>
    /// Local target positions for the fly icons, one per counter; a PropType missing here makes the
    /// indexer in the SetIcon effects throw KeyNotFoundException.
    /// </summary>
    private Dictionary<PropType, Vector3> posDict = new Dictionary<PropType, Vector3>{
        { PropType.Energy,new Vector3(-338f,606.8f) },
        { PropType.Crystal,new Vector3(-338f,559f) },
        { PropType.Key, new Vector3(-338f,509f) }
    };

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // The shop button is hidden when freeGet is set.
        shopBtnObj.SetActive(!BuildSetting.Instance.freeGet);
    }

    /// <summary>
    /// Panel types not listed leave the parent unchanged.
    /// </summary>
    public void ChangeParent(PanelType type)
    {
        switch (type)
        {
            case PanelType.MaininterfacePanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                break;
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.TreasurePanel:
            case PanelType.EquipmentPanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                break;
            case PanelType.ShopPanel:
                transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                break;
        }
    }

    private void ChangekeyCount(int num)
    {
        // Tweens the int field from its current value to the new total; going from 100 to 160 over
        // 0.5 s, UpdateKeyCount writes each intermediate whole number to the label.
        DOTween.To(() => keyCount, (x) => keyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }

    private void UpdateKeyCount()
    {
        keyCountText.text = keyCount.ToString();
    }

    private void ChangeEnergy(int num)
    {
        DOTween.To(() => energyCount, (x) => energyCount = x, num, 0.5f).OnUpdate(UpdateEnergy);
    }

    private void UpdateEnergy()
    {
        energyCountText.text = energyCount.ToString();
    }

    private void ChangeCrystal(int num)
    {
        DOTween.To(() => crystalCount, (x) => crystalCount = x, num, 0.5f).OnUpdate(UpdateCrystal);
    }

    private void UpdateCrystal()
    {
        crystalCountText.text = crystalCount.ToString();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Counts are read fresh on each show, so changes made while hidden (when no handler was
        // subscribed) appear at once without animating.
        keyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        energyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy);
        crystalCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Crystal);
        keyCountText.text = keyCount.ToString();
        energyCountText.text = energyCount.ToString();
        crystalCountText.text = crystalCount.ToString();
        // Subscribed here and removed in HidePanel; a second show without a hide in between would
        // add each handler twice.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;
        SingletonBase<PlayerData>.Instance.EnergyChangeEvent += ChangeEnergy;
        SingletonBase<PlayerData>.Instance.CrystalChangeEvent += ChangeCrystal;
    }

    public override void HidePanel()
    {
        base.HidePanel();
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        SingletonBase<PlayerData>.Instance.EnergyChangeEvent -= ChangeEnergy;
        SingletonBase<PlayerData>.Instance.CrystalChangeEvent -= ChangeCrystal;
        // CancelInvoke drops any pending Icon1EffectEnd or Icon2EffectEnd, so both are then called
        // directly to hide the icons.
        CancelInvoke();
        Icon1EffectEnd();
        Icon2EffectEnd();
    }

    public void ShopOnClick()
    {
        // Shrinks the shop button to 90% as click feedback.
        shopBtnObj.transform.localScale = Vector3.one * 0.9f;
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        // During the HomeStartHand guide step, tells the shop to show its hand hint and ends that
        // step here.
        if (SingletonMonoBehaviour<UIGuide>.Instance.curGuideStep == GuideStep.HomeStartHand)
        {
            ShopPanel.Instance.isShowHand = true;
            SingletonMonoBehaviour<UIGuide>.Instance.Hide(GuideStep.HomeStartHand);
        }
    }

    public void SetIcon1Effect(Image icon, PropType pt)
    {
        Icon1.sprite = icon.sprite;
        // Kills any running move on this icon so a reused slot starts over from the new source.
        Icon1.transform.DOKill();
        Icon1.gameObject.SetActive(true);
        Icon1.transform.position = Icon1.transform.parent.InverseTransformPoint(icon.transform.position);
        Icon1.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
        // Waits 0.4 s, moves for 1.4 s, then hides 0.4 s later, about 2.2 s from call to hide.
        Icon1.transform.DOLocalMove(posDict[pt], 1.4f).SetDelay(0.4f).OnComplete(() =>
        {
            Invoke("Icon1EffectEnd", 0.4f);
        });
    }

    private void Icon1EffectEnd()
    {
        Icon1.gameObject.SetActive(false);
    }

    public void SetIcon2Effect(Image icon, PropType pt)
    {
        // Same flow as SetIcon1Effect but on the second slot, so two rewards can fly at the same
        // time.
        Icon2.sprite = icon.sprite;
        Icon2.transform.DOKill();
        Icon2.gameObject.SetActive(true);
        Icon2.transform.position = Icon2.transform.parent.InverseTransformPoint(icon.transform.position);
        Icon2.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
        Icon2.transform.DOLocalMove(posDict[pt], 1.4f).SetDelay(0.4f).OnComplete(() =>
        {
            Invoke("Icon2EffectEnd", 0.4f);
        });
    }

    private void Icon2EffectEnd()
    {
        Icon2.gameObject.SetActive(false);
    }
}
