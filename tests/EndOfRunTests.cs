/*
 * Plays whole runs through GameRun's text commands and checks each way a run ends. A wrong-side
 * jump with no video ad loaded goes straight to GameOverUI. A fall or an obstacle hit with an ad
 * loaded first offers the rewarded video panel. Each test launches a fresh engine and waits 1.5 s
 * before pressing PlayGameButton. A relaunch inside the same GameRun keeps its data folder, so
 * saved scores carry across launches.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class EndOfRunTests
{
    [Fact]
    public void WrongSideEndsTheRunAndTheBestIsKeptForTheNextLaunch()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(4);
            // Clearing the loaded flag before the losing jump means no rewarded video can be
            // offered, so the result screen must come up directly.
            RewardBasedVideoAd.Instance.loaded = false;
            // KeyToNextStep(false) returns the arrow for the side the next step is not on, which
            // ends the run.
            string screen = game.Do(game.KeyToNextStep(false), "wait 2", "show");
            Assert.Contains("== GameOverUI ==", screen);
            Assert.DoesNotContain("== RewardedVideoPanel ==", screen);
            Assert.Contains("TotalScore: 4", screen);
            Assert.Contains("BestRecord: Best Record: 4", screen);
            Assert.Contains("[facebook] app event final_score 4", game.Log);
            Assert.Contains("Update Score Success", game.Log);

            // The second launch reads the same data folder, so the best of 4 saved above must
            // reappear as the menu high score.
            game.Launch();
            Assert.Contains("HighScore: 4", game.Do("show"));
        }
    }

    [Fact]
    public void AFallingStepAndAnObstacleEndTheRunThroughTheRewardedPanel()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(2);
            // No key is pressed for 3 s after two steps, so the run ends by falling, and the
            // still-loaded ad brings up the rewarded panel.
            Assert.Contains("== RewardedVideoPanel ==", game.Do("wait 3", "show"));
            Assert.True(PlayerController.mDeathByFall);
            string screen = game.Do("click ShowResult", "show");
            Assert.Contains("BestRecord: Best Record: 2", screen);

            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            // ClimbToObstacle climbs until an obstacle sits beside the next step and returns the
            // key that jumps into it, or null if none turns up within 80 steps.
            string key = game.ClimbToObstacle();
            Assert.Contains("[sound] Sounds/ObstacleDeath", game.Do(key, "wait 0.5"));
            Assert.True(game.Object("DeathEffect").activeSelf);
            // The static fall flag was left true by the previous run, so this checks that an
            // obstacle death resets it.
            Assert.False(PlayerController.mDeathByFall);
            Assert.Contains("== RewardedVideoPanel ==", game.Do("show"));
        }
    }

    [Fact]
    public void ObstacleWithoutAnAdGoesToTheResultAfterAMoment()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            string key = game.ClimbToObstacle();
            RewardBasedVideoAd.Instance.loaded = false;
            // Without a loaded ad, the obstacle death does not show the result at once; it appears
            // within half a second.
            Assert.DoesNotContain("== GameOverUI ==", game.Do(key, "show"));
            Assert.Contains("== GameOverUI ==", game.Do("wait 0.5", "show"));
        }
    }

    [Fact]
    public void ReplayGoesStraightIntoPlayAndHomeGoesToTheMenu()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(1);
            game.LoseRun();
            // RestartGame skips the menu: after 0.1 s the gameplay UI is up with the score back at
            // 0, and climbing scores again.
            string screen = game.Do("click RestartGame", "wait 0.1", "show");
            Assert.Contains("== GameplayUI ==", screen);
            Assert.Contains("Score: 0", screen);
            game.Climb(1);
            Assert.Contains("Score: 1", game.Do("show"));

            game.LoseRun();
            game.Do("click NoThanksButtonPressed");
            screen = game.Do("click MainMenuButton", "wait 0.1", "show");
            Assert.Contains("== MainMenu ==", screen);
            Assert.DoesNotContain("== GameplayUI ==", screen);
        }
    }
}
