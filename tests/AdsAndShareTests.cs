/*
 * Runs the game through a GameRun host, using scripted commands such as wait, click and show, and
 * checks the printed screen and log text for the rewarded-video, screenshot-share, rating,
 * purchase and ad flows. Every test creates its own GameRun in a using block and launches the game
 * before giving it any commands. Climb, KeyToNextStep and LoseRun move the player or end a run.
 * Between commands the tests read or set static game state directly:
 * PlayerController.mDeathByFall, IAPManager.Instance and Ads.instance.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class AdsAndShareTests
{
    [Fact]
    public void RewardedVideoRevivesOneStepBackOrOnTheNextStandingStep()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(3);
            // This is where the player stands before the missed step; after the rewarded video the
            // player must be back at exactly this position.
            Vector3 standing = GameObject.Find("PlayerPos").transform.position;
            Assert.Contains("== RewardedVideoPanel ==", game.Do(game.KeyToNextStep(false), "wait 1", "show"));
            // The countdown image must still be more than a fifth full one second after the panel
            // opens.
            Assert.True(game.Object("Timer").GetComponent<Image>().fillAmount > 0.2f);
            string screen = game.Do("click WatchVideo", "show");
            Assert.Contains("[ads] rewarded video shown", screen);
            Assert.Contains("HandleRewardBasedVideoRewarded event received for 10 coins", screen);
            Assert.DoesNotContain("== RewardedVideoPanel ==", screen);
            Assert.Equal(standing, game.Object("Player").transform.position);
            game.Climb(2);

            // No key is pressed here, so waiting 5 seconds lets the player fall; the panel must
            // open with mDeathByFall set.
            Vector3 fallen = GameObject.Find("PlayerPos").transform.position;
            Assert.Contains("== RewardedVideoPanel ==", game.Do("wait 5", "show"));
            Assert.True(PlayerController.mDeathByFall);
            game.Do("click ContinueVideo", "wait 0.3");
            Vector3 revived = game.Object("Player").transform.position;
            // After a fall, the revive places the player more than 0.6 above the recorded fallen
            // position.
            Assert.True(revived.y > fallen.y + 0.6f);
            Assert.Contains("[facebook] app event final_score_with_ad", game.Log);

            // When the run is lost again after the two revives in this run, ShowResult leads to
            // the game over screen.
            game.Climb(1);
            game.Do(game.KeyToNextStep(false), "wait 1");
            Assert.Contains("== GameOverUI ==", game.Do("click ShowResult", "show"));
        }
    }

    [Fact]
    public void ScreenshotShareWritesThePngThenSharesIt()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(2);
            game.LoseRun();
            string screen = game.Do("click TakeScreenShot", "show");
            Assert.Contains("ScreenShotScore: 2", screen);
            Assert.DoesNotContain("[RestartGame]", screen);
            // The screenshot is read back through the stub's LoadImage, which keeps only the size,
            // so the test checks that the file is a PNG of 720 by 1280.
            string png = Path.Combine(game.DataPath, "CameraScreenShot.png");
            Texture2D shot = new Texture2D(1, 1);
            Assert.True(shot.LoadImage(File.ReadAllBytes(png)));
            Assert.Equal(720, shot.width);
            Assert.Equal(1280, shot.height);
            // The file is shared only after about 0.6 s of waiting, and the RestartGame button
            // appears about a second later.
            Assert.Contains("[share] file " + png + " (exists)", game.Do("wait 0.6"));
            Assert.Contains("[RestartGame]", game.Do("wait 1", "show"));

            // Sharing from the store sends the challenge text with score 0 and no file.
            string shared = game.Do("click MainMenuButton", "wait 1.5", "click OpenStore", "click AddFiveCoinsByShare");
            Assert.Contains("I Challenge you to beat my Score 0", shared);
            Assert.DoesNotContain("[share] file", shared);
        }
    }

    /// <summary>
    /// Launches the game and loses two runs, restarting between them, so that the caller reaches a
    /// second game over.
    /// </summary>
    static void TwoGameOvers(GameRun game)
    {
        game.Launch();
        game.Do("wait 1.5", "click PlayGameButton");
        game.LoseRun();
        game.Do("click RestartGame", "wait 0.1");
        game.LoseRun();
    }

    [Fact]
    public void RatePromptOnTheSecondGameOverUntilRated()
    {
        using (GameRun game = new GameRun())
        {
            TwoGameOvers(game);
            Assert.Contains("== FeedBackPanel ==", game.Do("show"));
            string screen = game.Do("click NoThanksButtonPressed", "show");
            Assert.Contains("== GameOverUI ==", screen);
            Assert.DoesNotContain("== FeedBackPanel ==", screen);

            // In the second round, accepting the prompt opens the store page and then returns to
            // the game over screen.
            TwoGameOvers(game);
            Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", game.Do("click FeedBackButtonPressed"));
            Assert.Contains("== GameOverUI ==", game.Do("show"));

            // Once the game has been rated, the panel no longer opens on a later second game over.
            TwoGameOvers(game);
            Assert.DoesNotContain("== FeedBackPanel ==", game.Do("show"));
        }
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndOnlyAPaidOneChangesTheStore()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            // With no real store, both purchases fail and the remove-ads entry stays on the
            // screen.
            string log = game.Do("wait 1.5", "click OpenStore", "click RemoveAds", "click BuyProductCoinPurhase");
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'jump_kitty_jump_remove_ads'", log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'jump_kitty_jump_1_coins_100'", log);
            Assert.Contains("[RemoveAds]", game.Do("show"));
            Assert.Contains("Not supported on this platform", game.Do("click BackToManiMenu", "click RestorePurchases"));

            game.Do("click OpenStore");
            // Purchases are passed straight to ProcessPurchase so that they act as paid ones; only
            // these change the coins and hide RemoveAds.
            IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(IAPManager.buyCoinsProduct)));
            IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(IAPManager.removeAdsProduct)));
            string screen = game.Do("show");
            Assert.Contains("StoreCoins: 100", screen);
            Assert.DoesNotContain("[RemoveAds]", screen);
            Assert.False(game.Object("RemoveAdsPrice").activeSelf);
            // After ads are removed, four more lost games must print neither a banner nor an
            // interstitial anywhere in the log.
            for (int i = 0; i < 4; i++)
                {
                game.Do("click BackToManiMenu", "click PlayGameButton");
                game.LoseRun();
                game.Do("click NoThanksButtonPressed", "click MainMenuButton", "wait 0.1", "click OpenStore");
            }
            Assert.DoesNotContain("[ads] banner shown", game.Log);
            Assert.DoesNotContain("[ads] interstitial shown", game.Log);
        }
    }

    [Fact]
    public void BannerInPlayInterstitialFromTheFourthGameAndBannerRetry()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            Assert.Contains("banner: hidden", game.Do("wait 1.5", "show"));
            Assert.Contains("banner: hidden", game.Do("click OpenStore", "show"));
            Assert.Contains("banner: shown", game.Do("click Selected", "show"));
            // In the first three games neither the Play click nor the lost run prints an
            // interstitial; in the fourth, both do. The fifth Play click prints none.
            for (int i = 1; i <= 4; i++)
            {
                if (i > 1) Assert.Equal(i == 4, game.Do("click PlayGameButton").Contains("[ads] interstitial shown"));
                Assert.Equal(i == 4, game.LoseRun().Contains("[ads] interstitial shown"));
                Assert.Contains("banner: hidden", game.Do("click NoThanksButtonPressed", "click MainMenuButton", "wait 0.1", "show"));
            }
            Assert.DoesNotContain("[ads] interstitial shown", game.Do("click PlayGameButton"));

            game.Launch();
            // An empty banner id makes the banner load fail with the no-ad-unit message; once the
            // id is restored, the banner loads within two seconds of waiting.
            Ads.instance._Banner_ID = "";
            game.Do("wait 1.1");
            Ads.instance.ShowInterstitial_GP();
            Assert.Contains("Loaded video", game.Log);
            Assert.Contains("HandleFailedToReceiveAd event received with message: No ad unit id", game.Log);
            Ads.instance._Banner_ID = "ca-app-pub-3940256099942544/6300978111";
            Assert.Contains("HandleAdLoaded event received", game.Do("wait 2"));
        }
    }
}
