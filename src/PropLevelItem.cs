/*
 * Runs one property-upgrade row of the character detail screen, bound to a model id and a property
 * index from 0 to 3. Init caches the 15 progress-bar images once, sizes the bar to the property's
 * max level, reads the owned count of the upgrade currency and subscribes to that count's change
 * event. UpdateData reads the current level, duration, bar cells and next upgrade cost, and
 * CheckUpgradeTip colours the button by affordability. OnClick pays and upgrades, or opens a
 * prop-shortage panel or gift offer. The ad button, placed by CharacterDetailPanel, upgrades for
 * free after a successful advertisement.
 */
using UnityEngine;
using UnityEngine.UI;
using VertexEffects;

public class PropLevelItem : MonoBehaviour
{
    /// <summary>
    /// 道具描述文本
    /// </summary>
    public Text Desc;
    public Text PropTimeText;
    public RectTransform upgradeBg;
    public Text currentPropCountText;
    public Text upgradePropCostText;
    public Text hintNumberText;
    public Text hintText;
    public Text adHintText;
    public GameObject upgradeBtnObj;
    public GameObject advertiseBtnObj;
    public GameObject maxLevelObj;
    public GameObject hintObj;
    public RectTransform progressBgParent;
    public RectTransform progressParent;
    public Image upgradeBtnImage;
    /// <summary>
    /// 道具数量文本颜色
    /// </summary>
    public CircleOutline currentPropCountTextColor;
    public CircleOutline upgradePropCostTextColor;
    /// <summary>
    /// 进度条数组
    /// </summary>
    private Image[] progressArray = new Image[15];
    /// <summary>
    /// Durations computed by UpdateData. Only the field matching propIndex is written on each call.
    /// </summary>
    public float magnetTime;
    public float protectShieldTime;
    public float aircraftTime;
    public float doubleCoinTime;
    /// <summary>
    /// 最大强化等级
    /// </summary>
    [HideInInspector]
    public int maxLevel;
    //当前道具等级
    [HideInInspector]
    public int currentLevel;
    //当前道具数量
    [HideInInspector]
    public int currentPropCount;
    /// <summary>
    /// 升级道具数量
    /// </summary>
    [HideInInspector]
    public int upgradePropCost;
    /// <summary>
    /// 当前超人ID
    /// </summary>
    [HideInInspector]
    public int selectModelId;
    /// <summary>
    /// 属性编号
    /// </summary>
    [HideInInspector]
    public int propIndex;
    private Animator upgradeBtnAnim;
    /// <summary>
    /// The first Init call does the child lookups and sets the description text. Later calls skip
    /// this, so Desc keeps the text for the first index passed.
    /// </summary>
    private bool isInit=false;
    /// <summary>
    /// 要升级的道具类型
    /// </summary>
    private PropType upgradeCostType;
    public Sprite maxlevelImage;
    public Sprite normalLevelImage;
    /// <summary>
    /// modelId is a slot's stored state. For a locked slot (level 0) the next id is used, matching
    /// the id the panel shows.
    /// </summary>
    public void Init(int modelId,int index)
    {
        if (!isInit)
        {
            isInit = true;
            for (int i=0;i < 15;++i)
            {
                progressArray[i] = progressParent.GetChild(i).GetComponent<Image>();
            }
            upgradeBtnAnim = upgradeBtnObj.GetComponent<Animator>();
            Desc.text = PropUpgradeData.Instance.GetDesc(index+1);
        }
        if (Util.GetUnitLevel(modelId) == 0)
        {
            ++modelId;
        }
        selectModelId = modelId;
        propIndex = index;
        maxLevel =ModelData.Instance.GetPropMaxLevel(selectModelId,propIndex);
        // The background width grows 18 per level above 5, with a fixed height of 60. For example,
        // maxLevel 8 gives 133 + 54 = 187, and maxLevel 5 gives 133.
        upgradeBg.sizeDelta = new Vector2(
            133+18*(maxLevel-5),60);
        // Marks the last cell with the max-level sprite. UpdateData resets the cells below it to
        // the normal sprite and hides cells at or beyond maxLevel.
        progressArray[maxLevel - 1].sprite = maxlevelImage;
        //获取要升级的道具类型
        upgradeCostType = PropTypeData.Instance.GetPropType(PropUpgradeData.Instance.GetPropTypeId(propIndex + 1));
        //获取当前道具数量
        currentPropCount = PlayerData.Instance.GetPropNum(upgradeCostType);
        hintNumberText.text = currentPropCount.ToString()+"个";
        currentPropCountText.text= currentPropCount.ToString() +" /";
        // Subscribes to the count event for the current propIndex. isAddDelegate keeps repeated
        // Init calls from subscribing twice until OnDisable clears it.
        AddDelegate();
        UpdateData();
        // Each Init ends with the ad button hidden. CharacterDetailPanel places it again after all
        // rows are initialised.
        SetAdvertiseBtn(false);
    }
    void OnDisable()
    {
        DeleteDelegate();
    }
    void AddDelegate()
    {
        if(isAddDelegate)
        {
            return;
        }
        isAddDelegate = true;
       switch (propIndex)
        {
            case 0:
                PlayerData.Instance.MagnetChangeEvent += CurrentPropCountChange;
                break;
            case 1:
                PlayerData.Instance.ShieldChangeEvent +=CurrentPropCountChange;
                break;
            case 2:
                PlayerData.Instance.CloakChangeEvent += CurrentPropCountChange;
                break;
            case 3:
                PlayerData.Instance.DoubleEnergyChangeEvent += CurrentPropCountChange;
                break;
        }
    }
     bool isAddDelegate = false;
    /// <summary>
    /// Clears the flag first, so the next AddDelegate call subscribes again. It unsubscribes from
    /// the event matching propIndex at the time of the call.
    /// </summary>
    void DeleteDelegate()
    {
        isAddDelegate = false;
        switch (propIndex)
        {
            case 0:
                PlayerData.Instance.MagnetChangeEvent -= CurrentPropCountChange;
                break;
            case 1:
                PlayerData.Instance.ShieldChangeEvent -= CurrentPropCountChange;
                break;
            case 2:
                PlayerData.Instance.CloakChangeEvent -= CurrentPropCountChange;
                break;
            case 3:
                PlayerData.Instance.DoubleEnergyChangeEvent -= CurrentPropCountChange;
                break;
        }
    }
    /// <summary>
    /// 当前道具数量改变
    /// </summary>
    /// <param name="num"></param>
    private void CurrentPropCountChange(int num)
    {
        currentPropCount = num;
        hintNumberText.text = currentPropCount.ToString() + "个";
        currentPropCountText.text = currentPropCount.ToString() + " /";
        CheckUpgradeTip();
    }
    /// <summary>
    /// 检查升级提示
    /// </summary>
    private void CheckUpgradeTip()
    {
        if (currentLevel < maxLevel)
        {
            if (currentPropCount >= upgradePropCost)
            {
                upgradeBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn_yellow");
                upgradePropCostTextColor.effectColor = new Color(158, 92, 9, 128) / 255;
                currentPropCountTextColor.effectColor = new Color(158, 92, 9, 128) / 255;
            }
            else
            {
                upgradeBtnImage.sprite = SpriteManager.Instance.GetSpriteByName("btn_blue");
                upgradePropCostTextColor.effectColor = new Color(18, 91, 183, 128) / 255;
                currentPropCountTextColor.effectColor = new Color(18, 91, 183, 128) / 255; ;
            }
        }
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    private void UpdateData()
    {
        //获取当前道具的等级
        currentLevel =PlayerData.Instance.GetCharacterPopLevel(selectModelId,  propIndex);
        if (currentLevel > maxLevel)
        {
            currentLevel = maxLevel;
            PlayerData.Instance.SetCharacterPopLevel(selectModelId,propIndex,currentLevel);
        }
        int[] curProps = PlayerData.Instance.GetCharacterPopLevel(selectModelId);
        switch (propIndex)
        {
            case 0:
                magnetTime = PropUpgradeData.Instance.GetPropTimeByLv(1, curProps[0]);
                PropTimeText.text = ": " + magnetTime.ToString() + "s";
                break;
            case 1:
                protectShieldTime = PropUpgradeData.Instance.GetPropTimeByLv(2, curProps[1]);
                PropTimeText.text = ": " + protectShieldTime.ToString() + "s";
                break;
            case 2:
                aircraftTime = PropUpgradeData.Instance.GetPropTimeByLv(3, curProps[2]);
                PropTimeText.text = ": " + aircraftTime.ToString() + "s";
                break;
            case 3:
                doubleCoinTime = PropUpgradeData.Instance.GetPropTimeByLv(4, curProps[3]);
                PropTimeText.text = ": " + doubleCoinTime.ToString() + "s";
                break;
            default:
                break;
        }
        //设置进度条
        for (int i = 0; i < 15; ++i)
        {
            if (i < currentLevel && i < maxLevel)
            {
                progressArray[i].gameObject.SetActive(true);
            }
            else
            {
                progressArray[i].gameObject.SetActive(false);
            }
            if (i < maxLevel - 1)
            {
                progressArray[i].sprite = normalLevelImage;
            }
        }
        // At max level the upgrade button and hint give way to the max marker, and no new cost is
        // read.
        if (currentLevel >= maxLevel)
        {
            upgradeBtnObj.SetActive(false);
            hintObj.SetActive(false);
            maxLevelObj.SetActive(true);
        }
        else
        {      //设置升级图标
            upgradeBtnObj.SetActive(true);
            hintObj.SetActive(true);
            maxLevelObj.SetActive(false);
            upgradePropCost = PropUpgradeData.Instance.GetPropUpgradeCost(propIndex+1,currentLevel);
            upgradePropCostText.text = upgradePropCost.ToString();
        }
        CheckUpgradeTip();
    }
    /// <summary>
    /// 进度条按钮点击
    /// </summary>
    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (currentPropCount >= upgradePropCost)
        {
            AudioManager.Instance.PlaySound(SoundName.PropUpgrade);
            PlayerData.Instance.ReducePropNum(upgradeCostType, upgradePropCost);
            //直接升级
            UpgradeProp();
        }
        else
        {
            if(PlayerData.Instance.GetWatchAdCount(upgradeCostType)<10&& GetAdSwitchByCostType(upgradeCostType))
            {
                //弹出道具不足界面，继续通过广告获取
                PropNotEnoughPanel.Instance.InitData(upgradeCostType);
                UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
            }
            else
            {
                PropNotEnoughGift.Instance.ShowGift(PayType.UpgradeGift);
            }
        }
    }
    /// <summary>
    /// 升级道具
    /// </summary>
    private void UpgradeProp()
    {
        //升级角色的道具等级
        PlayerData.Instance.SetCharacterPopLevel(selectModelId, propIndex, currentLevel + 1);
        //保存
        PlayerData.Instance.SaveData();
        //更新模型的特效
        CharacterShowManager.Instance.ShowCurRolePropUpgrade();
        //刷新数据
        UpdateData();
        //播放特效
        CharacterShowManager.Instance.ShowCurRolePropUpgradeParticle();
        //收集玩家升级道具的事件
        CollectInfoEvent.SendEvent(
        CollectInfoEvent.EventType.Player_Upgrade,
        new string[]
        {
            "State"+(CharacterShowManager.Instance.curSelectedIndex+1).ToString(),
            (propIndex+1)+"_"+(currentLevel+1),
            "升级"+ModelData.Instance.GetName((CharacterShowManager.Instance.curSelectedIndex+1)*100+1),
            PropUpgradeData.Instance.GetDesc(propIndex+1)+"_"+(currentLevel+1),
        });
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.UpgradeCharacter);
    }

    /// <summary>
    /// 设置广告按钮的显隐
    /// </summary>
    public void SetAdvertiseBtn(bool isShow)
    {
        advertiseBtnObj.SetActive(isShow);
        adHintText.gameObject.SetActive(isShow);
        hintText.gameObject.SetActive(!isShow);
        hintNumberText.gameObject.SetActive(!isShow);
        if (currentLevel < maxLevel)
        {
            upgradeBtnObj.SetActive(!isShow);
        }
    }
    /// <summary>
    /// 广告按钮点击
    /// </summary>
    public void AdvertiseBtnOnClick()
    {
        MonoSingletonBase<AdvertisementControl>.Instance.ShowAdvertisement(
          AdvertisementData.SwitchType.role, AdvertiseFinish);
        CollectInfoEvent.SendAdEvent(CollectInfoEvent.EventType.AD_Player_Upgrade, AdEventType.Click, new string[]
                {
            "role",CharacterDetailPanel.Instance.selectModeIndex.ToString(),
            "prop",(propIndex+1).ToString(),
            "超人名字",ModelData.Instance.GetName(CharacterDetailPanel.Instance.selectModeIndex*100+1),
            "升级属性",PropUpgradeData.Instance.GetDesc(propIndex+1)
                });
    }
    /// <summary>
    /// 广告观看回调
    /// </summary>
    void AdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        SetAdvertiseBtn(false);
        CharacterDetailPanel.Instance.preAdvertisePropLevelItem = null;
        UpgradeProp();
    }
    /// <summary>
    /// Maps the four currency types to their ad switches. Any other type returns false, which sends
    /// OnClick to the gift offer.
    /// </summary>
    private bool GetAdSwitchByCostType(PropType costType)
    {
        switch (costType)
        {
            case PropType.Shield:
                return MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getShield);
            case PropType.Magnet:
                return MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getMagnet);
            case PropType.DoubleEnergy:
                return MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getDoubleEnergy);
            case PropType.Aircraft:
                return MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.getAircraft);
        }
        return false;
    }
}
