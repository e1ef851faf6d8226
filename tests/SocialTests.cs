/*
 * Exercises social features against GameRun's local score server. It covers Play Games sign-in
 * with leaderboards and achievements, and Facebook login with score submission. It checks friends
 * and global boards with ranking, trophies and paging, and profile pictures cached in the
 * persistent data folder. It also checks that the board closes on a cancelled login or a failing
 * server. StartServer starts the server, points the game at it through STANDIN_SERVER and sets the
 * Facebook user. Passing null leaves no user, which the game reports as a cancelled login.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Leaderboard rows are the children of the named scroll object's first child.
    /// </summary>
    static Transform Rows(string scroll) { return GameObject.Find(scroll).transform.GetChild(0); }
    /// <summary>
    /// Reads the Text component of a named child of a row, such as name, Counter or score.
    /// </summary>
    static string Text(Transform row, string child) { return row.Find(child).GetComponent<Text>().text; }

    [Fact]
    public void PlayGamesKeepsScoresAndAchievementsWhileSignedIn()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            Assert.Contains("[play games] signed in", game.Log);
            game.Do("wait 1.5", "click PlayGameButton");
            game.Climb(3);
            game.LoseRun();
            game.Do("click MainMenuButton", "wait 0.1");
            // While signed in, the all-time board and the amateur achievement both record the
            // run's 3.
            Assert.Contains("(AllTime): best 3", game.Do("click ShowLeaderboardUIAllTime"));
            Assert.Contains("YOUR_ACHIEVEMENT_ID_AMATEUR 3", game.Do("click ShowAchievements"));

            // After signing out, a 4-point run must not reach the Today board, which still reports
            // 3.
            Assert.Contains("[play games] signed out", game.Do("click OnLogOut"));
            game.Do("click PlayGameButton");
            game.Climb(4);
            game.LoseRun();
            game.Do("click NoThanksButtonPressed");
            Assert.Contains("(Today): best 3", game.Do("click MainMenuButton", "wait 0.1", "click ShowLeaderboardToday"));
            Assert.Contains("[play games] signed in", game.Do("click OnLogOut", "click LogIn"));
        }
    }

    [Fact]
    public void FacebookLoginSubmitsOnceThenLogsInSilentlyAndLogsOut()
    {
        using (GameRun game = new GameRun())
        {
            game.StartServer();
            // HighestScore is set before launch so the first Facebook login submits it, as the
            // logged JSON for user 1001 with 30 shows.
            PlayerPrefs.SetInt("HighestScore", 30);
            game.Launch();
            Assert.Contains("SCORE SUBMITED!{\"fbid\":\"1001\",\"score\":30}", game.Do("wait 1.5", "click Leaderboard", "wait 0.5"));
            Assert.Contains("== SocialLeaderboard ==", game.Do("show"));
            string dialogs = game.Do("click ClosedPressed", "click FacebookShare", "click FacebookGameRequest", "click FacebookInvite");
            Assert.Contains("[facebook] share link", dialogs);
            Assert.Contains("[facebook] game request", dialogs);
            Assert.Contains("[facebook] app invite", dialogs);

            game.Launch();
            // The second launch logs in silently: the board does not open by itself and the user
            // id is restored.
            Assert.DoesNotContain("== SocialLeaderboard ==", game.Do("wait 1.5", "show"));
            Assert.Equal("1001", FacebookScript.mInstance.GetUserFBId());
            game.Do("click PlayGameButton");
            game.Climb(35);
            game.LoseRun();
            // Losing a 35-point run submits the new best straight to the server, read back through
            // the server's global board.
            Assert.Contains("{\"fbid\":\"1001\",\"score\":35}", game.Board());

            // Logging out from the board closes it, clears the stored user id and writes
            // FBLoggedIn as 0.
            game.Do("click MainMenuButton", "wait 0.1", "click Leaderboard", "wait 0.5", "click Logout", "wait 1");
            Assert.DoesNotContain("== SocialLeaderboard ==", game.Do("show"));
            Assert.Equal("", FacebookScript.mInstance.GetUserFBId());
            Assert.Equal(0, PlayerPrefs.GetInt("FBLoggedIn"));
        }
    }

    [Fact]
    public void CancelledLoginClosesTheBoard()
    {
        using (GameRun game = new GameRun())
        {
            game.StartServer(null);
            game.Launch();
            string screen = game.Do("wait 1.5", "click Leaderboard", "show");
            Assert.Contains("User cancelled login", game.Log);
            Assert.DoesNotContain("== SocialLeaderboard ==", screen);
            Assert.Contains("== MainMenu ==", screen);
        }
    }

    [Fact]
    public void FriendsAndGlobalBoardsRankAndPage()
    {
        using (GameRun game = new GameRun())
        {
            game.StartServer();
            // Two friends get 50 and 20, and 25 other ids, 9001 to 9025, get 1 to 25. With the
            // player's 30, the global board therefore holds 28 entries.
            game.Submit("2001", 50);
            game.Submit("2002", 20);
            for (int i = 1; i <= 25; i++) game.Submit("90" + i.ToString("00"), i);
            PlayerPrefs.SetInt("HighestScore", 30);
            game.Launch();
            game.Do("wait 1.5", "click Leaderboard", "wait 0.5");
            Transform friends = Rows("FriendsScroll");
            // The three friend rows are sorted by score: 50, then the player's 30 shown as Me,
            // then 20. Second place gets the silver trophy, and only the player's row has the
            // border sprite.
            Assert.Equal(3, friends.childCount);
            Transform first = friends.GetChild(0), me = friends.GetChild(1), third = friends.GetChild(2);
            Assert.Equal(new[] { "Mia", "Me", "Leo" }, new[] { Text(first, "name"), Text(me, "name"), Text(third, "name") });
            Assert.Equal(new[] { "1", "2", "3" }, new[] { Text(first, "Counter"), Text(me, "Counter"), Text(third, "Counter") });
            Assert.Equal("30", Text(me, "score"));
            Assert.Equal("leaderboard/trophy_silver", me.Find("Trophies").GetComponent<Image>().sprite.name);
            Assert.Equal("leaderboard/Icon_Border_me", me.Find("place_holder").GetComponent<Image>().sprite.name);
            Assert.Null(first.Find("place_holder").GetComponent<Image>().sprite);

            game.Do("click OpenGlobalLeaderboard");
            Transform global = Rows("GlobalScroll");
            // The global board loads 20 rows first. Scrolling GlobalScroll to 0.05 loads the other
            // 8, and rank 21 shows no trophy.
            Assert.Equal(20, global.childCount);
            game.Do("scroll GlobalScroll 0.05", "wait 0.2");
            Assert.Equal(28, global.childCount);
            Assert.Equal("21", Text(global.GetChild(20), "Counter"));
            Assert.False(global.GetChild(20).Find("Trophies").gameObject.activeSelf);

            // Escape closes the board to the main menu and brings the Player object back.
            Assert.Contains("== MainMenu ==", game.Do("key Escape", "show"));
            Assert.True(game.Object("Player").activeSelf);
            game.Do("click Leaderboard", "wait 0.5", "click ClosedPressed");
            Assert.DoesNotContain("== SocialLeaderboard ==", game.Do("show"));
        }
    }

    [Fact]
    public void PicturesAreDownloadedOnceThenReadFromTheCache()
    {
        using (GameRun game = new GameRun())
        {
            game.StartServer();
            game.Submit("2001", 50);
            game.Submit("2002", 20);
            game.Launch();
            game.Do("wait 1.5", "click Leaderboard", "wait 0.5", "click ClosedPressed");
            // Pictures are cached as the user id plus .png in the persistent data folder after the
            // first opening.
            string mia = Path.Combine(game.DataPath, "2001.png"), leo = Path.Combine(game.DataPath, "2002.png");
            Assert.True(File.Exists(mia));
            // One cached file is swapped for a 3-pixel-wide PNG and the other for text that is not
            // an image. This lets the next opening show whether each picture was read from the
            // cache or downloaded again.
            File.WriteAllBytes(mia, new Texture2D(3, 2).EncodeToPNG());
            File.WriteAllText(leo, "not an image");

            game.Do("click Leaderboard", "wait 0.5");
            Transform rows = Rows("FriendsScroll");
            // The 3-wide texture proves the first picture came from the cache. The unreadable file
            // leaves the second row with no sprite, and it is then replaced on disk by a valid
            // image.
            Assert.Equal(3, rows.GetChild(0).Find("place_holder").Find("Image").GetComponent<Image>().sprite.texture.width);
            Assert.Null(rows.GetChild(1).Find("place_holder").Find("Image").GetComponent<Image>().sprite);
            Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(leo)));

            File.Delete(mia);
            // With the cached file deleted and the server address changed, DownloadData is run by
            // reflection. No file is written, and the picture keeps its earlier 3-wide sprite.
            System.Environment.SetEnvironmentVariable("STANDIN_SERVER", "http://127.0.0.1:9");
            Transform picture = rows.GetChild(0).Find("place_holder").Find("Image");
            SocialLeaderBoard board = game.Find<SocialLeaderBoard>();
            board.StartCoroutine((IEnumerator)typeof(SocialLeaderBoard).GetMethod("DownloadData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, new object[] { "2001", picture }));
            game.Do("wait 0.1");
            Assert.False(File.Exists(mia));
            Assert.Equal(3, picture.GetComponent<Image>().sprite.texture.width);
        }
    }

    [Fact]
    public void BoardClosesWhenTheServerIsDown()
    {
        using (GameRun game = new GameRun())
        {
            game.StartServer();
            game.Launch();
            game.Do("wait 1.5", "click Leaderboard", "wait 0.5", "click ClosedPressed");
            // After one successful opening the server address is changed, so the next opening logs
            // ****ERROR**** and falls back to the main menu.
            System.Environment.SetEnvironmentVariable("STANDIN_SERVER", "http://127.0.0.1:9");
            string screen = game.Do("click Leaderboard", "wait 0.5", "show");
            Assert.Contains("****ERROR****", game.Log);
            Assert.DoesNotContain("== SocialLeaderboard ==", screen);
            Assert.Contains("== MainMenu ==", screen);
        }
    }
}
