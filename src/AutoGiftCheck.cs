/*
 * Decides when automatic gift panels appear by counting how often the player reaches certain
 * screens and testing each count against a rule in AParameterCheck. CheckPopGift covers the main
 * interface, the game-end score panel and the C bag, and only returns the panels to show, leaving
 * display to its caller. CheckPointGift, CharacterGift, BuildingGift and TreasureGift open their
 * panel themselves through UIManager, using GetPanelTypeByPayCode to turn a stored pay code into a
 * panel. Every popup check does nothing when PayVersionType is ShenHe. All counters and the C bag
 * flag are fields of this singleton, and none of them is written to PlayerData here.
 */
using System.Collections.Generic;

public class AutoGiftCheck : SingletonBase<AutoGiftCheck>
{
    /// <summary>
    /// Rule for the A bag on main interface visits; -1 makes AParameterCheck pass on even visits
    /// (2, 4, 6, ...).
    /// </summary>
    int ABagTimes;

    /// <summary>
    /// Rule value 2: AParameterCheck passes when curTimes % 2 == 1, so on counts 1, 3, 5. It is
    /// used both for the pass bag on game-end visits and for check-point gifts.
    /// </summary>
    int PassBagTimes;

    /// <summary>
    /// Set once the C bag has been queued and never cleared here, so CheckPopGift offers the C bag
    /// at most once for the life of this instance.
    /// </summary>
    bool CBagState;
    /// <summary>
    /// Exact game-end visit counts on which the B bag is offered: only the 1st and 3rd, with no
    /// repeating rule.
    /// </summary>
    List<int> BBagList;
    public AutoGiftCheck()
    {
        ABagTimes = -1;
        PassBagTimes = 2;
        List<int> tList = new List<int>();
        tList.Add(1);
        tList.Add(3);
        BBagList = tList;
    }
    /// <summary>
    /// Counts CheckPopGift calls that get past the early exits while the main interface is current.
    /// It drives the month card, ChangXiang and A bag rules.
    /// </summary>
    private int _enterMaininterfaceTimes;
    /// <summary>
    /// 进入主界面的次数
    /// </summary>
    public int EnterMaininterfaceTimes
    {
        get
        {
            return _enterMaininterfaceTimes;
        }
        set
        {
            _enterMaininterfaceTimes = value;
        }
    }
    /// <summary>
    /// Counts game-end panel visits only while the B or pass bag is enabled and both UI guide
    /// states are true; other visits are not counted.
    /// </summary>
    private int _enterGameEndPanelTimes;
    /// <summary>
    /// 进入结束界面的次数
    /// </summary>
    public int EenterGameEndPanelTimes
    {
        get
        {
            return _enterGameEndPanelTimes;
        }
        set
        {
            _enterGameEndPanelTimes = value;
        }
    }
    /// <summary>
    /// Advanced only by CheckPointGift, and only while the check-point bag is enabled.
    /// </summary>
    private int _goThroughCheckPointTimes;
    /// <summary>
    /// 通过检测点的次数
    /// </summary>
    public int GoThroughCheckPointTimes
    {
        get
        {
            return _goThroughCheckPointTimes;
        }
        set
        {
            _goThroughCheckPointTimes = value;
        }
    }
    /// <summary>
    /// 获取当前需要弹出的礼包
    /// </summary>
    /// <returns>当前需要弹出的礼包</returns>
    public List<Dictionary<int, PanelType>> CheckPopGift()
    {
        // Returns null, not an empty list, for ShenHe or after a gift panel, so callers have to
        // handle both null and an empty list.
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            return null;
        }
        // IsGiftPanel returns false when the previous panel is one of the gift or shop panels, so
        // the method stops here and no counter advances.
        if (!IsGiftPanel())//如果上一个界面是礼包界面
        {
            return null;
        }
        // Each entry is a one-pair dictionary from a pay code (or the fixed key 11 or 12) to a
        // panel type. Entries are added in the order month card, ChangXiang, A, pass, B, C.
        List<Dictionary<int, PanelType>> tempCurPanelTypeList = new List<Dictionary<int, PanelType>>();//未考虑一直不点击的情况
        //检测进入主界面
        if (UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
        {
            // The counter advances before any rule is tested, so the first visit has count 1. The
            // month card (rule 0) shows only on visit 1, ChangXiang (rule 1) from visit 2 on, and
            // the A bag (rule -1) on visits 2, 4, 6.
            EnterMaininterfaceTimes++;
            if (SingletonBase<PlayerData>.Instance.GetMonthCardGiftState() == false && SingletonBase<PlayerData>.Instance.GetIsShowedMonthCardGift())
            {
                if (AParameterCheck(0, EnterMaininterfaceTimes))
                {
                    Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
                    tempDict.Add(11, PanelType.MonthCardGiftPanel);
                    tempCurPanelTypeList.Add(tempDict);
                }
            }
            if (SingletonBase<PlayerData>.Instance.GetChangXiangGiftState() == false && SingletonBase<PlayerData>.Instance.GetIsShowedChangXiangGift() && SingletonBase<PlayerData>.Instance.GetIsPopUpChangXiangGift())
            {
                if (AParameterCheck(1, EnterMaininterfaceTimes))
                {
                    Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
                    tempDict.Add(12, PanelType.ChangXiangGiftPanel);
                    tempCurPanelTypeList.Add(tempDict);
                }
            }
            //检测A丶大乱斗奖励卷弹出产礼包次数
            if (SingletonBase<PlayerData>.Instance.GetIsATypeBagState() && AParameterCheck(ABagTimes, EnterMaininterfaceTimes))
            {
                if (!SingletonBase<PlayerData>.Instance.GetATypeBagState())
                {
                    Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
                    int payCode = SingletonBase<PlayerData>.Instance.GetATypeBagPayCode();
                    tempDict.Add(payCode, GetPanelTypeByPayCode(payCode));
                    tempCurPanelTypeList.Add(tempDict);
                }
            }
        }
        //检测B丶闯关礼包，通行证弹出次数
        if (SingletonBase<PlayerData>.Instance.GetIsBTypeBagState() || SingletonBase<PlayerData>.Instance.GetIsPassBagState())
        {
            //当前界面为结算界面
            if (UIManager.Instance.CurrentPanelType == PanelType.GameEndingScorePanel && SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState() && SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
            {
                // Advanced before either check runs. The pass bag then appears on visits 1, 3, 5
                // (PassBagTimes 2), and the B bag on visits 1 and 3 only.
                EenterGameEndPanelTimes++;
                //检测通行证
                if (SingletonBase<PlayerData>.Instance.GetIsPassBagState() && AParameterCheck(PassBagTimes, EenterGameEndPanelTimes))
                {
                    Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
                    int payCode = SingletonBase<PlayerData>.Instance.GetPasseBagPayCode();
                    PanelType currentPanelType = GetPanelTypeByPayCode(payCode);
                    tempDict.Add(payCode, currentPanelType);
                    tempCurPanelTypeList.Add(tempDict);
                }
                //检测B丶闯关礼包，这里需要检测结算界面是第几次
                if (SingletonBase<PlayerData>.Instance.GetIsBTypeBagState() && !SingletonBase<PlayerData>.Instance.GetBTypeBagState())
                {
                    // An exact match on the count, so from the 4th visit on the B bag is never
                    // offered again.
                    if (BBagList.Contains(EenterGameEndPanelTimes))
                    {
                        Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
                        int payCode = SingletonBase<PlayerData>.Instance.GetBTypeBagPayCode();
                        tempDict.Add(payCode, GetPanelTypeByPayCode(payCode));
                        tempCurPanelTypeList.Add(tempDict);
                    }
                }
            }
        }
        //检测C丶断点礼包不做次数检测
        if (SingletonBase<PlayerData>.Instance.GetIsCTypeBagState() && !SingletonBase<PlayerData>.Instance.GetCTypeBagState() && !CBagState)
        {
            CBagState = true;
            Dictionary<int, PanelType> tempDict = new Dictionary<int, PanelType>();
            int payCode = SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode();
            tempDict.Add(payCode, GetPanelTypeByPayCode(payCode));
            tempCurPanelTypeList.Add(tempDict);
        }
        // The list is empty when no rule matched.
        return tempCurPanelTypeList;
    }

    /// <summary>
    /// 断点礼包
    /// </summary>
    public void CheckPointGift()
    {
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            return;
        }
        if (SingletonBase<PlayerData>.Instance.GetIsCheckPointBagState())//当前状态为开启
        {
            // Advanced before the test, so with PassBagTimes 2 a panel appears on passes 1, 3, 5.
            GoThroughCheckPointTimes++;
            if (AParameterCheck(PassBagTimes, GoThroughCheckPointTimes))//如果通过检测点的次数符合条件
            {
                // Only pass 1 can show the free gift, and only if its state is false. Passes 3, 5,
                // ... and a first pass after the free gift is taken show the pay-code panel
                // instead.
                if (GoThroughCheckPointTimes == 1 && !SingletonBase<PlayerData>.Instance.GetFreeCheckPointGiftState())
                {
                    UIManager.Instance.ShowPanel(PanelType.FreeCheckPointGift);//第一次弹礼包，但是没有买过,弹出免费礼包
                }
                else
                {
                    int payCode = SingletonBase<PlayerData>.Instance.GetCheckPointBagPayCode();
                    PanelType currentPanelType = GetPanelTypeByPayCode(payCode);
                    // ShopSecondSurePanel is given the pay code through InitData before it is
                    // shown; the three dedicated panels are shown without it.
                    if (currentPanelType == PanelType.ShopSecondSurePanel)
                    {
                        ShopSecondSurePanel.Instance.InitData(payCode);
                    }
                    UIManager.Instance.ShowPanel(currentPanelType);
                }
                // Pauses the game after whichever panel was shown; nothing in this class resumes
                // it.
                GameController.Instance.Pause();
            }
        }
    }
    /// <summary>
    /// Counts CharacterGift calls that get past the ShenHe and previous-panel checks while the
    /// character bag is enabled.
    /// </summary>
    int enterCharacterDetailPanelTimes;

