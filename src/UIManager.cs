/*
 * Central UI controller. Init maps eight canvases and shows the loading page. LoadPanel then
 * spawns every panel prefab over many frames into m_PanelDict. ShowPanel and HidePanel drive a
 * navigation stack whose top is CurrentPanelType, and each call also refreshes the background
 * mask, the 3D background, and the parent of the property bar and bottom parts. Escape in Update
 * goes through Back, which handles a few top panels itself and otherwise defers to the top panel's
 * own Back. ShowPanel and HidePanel index m_PanelDict directly, so the panel must already be
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// The order must match canvasList in the Inspector, because Init maps each enum value to the
    /// canvasList entry at the same position, so eight transforms are needed.
    /// </summary>
    public enum CanvasType { FirstCanvas,SecondCanvas,ThirdCanvas,FourthCanvas,FifthCanvas,LoadingCanvas,BackGroundCanvas,WaitForCanvas};
    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start; a second instance would
    /// overwrite it.
    /// </summary>
    public static UIManager Instance;
    /// <summary>
    /// False from Init until the last step of the load coroutine.
    /// </summary>
    [HideInInspector] public bool isLoadComplete = false;
    public Transform[] canvasList;

    public PanelType CurrentPanelType;
    public PanelType PrePanelType;

    /// <summary>
    /// Filled by LoadAndInitPanel with Dictionary.Add, which throws if a panel type is loaded
    /// twice, so LoadPanel must run only once.
    /// </summary>
    public Dictionary<PanelType, PanelBase> m_PanelDict = new Dictionary<PanelType, PanelBase>();
    public Dictionary<CanvasType, Transform> m_CanvasList = new Dictionary<CanvasType, Transform>();
    /// <summary>
    /// Only the types listed in IsNeedToPushStack are pushed; other panels are shown without
    /// changing the stack.
    /// </summary>
    public Stack<PanelType> panelStack = new Stack<PanelType>();

    /// <summary>
    /// One cached 0.05 s wait, reused between panel loads to spread the work over several frames.
    /// </summary>
    public WaitForSeconds delayLoadSeconds = new WaitForSeconds(0.05f);

    /// <summary>
    /// When false, Update ignores Escape.
    /// </summary>
    public bool isCanBack=true;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Runs from Start. The canvas dictionary is filled with Add, so calling Init a second time
    /// throws on the duplicate keys.
    /// </summary>
    public void Init()
    {
        panelStack.Clear();
        m_CanvasList.Add(CanvasType.FirstCanvas, canvasList[0]);
        m_CanvasList.Add(CanvasType.SecondCanvas, canvasList[1]);
        m_CanvasList.Add(CanvasType.ThirdCanvas, canvasList[2]);
        m_CanvasList.Add(CanvasType.FourthCanvas, canvasList[3]);
        m_CanvasList.Add(CanvasType.FifthCanvas, canvasList[4]);
        m_CanvasList.Add(CanvasType.LoadingCanvas, canvasList[5]);
        m_CanvasList.Add(CanvasType.BackGroundCanvas, canvasList[6]);
        m_CanvasList.Add(CanvasType.WaitForCanvas, canvasList[7]);

        // Creates PlatformSetting from Resources only when no object with that name exists in the
        // scene, then initialises it.
        if (!GameObject.Find("PlatformSetting"))
        {
            GameObject platformSettingObj = (GameObject)Instantiate(Resources.Load("PlatformSetting"));
            platformSettingObj.SetActive(true);
            PlatformSetting.Instance.Init();
        }
        
        // SetParent keeps the world position by default, so the local position and scale are reset
        // after the loading page is reparented.
        GameObject loadObj = ResourcesLoadManager.Instance.LoadUINormalPrefab("LoadingPage");
        loadObj.transform.SetParent(canvasList[5]); //放置在第5层级 
        RectTransform loadTran = loadObj.GetComponent<RectTransform>();
        loadTran.localPosition = Vector3.zero;
        loadTran.localScale = Vector3.one;
        loadObj.GetComponent<LoadingPage>().Init();
        isLoadComplete = false;
        
        // Current and previous both start at the main interface, although the stack stays empty
        // until a stacked panel is shown.
        CurrentPanelType = PanelType.MaininterfacePanel;
        PrePanelType = PanelType.MaininterfacePanel;
    }
    /// <summary>
    /// The coroutine is started by its name string, so the method must keep the name IELoadPanel.
    /// </summary>
    public void LoadPanel()
    {
        StartCoroutine("IELoadPanel");
    }

    /// <summary>
    /// Initialises the shared managers first: 3D background, sprites, mask and tasks, then
    /// GameController. It then loads one panel per wait, canvas by canvas from the first to the
    /// fifth, and ends with the wait panel and the UI guide.
    /// </summary>
    IEnumerator IELoadPanel()
    {
        MainBgController.Instance.Init();
        //建造类图标
        SpriteManager.Instance.InitSpriteInfoList();
        UIBackgroundMask.Instance.Init();
        //任务
        TaskManager.Instance.Init();
        // Two waits here, so GameController starts about 0.1 s after the managers.
        yield return delayLoadSeconds;
        yield return delayLoadSeconds;

        GameController.Instance.Init();
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.MaininterfacePanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.GameUIPanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.BottomPartsPanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.CharacterDetailPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.BuildingDetailPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        
        LoadAndInitPanel(PanelType.TreasurePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.TaskPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.SettingPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.PausePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.ResurreecPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.GameEndingScorePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.AdSkillPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        
        LoadAndInitPanel(PanelType.ContinueFlyPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.LastFlyPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.MainTreasureProbabilityPanel,CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.EquipmentPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.RankingPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.ShopPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.UnlockBuildingPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.ExchangeCodeRewardPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.TreasureProbabilityPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.NickNameSettingPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.RankingRulePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.RankingRewardPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.PropNotEnoughPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.ShopSecondSurePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.NewPlayerGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.UpgradeGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.LimitTimeGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.PropertyDisplayPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;


        LoadAndInitPanel(PanelType.FreeCheckPointGift, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        // The two month card panels load back to back, with no wait between them.
        LoadAndInitPanel(PanelType.MonthCardGiftPanel, CanvasType.FourthCanvas);
        //月卡礼包购买
        LoadAndInitPanel(PanelType.MonthCardGiftRewardPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;     

        LoadAndInitPanel(PanelType.SignPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.SignWeekPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.QuitGamePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;   
        
        LoadAndInitPanel(PanelType.ChangXiangGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;  

        LoadAndInitPanel(PanelType.MailBoxPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;     
              
        LoadAndInitPanel(PanelType.EquipUpgradePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;  
        
       


        LoadAndInitPanel(PanelType.TreasureWinningPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.MainTreasureWinningPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.VersionInfoPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.WarnTipPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.MonthCardInfoPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.AdvertisementRewardPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.RedPacketRewardPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        LoadAndInitPanel(PanelType.SignDoubleRewardPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;

        // The wait panel goes on its own canvas and is the last panel loaded, with no wait after
        // it.
        LoadAndInitPanel(PanelType.WaitForPanel, CanvasType.WaitForCanvas);        

        //UI新手引导
        GameObject uiGuideObj = ResourcesLoadManager.Instance.LoadUINormalPrefab("UIGuide");
        // The guide starts hidden and is not added to m_PanelDict, so ShowPanel cannot open it.
        uiGuideObj.transform.SetParent(canvasList[2]); //放置在第3层级 
        RectTransform uiGuideTran = uiGuideObj.GetComponent<RectTransform>();
        uiGuideTran.localPosition = Vector3.zero;
        uiGuideTran.localScale = Vector3.one;
        uiGuideObj.SetActive(false);

        AudioManager.Instance.JustInit();
        // Set last, so a true value means every panel, the guide and the audio init are done.
        isLoadComplete = true;
    }

    /// <summary>
    /// Loads the prefab, places it under the chosen canvas and resets its transform. It runs
    /// InitPanel, registers the panel and only then deactivates it, so every panel starts hidden.
    /// The prefab must carry both a RectTransform and a PanelBase component.
    /// </summary>
    void LoadAndInitPanel(PanelType paneltype, CanvasType canvas)
    {
        GameObject obj = ResourcesLoadManager.Instance.LoadUIPanelPrefab(paneltype);
        obj.transform.SetParent(m_CanvasList[canvas]);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;

        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        obj.GetComponent<RectTransform>().localScale = Vector3.one;
        
        PanelBase panel = obj.GetComponent<PanelBase>();
        panel.InitPanel();

        m_PanelDict.Add(paneltype, panel);
        obj.SetActive(false);
    }

    //显示某一个页面
    public void ShowPanel(PanelType paneltype)
    {
        // The panel is shown before any stack check. Re-showing the top panel still runs its
        // ShowPanel and the mask and 3D updates, and PrePanelType still takes the old current
        // type.
        m_PanelDict[paneltype].ShowPanel();
        PrePanelType = CurrentPanelType;
        
        UIBackgroundMask.Instance.Show(paneltype);//Mask
        MainBgController.Instance.Show3DPanel(paneltype);//MainBg中3D UI

        // Unstacked panels skip the push. CurrentPanelType is read from the stack top, so it stays
        // on the panel underneath.
        if (IsNeedToPushStack(paneltype))
        {
            // Showing the panel already on top returns here, which skips the property bar and
            // bottom parts update, the focus call and the gift event.
            if (panelStack.Count != 0 && panelStack.Peek() == paneltype)
            {
                return;//已经在当前界面上
            }
            panelStack.Push(paneltype);
        }
        CurrentPanelType = panelStack.Peek();

        //PropertyDisplayPanel insertBtn设置
        PropertyDisplayPanel.Instance.ChangeParent(paneltype);
        BottomParts.Instance.ChangeParent(paneltype);

        m_PanelDict[paneltype].CurrentFocusPanel();

        // Opening the limited time gift reports a GiftStart ad event.
        if (paneltype == PanelType.LimitTimeGiftPanel)
        {
            ADInterface.Instance.SendPointType(ADPointType.GiftStart);
        }
    }
    //隐藏某个界面
    public void HidePanel(PanelType paneltype)
    {
        // Hides the panel, then pops it only if it is on top; a panel hidden from deeper in the
        // stack stays in the stack.
        m_PanelDict[paneltype].HidePanel();

        if (panelStack.Peek() == paneltype)
            panelStack.Pop();

        // When panels remain, the new top is resumed and gets the same mask, bar, bottom parts, 3D
        // and focus updates as ShowPanel. This also runs when the hidden panel was not on top, so
        // the unchanged top is resumed again.
        if (panelStack.Count > 0)
        {
            PrePanelType = paneltype;
            CurrentPanelType = panelStack.Peek();//后退页面

            m_PanelDict[CurrentPanelType].OnResume();
            UIBackgroundMask.Instance.Show(CurrentPanelType);
            PropertyDisplayPanel.Instance.ChangeParent(CurrentPanelType);
            BottomParts.Instance.ChangeParent(CurrentPanelType);

            MainBgController.Instance.Show3DPanel(CurrentPanelType);

            m_PanelDict[CurrentPanelType].CurrentFocusPanel();
        }

        // Closing any gift panel or the shop confirmation panel reports a GiftEnd ad event,
        // whether or not that panel was on top.
        switch (paneltype)
        {
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.MonthCardGiftPanel:
                ADInterface.Instance.SendPointType(ADPointType.GiftEnd);
                break;
        }
    }

    /// <summary>
    /// Types that return true take part in back navigation. Types that return false, such as
    /// WarnTipPanel or WaitForPanel, appear over the current panel without becoming the stack top
    /// or the Escape target.
    /// </summary>
    bool IsNeedToPushStack(PanelType paneltype)
    {
        switch (paneltype)
        {
            case PanelType.MaininterfacePanel:
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.TreasurePanel:
            case PanelType.GameUIPanel:
            case PanelType.SettingPanel:
            case PanelType.TaskPanel:
            case PanelType.PausePanel:
            case PanelType.ResurreecPanel:
            case PanelType.GameEndingScorePanel:
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.UnlockBuildingPanel:
            case PanelType.RankingPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.AdSkillPanel:
            case PanelType.ContinueFlyPanel:
            case PanelType.LastFlyPanel:
            case PanelType.TreasureProbabilityPanel:
            case PanelType.MainTreasureProbabilityPanel:
            case PanelType.EquipmentPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.NickNameSettingPanel:
            case PanelType.RankingRulePanel:
            case PanelType.RankingRewardPanel:
            case PanelType.ExchangeCodeRewardPanel:
            case PanelType.EquipUpgradePanel:
            case PanelType.ShopPanel:
            case PanelType.TreasureWinningPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.QuitGamePanel:

            case PanelType.FreeCheckPointGift:
            case PanelType.MonthCardGiftPanel:
            case PanelType.MonthCardGiftRewardPanel:
            case PanelType.SignPanel:
            case PanelType.SignWeekPanel:
            case PanelType.MailBoxPanel:
            case PanelType.VersionInfoPanel:
            case PanelType.MonthCardInfoPanel:
            case PanelType.AdvertisementRewardPanel:
            case PanelType.RedPacketRewardPanel:
            case PanelType.SignDoubleRewardPanel:
        case PanelType.MainTreasureWinningPanel:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Invoke calls the method by name after 0.4 s. That method then deactivates every registered
    /// panel except GameUIPanel with SetActive only, so the stack and CurrentPanelType keep their
    /// values.
    /// </summary>
    public void HideOthersWithoutGameUIPanel()
    {
        Invoke("IEDelayHideOthersWithoutGameUIPanel",0.4f);
    }
    void IEDelayHideOthersWithoutGameUIPanel()
    {
        foreach (PanelType  type in m_PanelDict.Keys)
        {
            if (type !=PanelType.GameUIPanel)
            {
                m_PanelDict[type].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Activates every registered panel's object directly, bypassing both the stack and each
    /// panel's ShowPanel.
    /// </summary>
    public void ShowAllPanel()
    {
        foreach (PanelType type in m_PanelDict.Keys)
        {
            m_PanelDict[type].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Escape handling depends on the stack top. During play it opens the pause panel, and the
    /// unlock and end-score screens return to the main interface. On the main interface, data is
    /// saved and then the quit panel opens for the VIVO channel, otherwise the game exits. Any
    /// other top panel handles Back itself.
    /// </summary>
    public void Back()
    {
        if (panelStack.Peek() == PanelType.GameUIPanel)          //返回键
        {
            Instance.ShowPanel(PanelType.PausePanel);
            return;
        }

        if (panelStack.Peek() == PanelType.UnlockBuildingPanel)
        {
            Instance.HidePanel(PanelType.UnlockBuildingPanel);
            // HidePanel pops the unlock panel first. If the main interface is then on top,
            // ShowPanel takes its early return and skips the bar, focus and event steps.
            Instance.ShowPanel(PanelType.MaininterfacePanel);
            return;
        }

        if (panelStack.Peek() == PanelType.MaininterfacePanel)
        {
            // Player data is saved before both the quit panel and a direct exit.
            SingletonBase<PlayerData>.Instance.SaveData();
            if(BuildSetting.Instance.adChannel== AdChannelsType.VIVO)
            {
                Instance.ShowPanel(PanelType.QuitGamePanel);
            }
            else
            {
                PlatformSetting.Instance.ExitGame();
            }
            
            return;
        }

        if (panelStack.Peek() == PanelType.GameEndingScorePanel)
        {
            Instance.HidePanel(PanelType.GameEndingScorePanel);
            Instance.ShowPanel(PanelType.MaininterfacePanel);
            return;
        }

        m_PanelDict[panelStack.Peek()].Back();
    }

    private void Update()
    {
        // isCanBack lets other code block Escape handling.
        if (Input.GetKeyDown(KeyCode.Escape)&& isCanBack)
        {
            Back();
        }

        if (Input.GetKeyDown(KeyCode.Home))
        {
        }
    }

}
