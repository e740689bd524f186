/*
 * Drives whole runs through the real game: StartRun relaunches on a returning player's save (a
 * setup callback can change that save first) and taps start, and the tests then step frames with
 * RunUntil, RunOn or RunTo before reading GameData, PlayerData and HUD text. RunUntil is the base
 * of the other waits: RunOn also closes the ad-skill offer on each frame, and RunTo stops at a
 * distance or on death. Place spawns pool items ahead of the runner, so a test can add obstacles
 * or props on top of what the sections already lay.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>A returning player taps the menu's start button; the camera's opening move ends and touch opens.</summary>
    internal static void StartRun(Action<PlayerData> setup = null)
    {
        // The setup callback runs on the save before it is written and the game relaunched, so
        // keys, unlocked scenes or full chest slots are already in place when the menu appears.
        ReturningPlayer.Boot(setup);
        TestGame.Click("startGameBtnGO");
        // Tests swipe right after StartRun returns, so they rely on this wait having ended with
        // touch open rather than after a fixed number of frames.
        RunUntil(() => PlayerController.Instance.playerInputController.isCanTouch, 200);
    }

    internal static void RunUntil(Func<bool> done, int maxFrames)
    {
        // The condition is checked before each frame, so one that is already true costs no frames.
        // Example: with maxFrames 30 and a condition that turns true after the 12th frame, the
        // loop stops at i = 12.
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            GameScene.RunFrames(1);
        }
        // This last check sees the state after the final frame, so a condition that turns true on
        // frame maxFrames still passes; done is called one extra time here.
        Assert.True(done(), "still waiting after " + maxFrames + " frames");
    }

    /// <summary>As RunUntil, closing the ad-skill offer that pauses each run when it shows.</summary>
    internal static void RunOn(Func<bool> done, int maxFrames)
    {
        RunUntil(() =>
        {
            // The check runs on every frame, so an offer that shows at any point of the wait is
            // closed and the run is not left paused.
            if (ReturningPlayer.Shows(PanelType.AdSkillPanel))
            {
                TestGame.Click("AdSkillCloseBtn");
            }
            return done();
        }, maxFrames);
    }

    /// <summary>Runs until the runner reaches z or dies.</summary>
    internal static void RunTo(float z)
    {
        // Death also ends the wait, so RunTo passes whether the runner arrives or dies; tests that
        // expect survival must assert IsDead themselves.
        RunOn(() => Runner.position.z >= z || GameData.Instance.IsDead, 3000);
    }

    internal static Transform Runner
    {
        // Read afresh on each use, so it always follows the current PlayerController instance.
        get { return PlayerController.Instance.transform; }
    }

    /// <summary>Lays an item from the item pool on the road at x, z, as a section does.</summary>
    internal static Transform Place(string prefab, int id, float x, float z)
    {
        Transform item = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(prefab);
        // y is 0, the road level. x picks the lane: the tests find the right lane at x 1.8 and
        // place centre items at 0.
        item.position = new Vector3(x, 0f, z);
        // The id is passed unchanged to the item's InitData after positioning.
        item.GetComponent<ItemBase>().InitData(id);
        return item;
    }

    [Fact]
    public void TheRunnerAdvancesAndTheHudScoreGrowsWithDistanceTimesTheMultiplier()
    {
        StartRun();
        // The distance is measured from wherever the opening move left the runner, not from 0.
        float z = Runner.position.z;

        RunTo(z + 20f);

        Assert.True(ReturningPlayer.Shows(PanelType.GameUIPanel));
        GameData data = GameData.Instance;
        // Checked to 3 decimal places. Example: RunDistance 25.5 with ScoreMultiple 2 needs a
        // ScoreCount of 51.000.
        Assert.Equal(data.RunDistance * data.ScoreMultiple, data.ScoreCount, 3);
        // The HUD shows the score cut down by the int cast, so 51.9 shows as "51"; the score
        // screen test rounds with RoundToInt instead.
        Assert.Equal(((int)data.ScoreCount).ToString(), ReturningPlayer.TextOf("GameUIPanel/Top/Score"));
    }

    [Fact]
    public void AFirstRunStopsAtEachGuideStepUntilThePlayerSwipesAsShownAndTheGuidedStepsAfterItArePaid()
    {
        // Plain TestGame.Boot without the returning-player flags, so the first-run guide is active
        // and the menu's start object is StartGameObj.
        TestGame.Boot();
        TestGame.Click("StartGameObj");
        RunUntil(() => ReturningPlayer.IsShown("UIGuide/GameUpOperationObj"), 600);
        float z = Runner.position.z;
        GameScene.RunFrames(30);
        // An unchanged z after 30 frames shows that the run is held while the guide step is up.
        Assert.Equal(z, Runner.position.z);

        GameScene.Swipe("left");
        // A wrong swipe leaves the step up; only the swipe it shows clears it.
        Assert.True(ReturningPlayer.IsShown("UIGuide/GameUpOperationObj"));

        GameScene.Swipe("up");
        // A height above 1.5 is the test's sign that the jump took place.
        RunUntil(() => Runner.position.y > 1.5f, 30);
        Assert.False(ReturningPlayer.IsShown("UIGuide/GameUpOperationObj"));

        foreach (string step in new[] { "Down", "Left", "Right" })
        {
            // The steps come in the order Down, Left, Right; each waits up to 600 frames for its
            // prompt and then sends the matching swipe in lower case, so "Down" becomes "down".
            RunUntil(() => ReturningPlayer.IsShown("UIGuide/Game" + step + "OperationObj"), 600);
            GameScene.Swipe(step.ToLower());
        }
        RunUntil(() => ReturningPlayer.IsShown("UIGuide/GoObj"), 600);
        GameScene.Swipe("right");
        RunUntil(() => ReturningPlayer.IsShown("UIGuide/EnterBuildObj"), 900);
        ReturningPlayer.Tap("EnterBuildObj");
        ReturningPlayer.Tap("BuildUpgradeObj");
        Assert.True(PlayerData.Instance.GetPropNum(PropType.Energy) >= 0);
        // The guided upgrade is paid: energy stays non-negative, and building 1's state array
        // becomes 100, 111, 120.
        Assert.Equal(new[] { 100, 111, 120 }, PlayerData.Instance.GetBuildingUnitItemState(1));

        RunUntil(() => ReturningPlayer.IsShown("startGameBtnGO"), 600);
        // A chest is added before the second run so the treasure guide has one to open.
        MainTresaure.Instance.AddTreasure(1);
        TestGame.Click("startGameBtnGO");
        RunUntil(() => PlayerController.Instance.playerInputController.isCanTouch, 200);
        GameScene.Swipe("right");
        RunUntil(() => ReturningPlayer.IsShown("UIGuide/EnterTreasureObj"), 900);
        foreach (string step in new[] { "EnterTreasureObj", "OpenTreasureObj", "QuickOpenTreasureObj", "GetTreasureObj" })
        {
            ReturningPlayer.Tap(step);
        }
        // 150 frames let the opening of the chest play before its rewards are tapped.
        GameScene.RunFrames(150);
        ChestRewards.TapRewards(3);
        RunUntil(() => ReturningPlayer.IsShown("UIGuide/CharacterDetailObj"), 300);
        ReturningPlayer.Tap("CharacterDetailObj");
        ReturningPlayer.Tap("PropUpgradeObj");

        Assert.Equal(1, PlayerData.Instance.GetCharacterPopLevel(PlayerData.Instance.GetSelectedModel())[0]);
        Assert.Equal(": 9s", ReturningPlayer.TextOf("PropLevelItem1/PropTime"));
        // No not-enough panel after the upgrade shows that the guided character upgrade was paid
        // for.
        Assert.False(ReturningPlayer.Shows(PanelType.PropNotEnoughPanel));
    }

    [Fact]
    public void SectionsAreBuiltAheadAndRecycledBehind()
    {
        StartRun();

        RunTo(300f);

        RoadBase[] roads = UnityEngine.Object.FindObjectsOfType<RoadBase>();
        float z = Runner.position.z;
        // Every road has to end less than 20 units behind the runner. Example: with the runner at
        // z 300, every road must end past 280.
        Assert.All(roads, r => Assert.True(r.endPointTran.position.z > z - 20f));
        // At least one road must start more than 40 units ahead, at 340 or beyond in the same
        // example.
        Assert.Contains(roads, r => r.startPointTran.position.z > z + 40f);
    }

    [Fact]
    public void SwipesChangeLaneJumpAndRoll()
    {
        StartRun();

        GameScene.Swipe("right");
        GameScene.RunFrames(10);
        Assert.Equal(LaneType.Right, PlayerController.Instance.playerLaneController.curLaneType);
        // Ten frames give the lane change time to finish; x must be 1.8 to two decimals.
        Assert.Equal(1.8f, Runner.position.x, 2);

        GameScene.Swipe("up");
        RunUntil(() => Runner.position.y > 1.5f, 30);
        // The runner lands back in Run before the down swipe, because the roll is checked with no
        // frames in between.
        RunUntil(() => PlayerController.Instance.playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Run, 60);

        GameScene.Swipe("down");
        // No frame runs between the swipe and this assert, so the swipe has to set Roll at once.
        Assert.Equal(PlayerMoveController.PlayerMoveState.Roll, PlayerController.Instance.playerMoveController.playerState);
    }

    [Fact]
    public void AfterAFlightLandsTheRunCameraIsBackAndASwipeUpJumps()
    {
        StartRun();
        RunTo(65f);
        // Placed in the runner's own lane, 10 units ahead, so the run picks it up.
        Place("AircraftProp", 43, Runner.position.x, Runner.position.z + 10f);
        PlayerMoveController move = PlayerController.Instance.playerMoveController;
        RunUntil(() => move.isFly, 60);

        // RunOn keeps closing ad offers during the flight until the continue offer shows.
        RunOn(() => ReturningPlayer.Shows(PanelType.ContinueFlyPanel), 1000);
        ReturningPlayer.Tap("goCanelBtn");
        RunUntil(() => move.playerState == PlayerMoveController.PlayerMoveState.Run, 200);

        Assert.Equal(PlayerCamera.CameraType.Run, PlayerCamera.Instance.curCameraType);
        GameScene.Swipe("up");
        // As with the roll, the jump state has to be set by the swipe itself, with no frame run in
        // between.
        Assert.Equal(PlayerMoveController.PlayerMoveState.Jump, move.playerState);
    }

    [Fact]
    public void CoinsAddEnergyAndAMagnetStartsItsCountdownAndPullsInTheCoinsAhead()
    {
        StartRun();

        RunTo(46f);

        Assert.Equal(3, GameData.Instance.EnergyCount);
        Assert.Equal("3", ReturningPlayer.TextOf("GameUIPanel/Top/Energy"));
        Assert.True(GameData.Instance.IsMagnet);
        Assert.True(ReturningPlayer.IsShown("GameUIPanel/PropCountDown/MagnetCountDown"));
        // Read before running on, so the next assert counts only the coins the magnet pulls in
        // between z 46 and z 125: exactly three.
        int pulled = GameData.Instance.TaskCollectCoinByMagnet;
        RunTo(125f);
        Assert.Equal(pulled + 3, GameData.Instance.TaskCollectCoinByMagnet);
    }

    [Fact]
    public void AChestPickedUpWithEverySlotFullIsPassedWithoutAnError()
    {
        // All four slots start full, with open chests of item 1 at indexes 0 to 3.
        StartRun(p => p.SetMainTreasureItemDatas(Enumerable.Range(0, 4).Select(i => new MainTreasureItemData { state = MainTreasureState.Open, index = i, itemId = 1 }).ToList()));
        int collected = GameData.Instance.TaskCollectTreasure;
        Place("GiftBoxProp", 31, Runner.position.x, Runner.position.z + 10f);

        // Runs past the chest placed 10 units ahead; the pickup counts toward the task, while the
        // slot count stays at 4 and the log's error count at 0.
        RunTo(Runner.position.z + 15f);

        Assert.Equal(collected + 1, GameData.Instance.TaskCollectTreasure);
        Assert.Equal(4, MainTresaure.Instance.GetTreasureCount());
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void AShieldAbsorbsTheHitThatWouldKill()
    {
        StartRun();
        RunTo(56f);
        Assert.True(GameData.Instance.IsProtectShield);

        GameScene.Swipe("left");
        // RunTo passes even on death, so the asserts after it decide: the runner lives and the
        // shield is spent.
        RunTo(75f);

        Assert.False(GameData.Instance.IsDead);
        Assert.False(GameData.Instance.IsProtectShield);
    }

    [Fact]
    public void TurningIntoAnObstacleAlongsideBouncesBackAndCostsTheShield()
    {
        StartRun();
        RunTo(70f);
        Assert.True(GameData.Instance.IsProtectShield);

        GameScene.Swipe("left");
        GameScene.RunFrames(20);

        // After 20 frames the runner is back in the centre lane it turned from, alive, with the
        // shield gone.
        Assert.Equal(LaneType.Center, PlayerController.Instance.playerLaneController.curLaneType);
        Assert.False(GameData.Instance.IsProtectShield);
        Assert.False(GameData.Instance.IsDead);
    }

    [Fact]
    public void AHitWithoutAShieldEndsTheRunOnTheScoreScreen()
    {
        StartRun();
        GameScene.Swipe("left");
        RunTo(80f);
        // With no shield the left swipe ends the run before z 80, and RunTo stops at the death.
        Assert.True(GameData.Instance.IsDead);
        RunUntil(() => ReturningPlayer.Shows(PanelType.LastFlyPanel), 200);

        // Declining the offer that follows the death leads to the score screen.
        TestGame.Click("goCanelBtn");
        RunUntil(() => ReturningPlayer.Shows(PanelType.GameEndingScorePanel), 600);
        // 120 frames let the score count finish before its text is read.
        GameScene.RunFrames(120);

        // Rounded here, whereas the HUD cuts the score down, so the screen, the save's record and
        // this value agree.
        int score = Mathf.RoundToInt(GameData.Instance.ScoreCount);
        Assert.Equal(score.ToString(), ReturningPlayer.TextOf("GameEndingScorePanel/ScoreGroup/Count"));
        Assert.Equal(score, PlayerData.Instance.GetScoreHistoryRecord());
        Assert.False(GameData.Instance.IsRunning);
    }

    [Fact]
    public void KeysReviveTheRunner()
    {
        StartRun(p => p.AddPropNum(PropType.Key, 10));
        GameScene.Swipe("left");
        RunTo(80f);
        RunUntil(() => ReturningPlayer.Shows(PanelType.LastFlyPanel), 200);
        TestGame.Click("goCanelBtn");
        // The test waits for the button to exist before clicking it, because GameObject.Find only
        // returns it once it is active.
        RunUntil(() => GameObject.Find("resurBtnGO") != null, 300);

        TestGame.Click("resurBtnGO");
        GameScene.RunFrames(60);

        Assert.False(GameData.Instance.IsDead);
        Assert.True(PlayerData.Instance.GetPropNum(PropType.Key) < 10);
        float z = Runner.position.z;
        GameScene.RunFrames(30);
        // A rising z after 30 more frames shows that the revived runner is moving again.
        Assert.True(Runner.position.z > z);
    }

    [Fact]
    public void PauseStopsTheRunCancelResumesAndConfirmQuitsToTheScoreScreenAndTheSaveKeepsWhatTheRunEarnedAndKeysDoubleItsEnergy()
    {
        StartRun(p =>
        {
            p.AddPropNum(PropType.Key, 10);
            for (int i = 0; i < 10; i++)
            {
                AdvertisementData.Instance.SetAdEnable(AdvertisementData.SwitchType.gameEnd);
            }
        });
        // Read after the save is loaded and before the run, so it is the energy the player had at
        // the start.
        int energy = PlayerData.Instance.GetPropNum(PropType.Energy);
        RunTo(70f);

        TestGame.Click("goPauseBtn");
        float z = Runner.position.z;
        GameScene.RunFrames(30);
        Assert.True(ReturningPlayer.Shows(PanelType.PausePanel));
        // z is read right after the pause click, and it must not change over 30 frames.
        Assert.Equal(z, Runner.position.z);

        TestGame.Click("goCancelBtn");
        GameScene.RunFrames(30);
        Assert.True(Runner.position.z > z);

        TestGame.Click("goPauseBtn");
        // Pause and confirm are clicked with no frames in between.
        TestGame.Click("goSureBtn");
        RunUntil(() => ReturningPlayer.Shows(PanelType.GameEndingScorePanel), 300);

        // At the score screen the save already holds the start energy plus the run's energy.
        Assert.Equal(energy + GameData.Instance.EnergyCount, PlayerData.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(Mathf.RoundToInt(GameData.Instance.ScoreCount), PlayerData.Instance.GetScoreHistoryRecord());

        int earned = GameData.Instance.EnergyCount;
        TestGame.Click("doubleRewardBtn");
        GameScene.RunFrames(300);
        // Doubling adds the run's energy once more. Example: a start of 50 and 4 earned gives 58.
        Assert.Equal(energy + 2 * earned, PlayerData.Instance.GetPropNum(PropType.Energy));
        // The label shows the doubled amount after a plus sign and two spaces, such as "+  8".
        Assert.Equal("+  " + 2 * earned, ReturningPlayer.TextOf("GameEndingScorePanel/EnergyGroup/Count"));

        TestGame.Click("GameEndCloseBtn");
        GameScene.RunFrames(60);
        Assert.True(ReturningPlayer.Shows(PanelType.MaininterfacePanel));
    }

    [Fact]
    public void TheGateHoldsInputAndPauseThroughTheSpaceSequenceThenTheRunGoesOnInTheUnlockedSceneAndFlies()
    {
        StartRun(p => p.SetSceneState(2, 1));
        RunTo(65f);
        TurnDoorProp gate = Place("TurnDoorObs", 22, 0f, Runner.position.z + 10f).GetComponent<TurnDoorProp>();

        // Input closing is the sign that the gate's sequence has begun; pause is hidden, and the
        // scene type and sky have already switched while input is held.
        RunUntil(() => !PlayerController.Instance.playerInputController.isCanTouch, 60);
        Assert.True(gate.leftDoor.localPosition.x < 0f && gate.rightDoor.localPosition.x > 0f, "the doors open outward");
        Assert.False(GameUIPanel.Instance.goPauseBtn.activeSelf);
        Assert.Equal(SceneType.City2, GameData.Instance.CurRunSceneType);
        Assert.Equal("sky2", MainBgController.Instance.skyBg.sprite.name);
        RunUntil(() => PlayerController.Instance.playerInputController.isCanTouch, 120);
        Assert.True(GameUIPanel.Instance.goPauseBtn.activeSelf);
        // When input comes back, the pause button returns and the music is GameBackground2.
        Assert.Equal("GameBackground2", AudioManager.Instance.GetComponent<AudioSource>().clip.name);

        GameScene.RunFrames(26);
        Assert.False(PlayerController.Instance.playerMoveController.isFly);
        GameScene.RunFrames(2);
        Assert.Equal(PlayerMoveController.FlyType.TurnDoorFly, PlayerController.Instance.playerMoveController.flyType);
        // Flight must not have begun 26 frames after input returned, but must be TurnDoorFly by
        // 28.
        Assert.True(PlayerController.Instance.playerMoveController.isFly);
        // Each section's name carries an id after a colon, so "Section:12" yields 12, which is
        // looked up for its start scene; every section present must be City2 and none City.
        string[] scenes = UnityEngine.Object.FindObjectsOfType<Section>().Select(s => SectionData.Instance.GetStartSceneType(int.Parse(s.name.Split(':')[1]))).ToArray();
        Assert.Contains("City2", scenes);
        Assert.DoesNotContain("City", scenes);

        RunUntil(() => ReturningPlayer.Shows(PanelType.ContinueFlyPanel), 1500);
        // The fog keeps City for the whole flight and changes to City2 only after the continue
        // offer is declined.
        Assert.Equal(SceneType.City, FogController.Instance.curFogSceneType);
        ReturningPlayer.Tap("goCanelBtn");
        RunUntil(() => FogController.Instance.curFogSceneType == SceneType.City2, 900);
    }

    [Fact]
    public void InCity3AShieldHitJustBeforeTheWayBackKeepsItsPropsAndTheRunComesBackToTheCity()
    {
        StartRun(p => { p.SetBuildUnitUnlockState(2, 1); p.SetSceneState(3, 1); p.SetSelectScene(3); });
        // City3's other speed-four section holds an aircraft; taken, its flight would pass over the way back.
        Transform lane = null;
        RunOn(() =>
        {
            // Every aircraft is hidden on each frame until a LaneProp appears.
            foreach (AircraftProp aircraft in UnityEngine.Object.FindObjectsOfType<AircraftProp>())
            {
                aircraft.gameObject.SetActive(false);
            }
            lane = UnityEngine.Object.FindObjectsOfType<LaneProp>().Select(l => l.transform).FirstOrDefault();
            return lane != null;
        }, 3000);
        // The run stops 45 units short of the lane, still in City3.
        RunTo(lane.position.z - 45f);
        Assert.Equal(SceneType.City3, FogController.Instance.curFogSceneType);

        PlayerController.Instance.playerPropController.StartProtectShield(5f);
        // The wall lies 3 units ahead in the runner's lane, so the shield takes the hit at once.
        Place("ObsWall", 21, Runner.position.x, Runner.position.z + 3f);
        RunUntil(() => !GameData.Instance.IsProtectShield, 30);

        Assert.True(lane.gameObject.activeInHierarchy);
        // Exactly one camera, background and white screen prop each must be left after the hit;
        // with the lane still active, the run then returns to City with multi-lane input, the run
        // camera and the runner alive.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<CameraProp>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BgPsProp>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<WhiteScreenProp>());
        RunUntil(() => GameData.Instance.CurRunSceneType == SceneType.City, 300);
        Assert.Equal(PlayerInputControllor.InputLaneModel.MultiLane, PlayerController.Instance.playerInputController.inputLaneModel);
        Assert.Equal(PlayerCamera.CameraType.Run, PlayerCamera.Instance.curCameraType);
        Assert.False(GameData.Instance.IsDead);
    }

    [Fact]
    public void OnTheGateSectionsSlopeTheRunnerGoesAtHalfItsLevelsSpeedAndAfterItAtFullSpeedAndTheSlopeCountsOnce()
    {
        StartRun();
        PlayerMoveController move = PlayerController.Instance.playerMoveController;
        // The runner keeps to the middle lane, where the slope is; the obstacles and aircraft on the way are taken out.
        RunOn(() =>
        {
            // Concat<ItemBase> joins the obstacles and the aircraft into one sequence; all of them
            // are hidden on each frame until the slope starts.
            foreach (ItemBase item in UnityEngine.Object.FindObjectsOfType<ObstacleBase>().Concat<ItemBase>(UnityEngine.Object.FindObjectsOfType<AircraftProp>()))
            {
                item.gameObject.SetActive(false);
            }
            return LadderChangeSpeed.isLaddering;
        }, 4000);
        float level = PlayerMoveData.Instance.GetCurLevelSpeed();
        int slopes = GameData.Instance.TaskUpperSlope;

        GameScene.RunFrames(2);
        // Checked to one decimal two frames after the slope starts. Example: a level speed of 20
        // gives 10.0.
        Assert.Equal(level / 2f, move.moveSpeed, 1);
        RunUntil(() => !LadderChangeSpeed.isLaddering, 60);
        Assert.Equal(level, move.moveSpeed);
        // Full speed is back once the slope ends, and the slope task rises by exactly one.
        Assert.Equal(slopes + 1, GameData.Instance.TaskUpperSlope);
    }
}
