/*
 * Tests the store and its unlock rules, with progress kept in PlayerPrefs. Numbered keys hold
 * characters and Themes keys hold themes, alongside Coins, HighestScore, GameplayCounter,
 * ConsecutiveDays and SysDateTime. Tests write these values directly before opening the store or
 * relaunching to simulate progress, and relaunches check what was kept. Score and games-played
 * unlocks are applied on store opening and at launch. Day streaks are counted from the saved
 * launch time, and coins come from videos and shares and are spent through BuyButton.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Saves the last launch time as the given number of days before now, in DateTime.ToBinary
    /// form, for the next launch to compare against.
    /// </summary>
    static void DaysAgo(int days)
    {
        PlayerPrefs.SetString("SysDateTime", DateTime.Now.AddDays(-days).ToBinary().ToString());
    }

    [Fact]
    public void StoreSelectsUnlockedItemsAndExplainsLockedOnes()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            // Character 1 and theme 1 are marked unlocked before the store opens.
            PlayerPrefs.SetInt("1", 1);
            PlayerPrefs.SetInt("Themes1", 1);
            string screen = game.Do("wait 1.5", "click OpenStore", "show");
            Assert.Contains("== Store ==", screen);
            Assert.DoesNotContain("== MainMenu ==", screen);
            // Opening the store hides the Player and removes every Cube-tagged step.
            Assert.False(game.Object("Player").activeSelf);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));

            game.Do("click PlayerSelect1");
            Assert.Equal("Players/1", game.Object("Player").GetComponent<SpriteRenderer>().sprite.name);
            // Clicking a locked character shows its unlock rule instead of selecting it. OkButton
            // closes the description, and PlayerID stays at the unlocked character 1.
            Assert.Contains("Description: Reach 150 Score.", game.Do("click PlayerSelect4", "show"));
            Assert.DoesNotContain("Description:", game.Do("click OkButton", "show"));
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerID"));

            game.Do("click SelectThemeScreen", "click SelectTheme1");
            // Selecting theme 1 swaps the obstacle sprites and both background materials for that
            // theme's resources.
            Assert.Equal("Themes/1/OB2", game.Find<CubePathGenerator>().obstacles[1].GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Themes/1/BgMaterial", game.Object("BGQuad").GetComponent<MeshRenderer>().material.name);
            Assert.Equal("Themes/1/BgMaterial 1", game.Object("BGQuadOverlay").GetComponent<MeshRenderer>().material.name);
            Assert.Contains("Description: Reach 250 Score.", game.Do("click SelectTheme4", "show"));
            game.Do("click OkButton", "click SelectCharacterScreen");
            Assert.True(game.Object("Characters").activeSelf);

            // Escape from the store returns to the menu and rebuilds the path, while the Selected
            // button starts play directly.
            screen = game.Do("key Escape", "show");
            Assert.Contains("== MainMenu ==", screen);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Cube"));
            Assert.Contains("== GameplayUI ==", game.Do("click OpenStore", "click Selected", "show"));

            // After a relaunch the chosen character and theme are still applied, and
            // BackToManiMenu returns from the store to the menu.
            game.Launch();
            Assert.Equal("Players/1", game.Object("Player").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Themes/1/BgMaterial", game.Object("BGQuad").GetComponent<MeshRenderer>().material.name);
            Assert.Contains("== MainMenu ==", game.Do("wait 1.5", "click OpenStore", "click BackToManiMenu", "show"));
        }
    }

    [Fact]
    public void BestScoreAndGamesPlayedUnlockAtTheNextStoreOpening()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            // A best of 300 and 75 games played unlock characters 4, 5, 8 and 9 and themes 4 and 5
            // on opening the store. Characters 6, 14 and 10 and theme 6 stay locked, and slot 5's
            // image turns plain white.
            PlayerPrefs.SetInt("HighestScore", 300);
            PlayerPrefs.SetInt("GameplayCounter", 75);
            game.Do("wait 1.5", "click OpenStore");
            foreach (string key in new[] { "4", "5", "Themes4", "8", "9", "Themes5" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
            foreach (string key in new[] { "6", "14", "10", "Themes6" }) Assert.Equal(0, PlayerPrefs.GetInt(key));
            Assert.Equal(new Color(1, 1, 1, 1), game.Object("PlayerSelect5").transform.GetChild(0).GetComponent<Image>().color);
            game.Do("click PlayerSelect5");
            Assert.Equal("Players/5", game.Object("Player").GetComponent<SpriteRenderer>().sprite.name);

            // Raising the values to 1000 and 200 and relaunching unlocks the remaining listed
            // items without opening the store, and reports achievement 4.
            PlayerPrefs.SetInt("HighestScore", 1000);
            PlayerPrefs.SetInt("GameplayCounter", 200);
            game.Launch();
            foreach (string key in new[] { "6", "14", "10", "11", "13", "Themes6" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.Contains("YOUR_ACHIEVEMENT_ID_4", game.Do("click ShowAchievements"));
        }
    }

    [Fact]
    public void DaysInARowUnlockAndAGapStartsAgain()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            // The first launch starts the streak at 1.
            Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDays"));
            DaysAgo(1);
            game.Launch();
            // A launch one day later raises the streak to 2. That unlocks character 1, theme 1 and
            // achievement 1, and character 2's description shows progress as 2/5.
            Assert.Equal(2, PlayerPrefs.GetInt("ConsecutiveDays"));
            Assert.Equal(1, PlayerPrefs.GetInt("1"));
            Assert.Equal(1, PlayerPrefs.GetInt("Themes1"));
            Assert.Contains("YOUR_ACHIEVEMENT_ID_1", game.Do("click ShowAchievements"));
            Assert.Contains("Description: Play 2/5 Days a Row.", game.Do("wait 1.5", "click OpenStore", "click PlayerSelect2", "show"));

            // Starting from 4 and launching one day later reaches 5, unlocking character 2, theme
            // 3 and achievement 2.
            PlayerPrefs.SetInt("ConsecutiveDays", 4);
            DaysAgo(1);
            game.Launch();
            Assert.Equal(1, PlayerPrefs.GetInt("2"));
            Assert.Equal(1, PlayerPrefs.GetInt("Themes3"));
            Assert.Contains("YOUR_ACHIEVEMENT_ID_2", game.Do("click ShowAchievements"));

            // A two-day gap resets the streak to 1.
            DaysAgo(2);
            game.Launch();
            Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDays"));
        }
    }

    [Fact]
    public void CoinsFromVideosSharesAndTheVideoCharacterAreKept()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            // Each video click adds 10 coins, so two clicks give 20.
            game.Do("wait 1.5", "click OpenStore", "click AddTenCoinByWatchingVideo", "click AddTenCoinByWatchingVideo");
            Assert.Contains("StoreCoins: 20", game.Do("show"));
            // Ten shares, each followed by 2 s, fill the share counter to 10/10 and unlock theme
            // 2.
            for (int i = 0; i < 10; i++) game.Do("click AddFiveCoinsByShare", "wait 2");
            Assert.Contains("ShareCounter: 10/10", game.Do("show"));
            Assert.Equal(1, PlayerPrefs.GetInt("Themes2"));

            // Character 3 is unlocked through OnUnlockButton and immediately becomes the player
            // sprite.
            game.Do("click PlayerSelect3", "click OnUnlockButton", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("3"));
            Assert.Equal("Players/3", game.Object("Player").GetComponent<SpriteRenderer>().sprite.name);

            // Coins persist across a relaunch: 20 show in the menu, and one more video makes 30.
            game.Launch();
            Assert.Contains("Coins: 20", game.Do("show"));
            Assert.Contains("StoreCoins: 30", game.Do("wait 1.5", "click OpenStore", "click AddTenCoinByWatchingVideo", "show"));
        }
    }

    [Fact]
    public void BuyingWithTooFewCoinsShowsThePopUpElseUnlocksAndShowsTheRest()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            game.Do("wait 1.5", "click OpenStore");
            // Buying character 4 with no coins shows a pop-up that is gone within 3 s and leaves
            // the character locked.
            game.Find<EconomyStore>().BuyButton(4);
            Assert.Contains("PopUp: You Don't Have Enough Coins.", game.Do("show"));
            Assert.Equal(0, PlayerPrefs.GetInt("4"));
            Assert.DoesNotContain("PopUp:", game.Do("wait 3", "show"));

            // With 150 coins the same purchase unlocks character 4 and leaves 50, so it costs 100.
            PlayerPrefs.SetInt("Coins", 150);
            game.Launch();
            game.Do("wait 1.5", "click OpenStore");
            game.Find<EconomyStore>().BuyButton(4);
            Assert.Equal(1, PlayerPrefs.GetInt("4"));
            Assert.Contains("StoreCoins: 50", game.Do("show"));
        }
    }
}
