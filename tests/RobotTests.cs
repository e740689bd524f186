using UnityEngine;
using Xunit;

public class RobotTests
{
    /// <summary>
    /// Launched with the robot switch, the menu's start begins a run that the bot plays: it jumps
    /// a barrier in its lane, goes around a wall beside a wall in the left lane, comes back and rolls
    /// under a roll obstacle.
    /// </summary>
    [Fact]
    public void WithTheRobotSwitchTheBotJumpsChangesLanesAroundWallsRollsAndPassesSeveralSectionsWithoutAHit()
    {
        string folder = ReturningPlayer.Boot();
        GameScene.Start(folder, true);
        GameScene.RunFrames(400);
        TestGame.Click("startGameBtnGO");
        RunTests.RunUntil(() => ReturningPlayer.Shows(PanelType.AdSkillPanel), 300);
        TestGame.Click("AdSkillCloseBtn");
        float z = RunTests.Runner.position.z;
        RunTests.Place("ObsBarrier", 23, 0f, z + 15f);
        RunTests.Place("ObsWall", 21, 0f, z + 30f);
        RunTests.Place("ObsWall", 21, -1.8f, z + 38f);
        RunTests.Place("RollObstacle", 10, 0f, z + 70f);
        PlayerController player = PlayerController.Instance;

        RunTests.RunUntil(() => player.playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Jump, 60);
        RunTests.RunUntil(() => player.playerLaneController.curLaneType == LaneType.Right, 60);
        RunTests.RunUntil(() => player.playerLaneController.curLaneType == LaneType.Center, 60);
        RunTests.RunUntil(() => player.playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Roll, 90);
        RunTests.RunUntil(() =>
        {
            if (ReturningPlayer.Shows(PanelType.ContinueFlyPanel))
            {
                TestGame.Click("goCloseBtn");
            }
            return RunTests.Runner.position.z >= z + 400f || GameData.Instance.IsDead;
        }, 3000);

        Assert.False(GameData.Instance.IsDead);
        Assert.Equal(0f, GameData.Instance.PreTimeCollision);
    }
}
