/*
 * Places a roll obstacle ahead of the runner in the right lane. It checks that rolling under the
 * obstacle passes it and counts a slide-through, while running into it ends the run.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    [Fact]
    public void RollingPassesUnderTheRollObstacleAndRunningIntoItIsAHit()
    {
        RunTests.StartRun();
        GameScene.Swipe("right");
        int passed = GameData.Instance.TaskSlideThroughObstacle;

        float z = SpawnRollObstacle(15f);
        // The roll starts 8 units before the obstacle and the run continues 2 units past it.
        RunTests.RunTo(z - 8f);
        GameScene.Swipe("down");
        RunTests.RunTo(z + 2f);
        Assert.False(GameData.Instance.IsDead);
        Assert.Equal(passed + 1, GameData.Instance.TaskSlideThroughObstacle);

        z = SpawnRollObstacle(12f);
        RunTests.RunTo(z + 2f);
        Assert.True(GameData.Instance.IsDead);
    }

    /// <summary>In the right lane, which the first section keeps clear until its barrier.</summary>
    static float SpawnRollObstacle(float ahead)
    {
        return RunTests.Place("RollObstacle", 10, 1.8f, RunTests.Runner.position.z + ahead).position.z;
    }
}