    /// <summary>
    /// 角色礼包
    /// </summary>
    public void CharacterGift()
    {
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            return;
        }
        if (!IsGiftPanel())//如果上一个界面是礼包界面
        {
            return;
        }
        if (SingletonBase<PlayerData>.Instance.GetIsCharacterBagState())//当前角色礼包状态开启
        {
            enterCharacterDetailPanelTimes++;
            // Rule 1 means nothing on the first visit, then a panel on every later one (2, 3, 4,
            // ...).
            if (AParameterCheck(1, enterCharacterDetailPanelTimes))//如果进入次数符合条件
            {
                int payCode = SingletonBase<PlayerData>.Instance.GetCharacterBagPayCode();
                PanelType currentPanelType = GetPanelTypeByPayCode(payCode);
                if (currentPanelType == PanelType.ShopSecondSurePanel)
                {
                    ShopSecondSurePanel.Instance.InitData(payCode);
                }
                UIManager.Instance.ShowPanel(currentPanelType);
                // Sends an analytics event only for pay codes 1 to 11; other codes send nothing.
                CollectInfoEventFun(payCode);
            }
        }
    }
    /// <summary>
    /// Counts BuildingGift calls that get past the early exits while the building bag is enabled.
    /// </summary>
    int enterBuildingDetailPanelTimes;
    /// <summary>
    /// 建筑礼包
    /// </summary>
    public void BuildingGift()
    {
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            return;
        }
        if (!IsGiftPanel())//如果上一个界面是礼包界面
        {
            return;
        }
        if (SingletonBase<PlayerData>.Instance.GetIsBuildingBagState())//当前建筑礼包状态开启
        {
            enterBuildingDetailPanelTimes++;
            // Same rule as CharacterGift: every visit after the first shows the panel.
            if (AParameterCheck(1, enterBuildingDetailPanelTimes))//如果进入次数符合条件
            {
                int payCode = SingletonBase<PlayerData>.Instance.GetBuildingBagPayCode();
                PanelType currentPanelType = GetPanelTypeByPayCode(payCode);
                if (currentPanelType == PanelType.ShopSecondSurePanel)
                {
                    ShopSecondSurePanel.Instance.InitData(payCode);
                }
                UIManager.Instance.ShowPanel(currentPanelType);
                CollectInfoEventFun(payCode);
            }
        }
    }
    /// <summary>
    /// Counts TreasureGift calls that get past the early exits while the treasure bag is enabled.
    /// </summary>
    int enterTreasurePanelTimes;
    /// <summary>
    /// 宝箱礼包
    /// </summary>
    public void TreasureGift()
    {
        if (PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe)
        {
            return;
        }
        if (!IsGiftPanel())//如果上一个界面是礼包界面
        {
            return;
        }
        if (SingletonBase<PlayerData>.Instance.GetIsTreasureBagState())//当前宝箱礼包状态开启
        {
            enterTreasurePanelTimes++;
            // Rule 1 again: the first visit is skipped and every later visit pops the panel.
            if (AParameterCheck(1, enterTreasurePanelTimes))//如果进入次数符合条件
            {
                int payCode = SingletonBase<PlayerData>.Instance.GetTreasureBagPayCode();
                PanelType currentPanelType = GetPanelTypeByPayCode(payCode);
                if (currentPanelType == PanelType.ShopSecondSurePanel)
                {
                    ShopSecondSurePanel.Instance.InitData(payCode);
                }
                UIManager.Instance.ShowPanel(currentPanelType);
                CollectInfoEventFun(payCode);
            }
        }
    }
    /// <summary>
    /// Codes 1, 9 and 10 have dedicated panels. Every other code, including zero and negative ones,
    /// falls back to ShopSecondSurePanel.
    /// </summary>
    PanelType GetPanelTypeByPayCode(int payCode)
    {
        switch (payCode)
        {
            case 1:
                return PanelType.NewPlayerGiftPanel;
            case 9:
                return PanelType.LimitTimeGiftPanel;
            case 10:
                return PanelType.UpgradeGiftPanel;
            default:
                return PanelType.ShopSecondSurePanel;
        }
    }
    /// <summary>
    /// Returns true only when UIManager's previous panel is none of the eight listed gift, shop and
    /// prop panels. A true result means the previous panel was not a gift panel.
    /// </summary>
    bool IsGiftPanel()
    {
        switch (UIManager.Instance.PrePanelType)//如果上一个界面是礼包界面
        {
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.MonthCardGiftPanel:
            case PanelType.MonthCardGiftRewardPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.ShopSecondSurePanel:
                return false;
            default:
                return true;
        }
    }
    /// <summary>
    /// Tags the panel that will show the given bag with that bag type, choosing it from the bag's
    /// stored pay code. Codes 2 to 8 go to ShopSecondSurePanel and 1, 9 and 10 to their dedicated
    /// panels; other codes and other GiftType values tag nothing.
    /// </summary>
    public void SetABCBagFlag(GiftType type)
    {
        switch (type)
        {
            case GiftType.ABag://1
                int payCodea = SingletonBase<PlayerData>.Instance.GetATypeBagPayCode();
                if (payCodea >= 2 && payCodea <= 8)
                {
                    ShopSecondSurePanel.Instance.giftType = GiftType.ABag;
                }
                else if (payCodea == 1)
                {
                    NewPlayerGiftPanel.Instance.giftType = GiftType.ABag;
                }
                else if (payCodea == 9)
                {
                    LimitTimeGiftPanel.Instance.giftType = GiftType.ABag;
                }
                else if (payCodea == 10)
                {
                    UpgradeGiftPanel.Instance.giftType = GiftType.ABag;
                }
                break;
            case GiftType.BBag://2
                int payCodeb = SingletonBase<PlayerData>.Instance.GetBTypeBagPayCode();
                if (payCodeb >= 2 && payCodeb <= 8)
                {
                    ShopSecondSurePanel.Instance.giftType = GiftType.BBag;
                }
                else if (payCodeb == 1)
                {
                    NewPlayerGiftPanel.Instance.giftType = GiftType.BBag;
                }
                else if (payCodeb == 9)
                {
                    LimitTimeGiftPanel.Instance.giftType = GiftType.BBag;
                }
                else if (payCodeb == 10)
                {
                    UpgradeGiftPanel.Instance.giftType = GiftType.BBag;
                }
                break;
            case GiftType.CBag://3
                int payCodec = SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode();
                if (payCodec >= 2 && payCodec <= 8)
                {
                    ShopSecondSurePanel.Instance.giftType = GiftType.CBag;
                }
                else if (payCodec == 1)
                {
                    NewPlayerGiftPanel.Instance.giftType = GiftType.CBag;
                }
                else if (payCodec == 9)
                {
                    LimitTimeGiftPanel.Instance.giftType = GiftType.CBag;
                }
                else if (payCodec == 10)
                {
                    UpgradeGiftPanel.Instance.giftType = GiftType.CBag;
                }
                break;
        }
    }
    /// <summary>
    /// Marks the given bag as bought. CheckPopGift skips the A, B and C bags while their
    /// Get...BagState returns true.
    /// </summary>
    public void CheckSaveABCBagBuyStae(GiftType type)
    {
        switch (type)
        {
            case GiftType.ABag://1
                SingletonBase<PlayerData>.Instance.SetATypeBagState(true);
                break;
            case GiftType.BBag://2
                SingletonBase<PlayerData>.Instance.SetBTypeBagState(true);
                break;
            case GiftType.CBag://3
                SingletonBase<PlayerData>.Instance.SetCTypeBagState(true);
                break;
        }

        // Runs for every GiftType, including values that matched no case.
        SingletonBase<PlayerData>.Instance.SaveData();//保存数据
    }
    /// <summary>
    /// A参数检测
    /// </summary>
    private static bool AParameterCheck(int a, int curTimes)
    {
        // Counts start at 1 because every caller increments first. With -1, count 0 would also
        // pass, since 0 % 2 == 0.
        if (a == -1)//每隔一次弹一次
        {
            if (curTimes % 2 == 0)
            {
                return true;
            }
            return false;
        }
        if (a == 0)//只有第一次弹
        {
            if (curTimes == 1)
            {
                return true;
            }
            return false;
        }
        if (a == 1)//除第一次，后续每次都弹
        {
            if (curTimes == 1)
            {
                return false;
            }
            return true;
        }
        // For any other a, the first count always passes because 1 % a == 1 when a is 2 or more.
        // For example, a = 2 passes on 1, 3, 5 and a = 3 on 1, 4, 7.
        if (curTimes % a == 1)//每隔a-1次弹一次
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// Each event carries a "Level" parameter whose value comes from GetScoreMultiple. Indexes
	/// outside 1 to 11 send nothing.
	/// </summary>
	public  void CollectInfoEventFun(int index)
    {
		switch(index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 6:
                 CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 8:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 9:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 10:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            case 11:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Auto, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
                break;
            default:
                break;
        }
    }
}
