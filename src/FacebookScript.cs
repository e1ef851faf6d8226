/*
 * Connects the game to Facebook through a single object that persists across scenes: it
 * initializes the SDK, restores a remembered login at startup, logs players in, and fetches their
 * friends who also play the game. Friend IDs and display names are cached here and read by
 * SocialLeaderBoard, which this class opens and tells to reload. On a player's first login, the
 * saved high score is posted to a leaderboard server before friends are fetched. The "FBLoggedIn"
 * player preference records whether a login should be restored on the next launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FacebookScript : MonoBehaviour
{
    /// <summary>
    /// UI text field assigned in the editor; nothing in this class reads or writes it.
    /// </summary>
    public Text FriendsText;

    public string mFBUserId = string.Empty;
    public string mFBName = string.Empty;

    public string[] mFriendsIds;
    /// <summary>
    /// Maps Facebook user IDs to display names. The logged-in player is stored as "Me". Existing
    /// entries are never overwritten, so the first name cached for an ID is kept.
    /// </summary>
    public Dictionary<string, string> mFriendsName = new Dictionary<string, string>();

    public static FacebookScript mInstance;
    public SocialLeaderBoard mLeaderboard;

    private bool mShowLeaderBoard;
    private bool mLoginInStart;
    public GameObject FBUI;
    static HideUnityDelegate pt;

    private void Awake()
    {
        // Keeps a single instance: a copy created when a later scene loads destroys itself, so the
        // instance that already holds login state survives.
        if (mInstance != null && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }

        mInstance = this;
        DontDestroyOnLoad(gameObject);

        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>{

                // The init callback can run after Awake has returned, so the remembered-login
                // check runs here as well as in the already-initialized branch below.
                if (FB.IsInitialized)
                {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                    Debug.Log("App Activated");

                    if (PlayerPrefs.GetInt("FBLoggedIn") == 1)
                    {
                        // Marks this as a silent startup login, so FaceBookLogin and AuthCallback
                        // skip opening the leaderboard and fetching friends.
                        mLoginInStart = true;
                        FaceBookLogin();
                    }
                }
                else
                {
                    Debug.LogError("Couldn't initialize");
                }
            },
            isGameShown =>{
                // The SDK reports when its own UI hides the game; stopping Time.timeScale pauses
                // gameplay until focus returns.
                if (!isGameShown)
                {
                    // Pause the game - we will need to hide
                    Time.timeScale = 0;
                }
                else
                {
                    // Resume the game - we're getting focus again
                    Time.timeScale = 1;
                }
            });
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("App Activated");

            if (PlayerPrefs.GetInt("FBLoggedIn") == 1)
            {
                mLoginInStart = true;
                FaceBookLogin();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Records the final score as an app event. The event name depends on whether the run was a
    /// second turn. Nothing is logged before the SDK is initialized.
    /// </summary>
    public void FaceBookLogEvent(bool secondTurn, int score)
    {
        if (FB.IsInitialized)
        {
            if (secondTurn)
            {
                FB.LogAppEvent(
                    "final_score_with_ad",
                    score,
                    null);
            }
            else
            {
                FB.LogAppEvent(
                "final_score",
                score,
                null);
            }
        }
    }

    public void FaceBookLogin()
    {
        // With no network, login is abandoned and the startup flag is cleared, so a later manual
        // attempt counts as user-driven.
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                break;
            case NetworkReachability.NotReachable:
            default:
                mLoginInStart = false;
                return;
        }

        if (!mLoginInStart)
        {
            // A user-driven login opens the leaderboard panel straight away. A silent startup
            // login leaves it hidden.
            mLeaderboard.gameObject.SetActive(true);
            mLeaderboard.OpenFriendsList(false);
        }
     
        // With a valid session this path repeats AuthCallback's bookkeeping but never submits a
        // score. A manual call fetches friends and then shows the leaderboard.
        if (FB.IsLoggedIn)
        {
            Debug.Log("already login");
            AccessToken token = AccessToken.CurrentAccessToken;
            mFBUserId = token.UserId;

            if (!mFriendsName.ContainsKey(mFBUserId))
            {
                mFriendsName.Add(mFBUserId,"Me");
            }

            if (mLoginInStart)
            {
                mShowLeaderBoard = false;
                mLoginInStart = false;
            }
            else
            {
                mShowLeaderBoard = true;
                GetFriendsPlayingThisGame();
            }
            return;
        }

        var permissions = new List<string>() { "public_profile", "email", "user_friends" };

        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    /// <summary>
    /// Runs after the login dialog closes. A success with the startup flag only caches the player's
    /// ID. A user-driven success either submits the high score (first login ever) or fetches
    /// friends directly; both routes end in GetFriendsPlayingThisGame. A failure or cancellation
    /// hides the leaderboard panel again.
    /// </summary>
    public void AuthCallback(ILoginResult result = null)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            mFBUserId = token.UserId;

            if (!mFriendsName.ContainsKey(mFBUserId))
            {
                mFriendsName.Add(mFBUserId, "Me");
            } 

            if (mLoginInStart)
            {
                mShowLeaderBoard = false;
                mLoginInStart = false;
            }
            else
            {
                mShowLeaderBoard = true;

                // A missing preference counts as not logged in, so a first-time player gets their
                // stored score submitted before the flag is saved.
                bool firstTime = PlayerPrefs.GetInt("FBLoggedIn", 0) != 1;

                if (firstTime)
                {
                    StartCoroutine(SubmitScore());

                    PlayerPrefs.SetInt("FBLoggedIn", 1);
                }
                else
                {
                    GetFriendsPlayingThisGame();
                }
            }

            foreach (string perm in token.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
            mLoginInStart = false;
            mLeaderboard.gameObject.SetActive(false);
        }
    }

    public void FacebookLogout()
    {
       
        mLeaderboard.OpenFriendsList(false); 

        // The coroutine runs up to its first yield before FB.LogOut below is reached. If a session
        // is still active at that point, it waits and checks again later.
        StartCoroutine(CheckForSuccussfulLogout());

        FB.LogOut();
    }

    /// <summary>
    /// Polls every half second of real time, so polling continues while Time.timeScale is 0. Each
    /// still-logged-in check starts a fresh copy of itself. Once logged out, it closes the
    /// leaderboard, clears the cached identity and clears the remembered-login flag.
    /// </summary>
    IEnumerator CheckForSuccussfulLogout()
    {
        if (FB.IsLoggedIn)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            StartCoroutine("CheckForSuccussfulLogout");
        }
        else
        {
            mLeaderboard.ClosedPressed();
            mFBUserId = string.Empty;
            mFBName = string.Empty;

            PlayerPrefs.SetInt("FBLoggedIn", 0);
        }
    }

    public void FacebookShare()
    {
        FB.ShareLink(new Uri("http://publisher.example/"), "Check it out!", "Good Fun Game!", new Uri("http://studio.example/games/jump-kitty-jump-hyper-casual"), null);
    }

    public void FacebookGameRequest()
    {
        FB.AppRequest("Hey! Come and play this awesome game!", null, null, null, null, string.Empty, "Jump Kitty Jump", null);
    }

    public void FacebookInvite()
    {
        FB.Mobile.AppInvite(new Uri("http://studio.example/games/jump-kitty-jump-hyper-casual"));
    }

    //Gets the Facebook IDs of the users friends that are playing this game.
    public void GetFriendsPlayingThisGame()
    {
        string query = "/me/friends";
        // The array gets one extra slot so the player's own ID sits last. For example, two friends
        // give the array [friend0, friend1, me].
        FB.API(query, HttpMethod.GET, result =>
        {
            Debug.Log("----------------------------------------");
            Debug.Log(result.RawResult);
            Debug.Log("----------------------------------------");
            // An empty response still produces a one-element array holding only the player's ID,
            // so the leaderboard always has at least the player to show.
            if (result.RawResult != string.Empty)
            {
                var dictionary = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(result.RawResult);
                // A response without a "data" key is treated as an empty friend list.
                var friendsList = dictionary.ContainsKey("data") ? (List<object>)dictionary["data"] : new List<object>();
                Debug.Log(result.RawResult);
                mFriendsIds = new string[friendsList.Count + 1];

                int i = 0;
                foreach (Dictionary<string, object> dict in friendsList)
                {
                    string name = dict["name"].ToString();
                    string id = dict["id"].ToString();

                    if (!mFriendsName.ContainsKey(id))
                    {
                        mFriendsName.Add(id, name);
                    }


                    mFriendsIds[i++] = id;
                }

                mFriendsIds[i] = mFBUserId;
            }
            else
            {
                mFriendsIds = new string[1];
                mFriendsIds[0] = mFBUserId;
            }

            // The leaderboard is reloaded only on user-driven logins. Silent startup logins just
            // refresh the cache.
            if (mShowLeaderBoard)
            {
                mLeaderboard.GetFriendsLeaderboard();
            }
        });
    }

    /// <summary>
    /// Returns an empty string unless a session is active and an ID has been captured.
    /// </summary>
    public string GetUserFBId()
    {
        if (FB.IsLoggedIn && mFBUserId != string.Empty)
        {
            return mFBUserId;
        }

        return string.Empty;
    }

    //returns the friends id in JSON array format.
    //Send players friend IDs only. This is usually called to Submit a score.
    public string GetFriendsIDJSON()
    {
        if (mFriendsIds == null)
        {
            return string.Empty;
        }

        var serializedString = Facebook.MiniJSON.Json.Serialize(mFriendsIds);

        return serializedString;
    }

    /// <summary>
    /// IDs that have not been cached fall back to the literal "Name".
    /// </summary>
    public string GetFBName(string fbID)
    {
        if (mFriendsName.ContainsKey(fbID))
        {
            return mFriendsName[fbID];
        }

        return "Name";
    }

    //Sets up what the IEnumerator is doing.
    IEnumerator SubmitScore()
    {
        int score = PlayerPrefs.GetInt("HighestScore", 0);
        if (mFBUserId != string.Empty)
        {
            WWWForm request = new WWWForm();
            request.AddField("fbid", mFBUserId);
            request.AddField("score", score);

            using (UnityWebRequest www = UnityWebRequest.Post("http://studio.example/fbleaderboard/com.example.cube.jump.kitty.jumping.games/scores/submit", request))
            {
                yield return www.SendWebRequest();

                // A failed request is only logged. Friends are fetched either way, so the
                // leaderboard still opens.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                    GetFriendsPlayingThisGame();
                }
                else
                {
                    Debug.Log("SCORE SUBMITED!" + System.Text.Encoding.UTF8.GetString(www.downloadHandler.data));
                    {
                        GetFriendsPlayingThisGame();
                    }
                }
            }
        }
    }
}
