/*
 * Checks first launch and basic play. After the 1.5 s intro, the main menu shows zero high score
 * and coins, and the ad, analytics and Facebook services log their start. Climbing then adds
 * score, extends the path and moves the camera up.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void LaunchShowsTheMenuAndStartsTheServices()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            string screen = game.Do("wait 1.5", "show");
            Assert.Contains("== MainMenu ==", screen);
            Assert.Contains("HighScore: 0", screen);
            Assert.Contains("Coins: 0", screen);
            Assert.Contains("[ads] initialized", game.Log);
            Assert.Contains("OnInitialized: PASS", game.Log);
            Assert.Contains("[analytics] initialized", game.Log);
            Assert.Contains("App Activated", game.Log);
            Assert.Contains("Login Sucess", game.Log);
            // The path already holds five steps before any play.
            Assert.Equal(5, game.Find<CubePathGenerator>().mCubePath.Count);
        }
    }

    [Fact]
    public void ClimbingScoresEachStepGrowsThePathAndDropsOldSteps()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            float cameraStart = Camera.main.transform.position.y;
            game.Climb(12);
            Assert.Contains("Score: 12", game.Do("show"));
            CubePathGenerator path = game.Find<CubePathGenerator>();
            // After 12 steps the path holds more than 12 entries, and a positive count2 is taken
            // as the sign that old steps were dropped.
            Assert.True(path.mCubePath.Count > 12);
            Assert.True(path.count2 > 0);
            // The camera must have followed the player up by more than 5 units.
            Assert.True(Camera.main.transform.position.y > cameraStart + 5);
        }
    }
}
