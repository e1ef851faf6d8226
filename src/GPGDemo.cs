/*
 * Makes Google Play Games the active social platform at start and signs the user in. It then
 * offers methods that show leaderboards and achievements, post scores, and unlock or increment
 * achievements. The leaderboard and sign-out calls cast Social.Active to PlayGamesPlatform, so
 * they rely on Activate having run in Start. Every result is only logged or ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;


public class GPGDemo : MonoBehaviour {

  // Other vars  
  public string leaderboard = "LEADERBOARD_ID_PLACEHOLDER";

  // Use this for initialization on app start
  void Start () {
        
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // After Activate, the generic Social calls below go to Google Play Games.
        GooglePlayGames.PlayGamesPlatform.Activate();
        LogIn();
    }

    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Login Sucess");
            }
            else
            {
                Debug.Log("Login failed");
            }
        });
    }

    /// <summary>
    /// Shows the leaderboard stored in the leaderboard field over all time. OnShowLeaderBoardToday
    /// shows the same board limited to today.
    /// </summary>
    public void OnShowLeaderBoardAllTime()
    {
        ///ALL TIME///
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard, TimeScope.AllTime);
    }

    public void OnShowLeaderBoardToday()
    {
        ///TODAY///
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard, TimeScope.Today);
    }

    public void OnAddScoreToLeaderBorad(int score)
    {
        // When the user is not signed in, the score is dropped without a log entry.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboard, success =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
    public void UnlockAchievement(string id)
    {
            // Progress of 100 unlocks the achievement at once. The callback is empty, so the
            // result is ignored.
            Social.ReportProgress(id, 100.0f, success => { });    
    }

    /// <summary>
    /// Adds stepsToIncrement steps to an incremental achievement (1 by default). The result is
    /// ignored.
    /// </summary>
    public void IncrementAchievement(string id, int stepsToIncrement = 1)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, success => { });
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }


}
