/*
 * Shows the upgrade dialog for one wing or plane item and spends keys to raise its level. SetData
 * reads name, icon, stored level, cost and effect values from the matching data table and
 * PlayerData, draws them, and caches level, cost and the level array in fields. UpgradeClick
 * relies on those fields, so SetData must run first. After paying, UpgradeClick stores the new
 * level, calls SetData again to redraw and refreshes EquipmentPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备升级面板
/// </summary>
public class EquipUpgradePanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel and null until then.
    /// </summary>
    public static EquipUpgradePanel Instance = null;
    public int id;
    public EquipType equipType;
    public Text title; // 装备名称
    public Text costTxt; // 升级消耗
    public Image iconImg; // 装备Icon
    public Text equipEffectTxt; // 装备效果介绍
    public Text linkEffectTxt; // 连锁效果
    public Text upgradeTxt; // 升级提升属性
    public Transform starContainer; // 星星容器
    public GameObject upgradeBtnGo; // 升级按钮
    public Image btnImg; // 消费类型显示图片

    private const int MaxLevel = 5; // 满级
    /// <summary>
    /// Ids start at 1, so id 3 maps to index 2 of the level array.
    /// </summary>
    private int arrIndex;
    /// <summary>
    /// UpgradeClick writes the new level into this array and saves it joined with '|'.
    /// </summary>
    private int[] lvlArr;
    private int level;
    private int cost;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
    }

    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();
    }

    /// <summary>
    /// 传入升级装备id
    /// </summary>
    /// <param name="id"></param>
    public void SetData(int id, EquipType equipType)
    {
        this.id = id;
        this.equipType = equipType;

        // 名称
        var txt = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetName(id) : SingletonBase<EquipPlaneData>.Instance.GetName(id);
        title.text = txt;

        // icon
        var icon = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetImg(id) : SingletonBase<EquipPlaneData>.Instance.GetImg(id);
        iconImg.sprite = SpriteManager.Instance.GetSpriteByName(icon);
        iconImg.SetNativeSize();

        // 星星等级
        arrIndex = id - 1;
        lvlArr = equipType == EquipType.Wing ? SingletonBase<PlayerData>.Instance.GetWingLevel() : SingletonBase<PlayerData>.Instance.GetPlaneLevel();
        level = lvlArr[arrIndex];
        // The container needs at least MaxLevel children; at level 2 children 0 and 1 are shown
        // and the rest hidden.
        for (int i = 0; i < MaxLevel; i++)
        {
            if (i < level)
            {
                starContainer.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                starContainer.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 满级
        var isMax = level >= MaxLevel;
        // At MaxLevel the cost, the button and the next-level text are hidden.
        costTxt.gameObject.SetActive(!isMax);
        upgradeBtnGo.SetActive(!isMax);
        upgradeTxt.gameObject.SetActive(!isMax);

        // 升级消耗
        cost = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetCost(id) : SingletonBase<EquipPlaneData>.Instance.GetCost(id);
        // The price scales with the next level: a base of 100 at level 2 gives 100 × 3 = 300 keys.
        cost = cost * (level + 1);
        costTxt.text = string.Format("{0}/{1}", SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key), cost);

        // 升级消费 货币数量是否足够
        var btnName = "btn_blue"; //  "btn_yellow" 有足够
        // Only the sprite changes here, yellow when the keys are enough; UpgradeClick repeats the
        // check.
        if (cost <= SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key))
        {
            btnName = "btn_yellow";
        }
        btnImg.sprite = SpriteManager.Instance.GetSpriteByName(btnName);

        // 装备效果 升级会对应增加的效果
        var equipEffect = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetDesc(id) : SingletonBase<EquipPlaneData>.Instance.GetDesc(id);
        // Wings read the base from GetPropValue and planes from GetBaseValue. The shown effect is
        // the base plus one step per level, e.g. base 10, step 5 and level 2 give 20.
        var baseValue = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetPropValue(id) : SingletonBase<EquipPlaneData>.Instance.GetBaseValue(id);
        var upValue = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetPropUp(id) : SingletonBase<EquipPlaneData>.Instance.GetPropUp(id);
        var value = baseValue + (level * upValue);
        equipEffectTxt.text = string.Format(equipEffect, value);

        // 升级下一级增加效果
        var upDescStr = equipType == EquipType.Wing ? "下一级  +{0}%" : "下一级  +{0}s";
        // The step is shown as a percent for wings and as seconds for planes.
        upgradeTxt.text = string.Format(upDescStr, upValue);

        // 连锁效果
        var linkEffect = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetLinkEffect(id) : SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(id);
        Debug.Log(linkEffect);
        // Spaces become line breaks.
        linkEffectTxt.text = linkEffect.Replace(' ', '\n');
    }

    /// <summary>
    /// 升级按钮点击
    /// </summary>
    public void UpgradeClick()
    {
        // When keys are short, this panel closes first. A key offer then opens if fewer than 10
        // key ads were watched and the getKey switch is on; otherwise the shop opens unless
        // freeGet is set.
        if (cost > SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key))
        {
            CloseClick();
            //完成视频数不为10且应该显示kye
            if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10 && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getKey))
            {
                PropNotEnoughPanel.Instance.InitData(PropType.Key);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
            }
            else if (!BuildSetting.Instance.freeGet)
            {
                UIManager.Instance.ShowPanel(PanelType.ShopPanel);
            }
            return;
        }


        // Keys are taken first; the updated array is then joined with '|' and saved for the
        // matching type.
        SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, cost);
        level++;
        lvlArr[arrIndex] = level;
        string lvlArrStr = ConvertTool.AnyTypeArrayToString<int>(lvlArr, "|");

        if (equipType == EquipType.Wing)
        {
            SingletonBase<PlayerData>.Instance.SetWingLevel(lvlArrStr);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.upgrade_chibang, "name", title.text + level);
        }
        else
        {
            SingletonBase<PlayerData>.Instance.SetPlaneLevel(lvlArrStr);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.upgrade_liaoji, "name", title.text + level);
        }
        // Redraws for the new level and recomputes the cost for the next click.
        SetData(id, equipType);
        SceneParticleController.Instance.PlayParticle("UI_UpLvl", iconImg.transform.position, 1.5f);
        EquipmentPanel.Instance.Refresh();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.UpgradeEquipment);
    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    public void CloseClick()
    {
        UIManager.Instance.HidePanel(PanelType.EquipUpgradePanel);
    }
}
