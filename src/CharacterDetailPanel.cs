/*
 * Drives the character detail screen, where the player browses five character slots, sees whether
 * each is locked, buyable, selectable or already chosen, and upgrades its properties.
 * characterStateArray holds one stored model id per slot. Util.GetModelLevel of that value tells
 * locked (0) from unlocked (1). selectModeIndex is the 1-based slot being shown, and selectModelId
 * is the id saved as the player's pick. InitPanel loads this state, then ShowPanel calls
 * ShowCharacterDetail, which sets the visible buttons and reinitialises every PropLevelItem row.
 * SetAdvertiseItem then decides which single row, if any, shows an advertisement upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CharacterDetailPanel : PanelBase, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Assigned in InitPanel. PropLevelItem reads selectModeIndex and clears
    /// preAdvertisePropLevelItem through this reference.
    /// </summary>
    public static CharacterDetailPanel Instance;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public GameObject goCloseBtn;
    /// <summary>
    /// 左切换按钮
    /// </summary>
    public GameObject goLeftbtn;
    /// <summary>
    /// 右切换按钮
    /// </summary>
    public GameObject goRightBtn;
    /// <summary>
    /// 已选择按钮
    /// </summary>
    public GameObject goSeletedBtn;
    /// <summary>
    /// 需解锁按钮
    /// </summary>
    public GameObject goUnlockBtn;
    /// <summary>
    /// 未选择按钮
    /// </summary>
    public GameObject goCanSelect;
    /// <summary>
    /// 可购买按钮
    /// </summary>
    public GameObject goBuyBtn;
    /// <summary>
    /// 主要道具升级遮罩
    /// </summary>
    public GameObject maskObj;
    public Text characterNameText;
    public Text unlockCharacterTipText;
    public Text buyCostText;
    public Image costIconImage;
    public Image unlockBtnImage;
    /// <summary>
    /// 当前角色名字
    /// </summary>
    private string characterName;
    /// <summary>
    /// 主要道具升级对象数组
    /// </summary>
    public PropLevelItem[] propLevelItemArray;
    /// <summary>
    /// 角色数量
    /// </summary>
    int characterCount;
    /// <summary>
    /// 所有角色的状态
    /// </summary>
    int[] characterStateArray;
    /// <summary>
    /// 当前游戏开始前选择的模式编号
    /// </summary>
    public int selectModeIndex;
    /// <summary>
    /// 当前选择模型的Id
    /// </summary>
    private int selectModelId;
    /// <summary>
    /// 按下的位置
    /// </summary>
    private Vector3 downPos;
    /// <summary>
    /// 弹起的位置
    /// </summary>
    private Vector3 upPos;
    /// <summary>
    /// 上一个广告道具
    /// </summary>
    public PropLevelItem preAdvertisePropLevelItem;
    /// <summary>
    /// Loads the saved state through InitData, so the panel already holds slot data before it is
    /// shown.
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        InitData();
        // Sets the shader property _IsAndroidPlatform to 1 on the unlock button image's material,
        // with no platform check.
        unlockBtnImage.material.SetFloat("_IsAndroidPlatform", 1);
    }
    /// <summary>
    /// selectModeIndex is derived from the saved model id, so the panel opens on the character the
    /// player already picked. characterCount is the number of slots that SetAdvertiseItem scans.
    /// </summary>
    void InitData()
    {
        //获取角色卡解锁/等级信息
        characterStateArray = PlayerData.Instance.GetCharacterState();
        //获取选择的角色编号
        selectModelId = PlayerData.Instance.GetSelectedModel();
        selectModeIndex = Util.GetModelIndex(selectModelId);
        characterCount = characterStateArray.Length;
        maskObj.SetActive(false);
        SetPropUpgradePanel();
    }
    /// <summary>
    /// Each row gets the stored state of the shown slot (selectModeIndex - 1, since the index is
    /// 1-based) plus its own row index. SetAdvertiseItem has to run after the loop:
    /// PropLevelItem.Init ends by hiding its ad button, which would undo any placement made
    /// earlier.
    /// </summary>
    private void SetPropUpgradePanel()
    {
        for (int i = 0; i < propLevelItemArray.Length; ++i)
        {
            propLevelItemArray[i].Init(characterStateArray[selectModeIndex - 1], i);
        }
        SetAdvertiseItem();
    }
    /// <summary>
    /// 显示角色详细信息面板
    /// </summary>
    void ShowCharacterDetail()
    {
        // For a locked slot, the name, price and unlock tip come from the next id, stored value +
        // 1. PropLevelItem.Init makes the same +1 step for level 0.
        int curModelId;
        if (Util.GetModelLevel(characterStateArray[selectModeIndex - 1]) == 0)
        {
            curModelId = characterStateArray[selectModeIndex - 1] + 1;
        }
        else
        {
            curModelId = characterStateArray[selectModeIndex - 1];
        }
        characterName = ModelData.Instance.GetName(curModelId);
        characterNameText.text = characterName;
        //判断模型是否解锁
        switch (Util.GetModelLevel(characterStateArray[selectModeIndex - 1]))
        {
            case 0:
                // A locked character shows the buy button with a cost icon and amount if ModelData
                // marks it buyable, and the unlock button otherwise. Both branches raise the mask
                // and fill the unlock tip.
                bool isCanBuy= ModelData.Instance.GetIsCanBuy(curModelId);
                if (isCanBuy)
                {
                    //可购买
                    goUnlockBtn.SetActive(false);
                    goSeletedBtn.SetActive(false);
                    goCanSelect.SetActive(false);
                    goBuyBtn.SetActive(true);
                    maskObj.SetActive(true);
                    //购买消耗道具图标
                    string costIconName = PropTypeData.Instance.GetPropIconName(ModelData.Instance.GetCostPropId(curModelId));
                    costIconImage.sprite = SpriteManager.Instance.GetSpriteByName(costIconName);
                    buyCostText.text = ModelData.Instance.GetBuyCost(curModelId).ToString();
                    MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CharacterUnlockEnd);
                }
                else
                {
                    //需解锁
                    goUnlockBtn.SetActive(true);
                    goSeletedBtn.SetActive(false);
                    goCanSelect.SetActive(false);
                    goBuyBtn.SetActive(false);
                    maskObj.SetActive(true);
                    MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CharacterUnlockStart);
                }
                unlockCharacterTipText.text = ModelData.Instance.GetUnlockTip(curModelId);
                break;
            case 1:
                // An unlocked slot whose stored id equals the saved selection is the current pick,
                // so the selected badge replaces the select button.
                if (characterStateArray[selectModeIndex - 1] == selectModelId)
                {
                    //已经选择
                    goUnlockBtn.SetActive(false);
                    goSeletedBtn.SetActive(true);
                    goCanSelect.SetActive(false);
                    maskObj.SetActive(false);
                    goBuyBtn.SetActive(false);
                }
                else
                {
                    //可以选
                    goUnlockBtn.SetActive(false);
                    goSeletedBtn.SetActive(false);
                    goCanSelect.SetActive(true);
                    goBuyBtn.SetActive(false);
                    maskObj.SetActive(false);
                }
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CharacterUnlockEnd);
                break;
        }
        // The rows are refreshed after the buttons so they show the properties of the slot just
        // displayed.
        SetPropUpgradePanel();
    }
    /// <summary>
    /// The detail is built before base.ShowPanel, so the buttons are correct when the panel
    /// appears. An analytics event records the player's score multiple.
    /// </summary>
    public override void ShowPanel()
    {
        ShowCharacterDetail();
        MainBgController.Instance.ShowDetailPanel(selectModelId - 1);
        base.ShowPanel();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Player, new string[]
        {
            "Level",PlayerData.Instance.GetScoreMultiple().ToString()
        });
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CharacterStart);
    }
    /// <summary>
    /// The property-upgrade guide is shown only while PlayerData reports it as not yet done.
    /// </summary>
    public override void ShowPanelCallBack()
    {
        PropertyDisplayPanel.Instance.ShowPanel();
        base.ShowPanelCallBack();
        CharacterShowManager.Instance.ShowCurRoleJumpOut();
        //老玩家推荐道具升级引导
        if (!PlayerData.Instance.GetUIGuideCharacterUpgradeState())
        {
            UIGuide.Instance.Show(GuideStep.PropUpgrade);
        }
    }
    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        AutoGiftCheck.Instance.CharacterGift();
    }
    /// <summary>
    /// Resets selectModeIndex to the saved pick, so a slot the player only browsed to is not where
    /// the panel reopens. The ranking guide follows only once the upgrade guide is done and the
    /// ranking guide is not.
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        selectModeIndex = Util.GetModelIndex(selectModelId);
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.CharacterEnd);
        if (!PlayerData.Instance.GetUIGuideRankingState() && PlayerData.Instance.GetUIGuideCharacterUpgradeState())
        {
            UIGuide.Instance.Show(GuideStep.Ranking);
        }
    }
    /// <summary>
    /// Routes the back action through the same path as the close button.
    /// </summary>
    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.CharacterDetailPanel);
        CharacterShowManager.Instance.Reset();
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }
    /// <summary>
    /// 选择角色
    /// </summary>
    public void SelectOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        goSeletedBtn.SetActive(true);
        goCanSelect.SetActive(false);
        selectModelId = characterStateArray[selectModeIndex - 1];
        PlayerData.Instance.SetSelectedModel(selectModelId);
        PlayerData.Instance.SaveData();
        //收集玩家选择的超人编号
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Player_Pick, new string[]{ "PlayerIndex", selectModeIndex.ToString()});
    }
    /// <summary>
    /// 购买角色
    /// </summary>
    public void BuyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        //当前的模型的Id
        int nowModelId = characterStateArray[selectModeIndex - 1] + 1;
        PropType costType = PropTypeData.Instance.GetPropType(ModelData.Instance.GetCostPropId(nowModelId));
        int buyCost = ModelData.Instance.GetBuyCost(nowModelId);
        if (buyCost <=PlayerData.Instance.GetPropNum(costType))
        {
            //可以购买
            //解锁英雄
            ++characterStateArray[selectModeIndex - 1];
            UnlockCharacter(nowModelId);
            goUnlockBtn.SetActive(false);
            goSeletedBtn.SetActive(false);
            goCanSelect.SetActive(true);
            goBuyBtn.SetActive(false);
            maskObj.SetActive(false);
            PlayerData.Instance.ReducePropNum(costType, buyCost);
            if (selectModeIndex == 4)
            {
                //第四关解锁
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Player_Unlock4, new string[]
                {
                    "Level",PlayerData.Instance.GetScoreMultiple().ToString()
                });
            }
            else if (selectModeIndex == 5)
            {
                //第五关解锁
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Player_Unlock5, new string[]
                {
                    "Level",PlayerData.Instance.GetScoreMultiple().ToString()
                });
            }
        }
        else
        {
            //不能购买
            PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey);
        }
    }
    /// <summary>
    /// 选择左边的角色
    /// </summary>
    public void LeftSwitchOnClick()
    {
        if (selectModeIndex ==1)
        {
            selectModeIndex = 5;
        }
        else
        {
            --selectModeIndex;
        }
        ShowCharacterDetail();
        CharacterShowManager.Instance.ShowPreCharacter(true);
    }
    /// <summary>
    /// 选择右边的角色
    /// </summary>
    public void RightSwitchOnClick()
    {
        if (selectModeIndex == 5)
        {
            selectModeIndex = 1;
        }
        else
        {
            ++selectModeIndex;
        }
        ShowCharacterDetail();
        CharacterShowManager.Instance.ShowNextCharacter(true);
    }
    /// <summary>
    /// 按下事件
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("AAAAA");
        downPos =Input.mousePosition;
    }
    /// <summary>
    /// 松手事件
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("BBBB");
        upPos = Input.mousePosition;
        //往右滑
        if (upPos.x - downPos.x > 30)
        {
            LeftSwitchOnClick();
        }
        //往左滑
        if (upPos.x - downPos.x < -30)
        {
            RightSwitchOnClick();
        }
    }
    /// <summary>
    /// 解锁角色
    /// </summary>
    public void UnlockCharacterByBuildUnit(int buildUnitIndex)
    {
        //是否全解锁
        bool isCanBuy = ModelData.Instance.GetIsCanBuy(characterStateArray[buildUnitIndex - 1] + 1);
        if (isCanBuy)
        {
            return;
        }
        //当前的模型的Id
        ++characterStateArray[buildUnitIndex - 1];
        UnlockCharacter(characterStateArray[buildUnitIndex - 1]);
    }
    /// <summary>
    /// 解锁角色
    /// </summary>
    private void UnlockCharacter(int modelId)
    {
        //保存
        PlayerData.Instance.SetCharacterState(modelId);
        PlayerData.Instance.SaveData();
    }
    /// <summary>
    /// 设置广告物品
    /// </summary>
    public bool SetAdvertiseItem()
    {
        if (preAdvertisePropLevelItem != null)
        {
            preAdvertisePropLevelItem.SetAdvertiseBtn(false);
            preAdvertisePropLevelItem = null;
        }
        if (!MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.role))
        {
            return false;
        }
        //当前角色当前属性等级所需最大值
        int nowModelId = 1;
        //当前属性编号
        int curUpdatePropIndex = -1;
        //当前角色编号
        int curModelIndex = 1;
        for (int i = 0; i < characterCount; ++i)
        {
            nowModelId = characterStateArray[i];
            if (Util.GetModelLevel(nowModelId) == 0)
            {
                continue;
            }
            curModelIndex = i + 1;
            curUpdatePropIndex = -1;
            int maxUpdatePropInt = 0;
            for (int propIndex = 0; propIndex < propLevelItemArray.Length; ++propIndex)
            {
                //当前等级
                int curPopLevel = PlayerData.Instance.GetCharacterPopLevel(nowModelId, propIndex);
                //最大等级
                int maxLevel = ModelData.Instance.GetPropMaxLevel(nowModelId, propIndex);
                if (curPopLevel >= maxLevel)
                {
                    continue;
                }
                int popLevelCost = PropUpgradeData.Instance.GetPropUpgradeCost(propIndex + 1, curPopLevel);
                if (popLevelCost > maxUpdatePropInt)
                {
                    maxUpdatePropInt = popLevelCost;
                    curUpdatePropIndex = propIndex;
                }
            }
            if (curUpdatePropIndex != -1)
            {
                break;
            }
        }
        // The rows only display the shown slot, so the button is placed only when the chosen slot
        // is the one on screen.
        if (curModelIndex == selectModeIndex && curUpdatePropIndex != -1)
        {
            propLevelItemArray[curUpdatePropIndex].SetAdvertiseBtn(true);
            preAdvertisePropLevelItem = propLevelItemArray[curUpdatePropIndex];
        }
        return preAdvertisePropLevelItem != null;
    }
}
