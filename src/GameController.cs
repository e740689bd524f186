/*
 * Drives a run frame by frame and handles its start, end and pause. Awake stores the singleton,
 * keeps the screen on and caps the frame rate at 45. Init clears every updateAction subscriber and
 * sets up the data and manager singletons. Each Update first records FPS. Then, only while a run
 * is going and not dead or paused, it advances GameTime and passes its DeltaTime to GameData,
 * SpaceController, the updateAction subscribers, the player, and section creation. StartRun and
 * GameEnd switch between run and menu state. OnApplicationPause pauses and resumes the run, and
 * after any resume except the first it checks the FPS average and may lower the resolution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. If more than one instance exists, the last one to wake wins.
    /// </summary>
    public static GameController Instance;

    /// <summary>
    /// 游戏中所有的update方法
    /// </summary>
    public Action<float> updateAction;

    /// <summary>
    /// 玩家输入控制
    /// </summary>
    PlayerInputControllor playerInputController;

#region FPS计算变量
    /// <summary>
    /// FPS is measured over half-second spans of real time.
    /// </summary>
    float f_UpdateInterval = 0.5f;
    float f_LastInterval; // Last interval end time  
    int i_Frames = 0; // Frames over current interval  
    float f_Fps;
    #endregion
    #region FPS检查变量
    const int fpsArrayLen = 8;
    /// <summary>
    /// Ring buffer of the last eight measurements, about four seconds' worth. The starting zeros
    /// count toward the average until they are overwritten.
    /// </summary>
    float[] fpsArray = new float[fpsArrayLen] { 0, 0, 0, 0, 0, 0, 0, 0 };
    int fpsIndex = 0;
    /// <summary>
    /// An average below 26 counts as too slow.
    /// </summary>
    const int standardFPS = 26;
    #endregion


    /// <summary>
    /// 是否是游戏刚进来第一次暂停
    /// </summary>
    bool isFistPause = true;

    void Awake()
    {
        Instance = this;

        // -1 is SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = 45;
    }

    // Use this for initialization
    public void Init()
    {
        // Drops every subscriber, so anything that subscribed earlier, such as a following
        // EquipPlaneModel, must subscribe again.
        updateAction = null;

        SingletonBase<RandomPropData>.Instance.JustInit();
        SingletonBase<RewardData>.Instance.JustInit();
        SingletonBase<ItemData>.Instance.JustInit();
        SingletonBase<GroupData>.Instance.JustInit();
        SingletonBase<ItemGroupData>.Instance.JustInit();
        SingletonBase<RoadGroupData>.Instance.JustInit();
        SingletonBase<SectionData>.Instance.JustInit();

        SingletonBase<QualitySetting>.Instance.Init();
        GlowEffectControl.Instance.Init();
        GrayScaleEffect.Instance.Init();
        PathologicalGames.PoolManager.Init();
        SingletonBase<DropItemManager>.Instance.Init();


        PlayerController.Instance.Init();
        PlayerCamera.Instance.Init();
        CreateSectionManager.Instance.Init();

        SceneParticleController.Instance.Init();

        CharacterShowManager.Instance.Init();

        SpaceController.Instance.Init();

        BuildingUpgrade3DController.Instance.Init();

        // StartRun uses this cached reference, so Init must run before StartRun.
        playerInputController = PlayerController.Instance.playerInputController;
        Input.multiTouchEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // FPS is counted before the checks below, so menus and pauses are measured too.
        FPSUpdate();

        // When dead, paused or not running, nothing below runs, so game time and every subsystem
        // stay frozen.
        if (SingletonBase<GameData>.Instance.IsDead || SingletonBase<GameData>.Instance.IsPause)
        {
            return;
        }

        if (!SingletonBase<GameData>.Instance.IsRunning)
        {
            return;
        }

        // 刷新游戏时间
        SingletonBase<GameTime>.Instance.OnUpdate(Time.smoothDeltaTime);
        // 刷新ui轮盘等时间
        SingletonBase<GameData>.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        // Every subsystem gets GameTime's scaled DeltaTime, not Unity's raw delta. GameTime itself
        // is advanced by Time.smoothDeltaTime.
        SpaceController.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        //刷新GameController中所有update方法
        if (updateAction != null)
            updateAction(SingletonBase<GameTime>.Instance.DeltaTime);

        PlayerController.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        // Once the player is dead, no new sections are created.
        if (!PlayerController.Instance.IsDeadState())
        {
            // 刷新创建段落管理
            CreateSectionManager.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
        }
    }

    public void StartRun()
    {
        SingletonBase<AutoGiftCheck>.Instance.GoThroughCheckPointTimes = 0;

        // Brings time back to normal speed after Pause set TimeScale to 0.
        SingletonBase<GameTime>.Instance.TimeScale = 1.0f;
        SingletonBase<GameData>.Instance.IsPause = false;
        SingletonBase<GameData>.Instance.IsDead = false;
        SingletonBase<GameData>.Instance.IsRunning = true;

        CharacterShowManager.Instance.SetToStartRun();

        // The stored scene choice starts at 1 and the enum starts at 0, so a stored value of 1
        // becomes enum value 0.
        SceneType selectedSceneType = (SceneType)(SingletonBase<PlayerData>.Instance.GetSelectScene() - 1);

        SingletonBase<TurnDoorManager>.Instance.Init();
        
        SingletonBase<GameData>.Instance.Init();
        SingletonBase<GameTime>.Instance.Init();        
        SpaceController.Instance.StartRun();
        PlayerController.Instance.StartRun();
        PlayerCamera.Instance.StartRun();
        CreateSectionManager.Instance.StartRun(selectedSceneType);
        // Single-lane scenes leave the camera type as it was. City5 uses its own camera, and every
        // other scene uses the Run camera.
        if (selectedSceneType == SceneType.City3)
            playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.SingleLane);
        else if (selectedSceneType == SceneType.City5)
        {
            playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.MultiLane);
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneFive);
        }
        else
        {
            playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.MultiLane);
            PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }
        // The curve change for the scene happens 1.5 s after start.
        base.StartCoroutine(IEChangeCurve(selectedSceneType));
        GlowEffectControl.Instance.TurnOffGlowEffect();//关闭后处理

        // UI相关
        AudioManager.Instance.StopMusic();
        MainBgController.Instance.StartRun();


        AudioManager.Instance.PlayMusic(GetMusicNameByScene());//播放背景音乐

        // 新手状态下 禁用玩家输入和UI背景点击
        if (SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
        {
            // Blocks going back and normal touch input, and turns on guided input.
            UIManager.Instance.isCanBack = false;
            playerInputController.isCanTouch = false;
            playerInputController.isGuidePlayerInput = true;
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Start, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        // Hides the pause button and opens the ad skill panel 3.2 s later. Invoke finds the method
        // by its name string.
        if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState() && MonoSingletonBase<AdvertisementControl>.Instance.GetSwitch(AdvertisementData.SwitchType.adSkill))
        {
            GameUIPanel.Instance.goPauseBtn.SetActive(false);
            Invoke("ShowAdSkillPanel", 3.2f);
        }

        // Builds "plane_wing", or "_wing" when there is no plane, or just the plane name when
        // there is no wing. When both ids are 0 the string stays empty and no event is sent.
        string EquipNameWing = string.Empty;
        int PlaneId = SingletonBase<PlayerData>.Instance.GetPlaneId();
        if (PlaneId != 0)
        {
            EquipNameWing = SingletonBase<EquipPlaneData>.Instance.GetName(PlaneId);
        }
        int WingId = SingletonBase<PlayerData>.Instance.GetWingId();
        if (WingId != 0)
        {
            EquipNameWing = EquipNameWing + "_" + SingletonBase<EquipWingData>.Instance.GetName(WingId);
        }
        if (!string.IsNullOrEmpty(EquipNameWing))
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Use_equip, new string[] { "name", EquipNameWing });
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    private void PlayBackGroundMusic()
    {
        AudioManager.Instance.PlayMusic(GetMusicNameByScene());
    }

    /// <summary>
    /// 根据选择的场景获取播放的背景音乐
    /// </summary>
    /// <returns></returns>
    private MusicName GetMusicNameByScene()
    {
        // Stored choices 1 to 5 each get their own track, and any other value falls back to
        // GameBackground1.
        switch (SingletonBase<PlayerData>.Instance.GetSelectScene())
        {
            case 1:
                return MusicName.GameBackground1;
            case 2:
                return MusicName.GameBackground2;
            case 3:
                return MusicName.GameBackground3;
            case 4:
                return MusicName.GameBackground4;
            case 5:
                return MusicName.GameBackground5;
            default:
                return MusicName.GameBackground1;
        }
    }

    private IEnumerator IEChangeCurve(SceneType selectedSceneType)
    {
        yield return new WaitForSeconds(1.5f);
        GameMaterialsController.Instance.ChangeCurve(selectedSceneType, true);
    }

    public void GameEnd()
    {
        // 统计游戏数据
        SingletonBase<GameData>.Instance.SetTaskData();

        // Stops the run, so Update no longer drives gameplay.
        SingletonBase<GameData>.Instance.IsRunning = false;

        PlayerCamera.Instance.SetFarClipPlane(DeviceQualityLevel.Null);

        PlayerController.Instance.playerPropController.EndRun();
        PlayerController.Instance.ResetToShow();
        CreateSectionManager.Instance.ClearAll();
        BgCamera.Instance.HideBgPS();

        GameMaterialsController.Instance.ChangeToStright(false);
        GlowEffectControl.Instance.TurnOnGlowEffect();
        // Adds 100 to get the menu variant of the scene. For example, stored choice 2 gives 1 +
        // 100 = 101.
        SceneType nextMenuType = (SceneType)(SingletonBase<PlayerData>.Instance.GetSelectScene() - 1 + 100);
        FogController.Instance.ChangeFog(DeviceQualityLevel.Null, nextMenuType, true);
        PlayerController.Instance.SetAnimSpeed(1f);

        ResourcesLoadManager.Instance.UnLoadUnUseResources();

        // Tasks are refreshed only when the current task is done and not every task is finished.
        if (SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<PlayerData>.Instance.GetAllTaskFinishState())
            SingletonBase<TaskManager>.Instance.RefrashTask();
    }

    public void Pause()
    {
        // Zero time scale together with the pause flag makes Update skip all gameplay.
        SingletonBase<GameTime>.Instance.TimeScale = 0;
        SingletonBase<GameData>.Instance.IsPause = true;
        ResourcesLoadManager.Instance.UnLoadUnUseResources();
    }

    public void Resume()
    {
        // Clearing the flag lets Update run gameplay again.
        SingletonBase<GameData>.Instance.IsPause = false;
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Going to the background pauses a run only when it is live on GameUIPanel outside the
            // first-time tutorial. Player data is saved every time.
            Application.targetFrameRate = 0;
            ResourcesLoadManager.Instance.UnLoadUnUseResources();
            // 退出时 如果玩家仍处于游戏未死亡的阶段,暂停游戏
            if (SingletonBase<GameData>.Instance.IsRunning && !SingletonBase<GameData>.Instance.IsDead
                && UIManager.Instance.CurrentPanelType == PanelType.GameUIPanel && !SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
            {
                Pause();
            }
            SingletonBase<PlayerData>.Instance.SaveData();
        }
        else
        {
            Application.targetFrameRate = 45;
            // 恢复启动时 如果玩家位于游戏未死亡的阶段，继续游戏
            if (SingletonBase<GameData>.Instance.IsRunning && !SingletonBase<GameData>.Instance.IsDead
                && UIManager.Instance.CurrentPanelType == PanelType.GameUIPanel && !SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
            {
                Resume();
            }

            // The first resume after launch skips the FPS check, and each later resume starts a
            // new one.
            if (isFistPause)
            {
                isFistPause = false;
            }
            else
            {
                CheckFPS();
            }

            MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.AppResume);
            AudioManager.Instance.UnPauseAll();
        }
    }

    private void OnApplicationQuit()
    {
        // Clears the change event before saving on exit.
        SingletonBase<PlayerData>.Instance.ClearPlayerDataChangeEvent();
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    public void SetDesignContentScale()
    {
        int width = Screen.width;
        int height = Screen.height;

        int designWidth = 720;
        int designHeight = 1280;

        // Only scales down. 1080x1920 becomes 720x1280, but 720x1600 returns unchanged because its
        // width is not above 720.
        if (width <= designWidth || height <= designHeight)
            return;

        Screen.SetResolution(designWidth, designHeight, true);
        Debug.Log("SetDesignContentScale " + designWidth + " " + designHeight + " " + width + " " + height);
    }
    #region 检查fps
    void FPSUpdate()
    {
        i_Frames++;

        // For example, 20 frames in 0.5 s stores 40 FPS. The index then wraps from 7 back to 0.
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
            fpsArray[fpsIndex] = f_Fps;
            fpsIndex = ++fpsIndex % fpsArrayLen;
        }
    }

    bool IsStandFPS()
    {
        float fpsTotal = 0f;
        for (int i = 0; i < fpsArray.Length; i++)
        {
            fpsTotal += fpsArray[i];
        }

        // Plain mean of all eight slots.
        float fpsAverage = fpsTotal / fpsArray.Length;
        if (fpsAverage < standardFPS)
        {
            return false;
        }
        return true;
    }

    public void CheckFPS()
    {
        // Restarts the check by name, so only one check is ever waiting.
        StopCoroutine("IECheckFPS");
        StartCoroutine("IECheckFPS");
    }

    IEnumerator IECheckFPS()
    {
        // Waiting 4 s lets the half-second sampler record about eight new values since the resume.
        yield return new WaitForSeconds(4f);

        if (!(IsStandFPS()))
        {  //如果不是标准 切屏
            SetDesignContentScale();
            // Hardware info is sent once per install, tracked by a PlayerPrefs flag.
            int IsFirstCache = PlayerPrefs.GetInt("isSendHardwareInfo", 0);
            if (IsFirstCache == 0)
            {
                CollectInfoEvent.SendHardwareInfo();
                PlayerPrefs.SetInt("isSendHardwareInfo", 1);
            }

        }
        else
        {
            Debug.Log("Do not need change resolution");
        }
    }
    #endregion

    /// <summary>
    /// Called by name through Invoke from StartRun.
    /// </summary>
    public void ShowAdSkillPanel()
    {
        UIManager.Instance.ShowPanel(PanelType.AdSkillPanel);
    }
}
