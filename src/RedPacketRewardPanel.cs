/*
 * Presents a prop reward with a staged reveal and grants it when the player taps. SetData stores
 * the prop type and count and fills the icon and label; the grant uses those stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedPacketRewardPanel : PanelBase
{
    public Image iconImage;
    public Text countText;
    public GameObject buttonContainer;

    private PropType propType;
    private int propCount;

    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        iconImage.transform.gameObject.SetActive(false);
        buttonContainer.SetActive(false);
        // Icon and button start hidden; the particle plays at 0.6 s, then the icon and button
        // appear with their tweens at 0.8 s.
        Invoke("ShowParticle", 0.6f);
        Invoke("ShowIconImage", 0.8f);
        Invoke("ShowButton", 0.8f);

    }
    public override void HidePanel()
    {
        base.HidePanel();
    }

    public override void Back()
    {
        base.Back();
        OnClick();
    }

    public void SetData(PropType type, int count)
    {
        string iconName = SingletonBase<PropTypeData>.Instance.GetPropIconName((int)type);

        iconImage.sprite = SpriteManager.Instance.GetSpriteByName(iconName);
        countText.text = count.ToString();
        propType = type;
        propCount = count;
    }



    #region UI事件
  
    public void OnClick()
    {
        UIManager.Instance.HidePanel(PanelType.RedPacketRewardPanel);
        // Adds the values from the last SetData; without one, the count is 0.
        SingletonBase<PlayerData>.Instance.AddPropNum(propType, propCount);

        RedPacketTimeCtl.Instance.ShowTime();
    }
    #endregion


    /// <summary>
    /// Assigned in InitPanel, so it is null until then.
    /// </summary>
    public static RedPacketRewardPanel Instance = null;
    public ParticleSystem particle;

    private void ShowParticle()
    {
        particle.Play();
    }

    private void ShowIconImage()
    {
        iconImage.transform.gameObject.SetActive(true);
        iconImage.GetComponent<UIDotweenEffect>().DotweenEffectPlay(null);
    }
    private void ShowButton()
    {
        buttonContainer.SetActive(true);
        buttonContainer.GetComponent<UIDotweenEffect>().DotweenEffectPlay(null);
    }
}
