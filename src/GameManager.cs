/*
 * Runs the menu, gameplay and game-over screens of one scene. It switches UI panels, keeps
 * settings and counters in PlayerPrefs, and forwards work to the ad, sound, store, share and Play
 * Games helpers. Ad results arrive through static flags that Update polls every frame and clears
 * after acting once. Replay reloads scene 0 with the PlayAgain pref set, and Start reads it to
 * skip the menu. GameOver calls CheckFeedBack, SubmitScoreOnServer and the result fields here when
 * the player dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NiobiumStudios;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    public Text mScoreCounter;
    public Transform mPlayer, mDummyPlayer, mMainMenuUI,mGameOverUI,mGameplayUI;
    public SmoothCamera2D mCamera;
    public Text mhighestScore, mHighestScoreGameOver, mTotalScore;
    public SoundManager SoundManager;
    public GameObject RewardedVideoPanel;
    public GPGDemo playGames;
    public Transform mPlayButton;
    [HideInInspector]
    public int counterCubeGeneratoer = 1;
    /// <summary>
    /// These flags are static so they can be set without a reference to this object. Update
    /// consumes each one and resets it, and static values persist across scene reloads.
    /// </summary>
    public static bool rewardedVideoComplete = false, rewardedVideoclosed = false, tenReward = false, secondPlayer = false, checkDeath = false;
    public Sprite mMuteImage,mUnmuteImage;
    public Button muteButton ;
    public Text ScreenShotScore, ScreenShotHighestScore;
    public GameObject ExitPanel,FeedBackPanel;
    /// <summary>
    /// Static, so it keeps counting game overs across scene reloads within one run of the app.
    /// </summary>
    private static int feedBackCount = 0;
    public CubePathGenerator mcubeGen;
    public bool cubeBool;
    /// <summary>
    /// Set every frame by Update. It is true only when none of the main menu, store or social
    /// leaderboard is showing, and checkbn mirrors it.
    /// </summary>
    public static bool CheckBannerPlace = false;
    public bool checkbn;
    public GameObject mStoreUI;
    public GameObject mDailyRewardCanvas;
    public Text HISCORETEXT;
    /// <summary>
    /// Once the first interstitial has been shown this stays false until the app restarts, so this
    /// path shows at most one interstitial per run.
    /// </summary>
    private static bool adOnFirstPlay = true;
    public DailyRewardsInterface dailyRewards;
    public GameObject SocialLeaderboard;

    private void Awake()
    {
        // Reuses a SoundManager that already carries Unity's (Clone) name suffix and creates one
        // only if none exists. In both cases the field ends up pointing at the live instance
        // rather than the prefab.
        if (GameObject.Find("SoundManager(Clone)") == null)
        {
            Instantiate(SoundManager);
            SoundManager = GameObject.Find("SoundManager(Clone)").GetComponent<SoundManager>();
        }
        else
        {
            SoundManager = GameObject.Find("SoundManager(Clone)").GetComponent<SoundManager>(); ;
        }
        
        // handle mute
        if (PlayerPrefs.GetInt("Mute") == 0)
        {
            // A Mute value of 0 means sound on; GetInt also returns 0 when the key was never
            // saved. Any stored value other than 0 or 1 leaves the audio and sprite as they are.
            SoundManager.mAudio.mute = false;
            muteButton.GetComponent<Image>().sprite = mUnmuteImage;
        }

        if (PlayerPrefs.GetInt("Mute") == 1)
        {
            SoundManager.mAudio.mute = true;
            muteButton.GetComponent<Image>().sprite = mMuteImage;
        }
    }

    private void Start()
    {
        // Shows 0 when no high score has been saved yet.
        mhighestScore.text = PlayerPrefs.GetInt("HighestScore").ToString();

        //Passing refrence to Ads.cs 
        Ads.instance.mGameManager = this;

        //rewarded video
        RewardedVideoPanel.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
        // Both rewarded-video buttons are found by child index, so reordering the panel hierarchy
        // changes which objects get wired. Each button ends up with one listener that starts a
        // rewarded video.
        RewardedVideoPanel.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            Ads.instance.Show_Rewarded_Video();
        });
        RewardedVideoPanel.transform.GetChild(0).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        RewardedVideoPanel.transform.GetChild(0).GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
        {
            Ads.instance.Show_Rewarded_Video();
        });

        //add listener to mute button

        muteButton.onClick.AddListener(()=> {
            SoundButton();
                }) ;

        

        //Check if user pressed replay button
        if (PlayerPrefs.GetInt("PlayAgain") == 1)
        {
            // PlayAgain is set by RestartGame. Here it skips the menu and starts play without the
            // button sound, then is cleared so a normal load shows the menu again.
            PlayGameButton(false);
            PlayerPrefs.SetInt("PlayAgain", 0);
        }
    }
    public void ShowLeaderboardUIAllTime()
    {
        playGames.OnShowLeaderBoardAllTime();
    }
    public void ShowLeaderboardToday()
    {
        playGames.OnShowLeaderBoardToday();
    }
    public void ShowAchievements()
    {
        playGames.ShowAchievementsUI();
    }
    private void Update()
    {
        if (rewardedVideoComplete)
        {
            // Reward handling comes first. Clearing rewardedVideoclosed as well stops the check
            // further down from also opening the result screen in this frame.
            RewardedFix();
            rewardedVideoComplete = false;
            rewardedVideoclosed = false;
        }

        if (tenReward)
        {
            // Reward for the ten-coin video.
            gameObject.GetComponent<EconomyStore>().ShowCoins(10);
            tenReward = false;
            rewardedVideoclosed = false;
        }

        if (secondPlayer)
        {            
            // Reward for the video that grants item 3 in the store.
            gameObject.GetComponent<EconomyStore>().BuyButton(3);
            secondPlayer = false;
            rewardedVideoclosed = false;
        }
            

        if (rewardedVideoclosed)
        {
            // The video closed without a reward flag being handled this frame, so the normal
            // result screen is shown.
            mPlayer.GetComponent<PlayerController>().ShowResult();
            
            rewardedVideoclosed = false;
        }
            

        // Only the first matching branch runs, in this order: main menu, store, game over, social
        // leaderboard.
        if (Input.GetKeyDown(KeyCode.Escape)&&mMainMenuUI.gameObject.activeInHierarchy)
        {
            ExitPanel.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.Escape)&&mStoreUI.gameObject.activeInHierarchy)
        {
            gameObject.GetComponent<EconomyStore>().BackToManiMenu();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && mGameOverUI.gameObject.activeInHierarchy)
        {
            MainMenuButton();
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && SocialLeaderboard.activeInHierarchy)
        {
            SocialLeaderboard.GetComponent<SocialLeaderBoard>().ClosedPressed();
        }

        // The banner flag is false on the menu, store and leaderboard screens. During gameplay and
        // on game over it is true.
        if (mMainMenuUI.gameObject.activeInHierarchy ||mStoreUI.gameObject.activeInHierarchy || SocialLeaderboard.activeInHierarchy)
        {
            CheckBannerPlace = false;
            checkbn = false;
        }
        else
        {
            CheckBannerPlace = true;
            checkbn = true;
        }
        
    }

    //restart game via function caling
    public void RestartGame()
    {
        SoundManager.PlaySoundOnce(SoundManager.mButtonSound);
        // LoadScene finishes on a later frame, so the pref written after this call is already
        // stored when the new scene's Start reads it.
        SceneManager.LoadScene(0);
        PlayerPrefs.SetInt("PlayAgain", 1);
    }

    public void MainMenuButton()
    {
        SoundManager.PlaySoundOnce(SoundManager.mButtonSound);
        Ads.instance.HideBanner();
        SceneManager.LoadScene(0);
    }

    public void PlayGameButton(bool playSound = true)
    {
        // Clears the static death flag so the new round starts alive, then swaps from the menu to
        // the gameplay UI and points the camera at the dummy player.
        checkDeath = false;
        mMainMenuUI.gameObject.SetActive(false);
        mGameplayUI.gameObject.SetActive(true);
        mCamera.target = mDummyPlayer;
        

        if (playSound == true)
        {
            SoundManager.PlaySoundOnce(SoundManager.mButtonSound);
        }
        
        Ads.instance.ShowBanner();
            
        // Reset at every round start.
        PlayerPrefs.SetInt("RewardedVideo", 0);

        //ad setups
        PlayerPrefs.SetInt("GameplayCounter", PlayerPrefs.GetInt("GameplayCounter") + 1);
        CubePathGenerator.mFallCubes = false;
        // Without a removeAds purchase, the saved GameoverAd counter grows by one per play and is
        // never reset here. Plays 1–3 show no ad, and play 4 shows one interstitial. On later
        // launches the counter is already 4 or more, so the first play of each run shows an ad.
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            PlayerPrefs.SetInt("GameoverAd", PlayerPrefs.GetInt("GameoverAd") + 1);
            if (PlayerPrefs.GetInt("GameoverAd") >= 4 && adOnFirstPlay == true)
            {
                Ads.instance.ShowInterstitial_SE();
                adOnFirstPlay = false;
            }
        }
        
        
    }

    /// <summary>
    /// Every multiple of 50 (50, 100, 150…) plays the counter animation and score sound, and so
    /// does a score of 0. The label is then set in every case.
    /// </summary>
    public void AddScore(int score)
    {
        //Increase the Score if palayer passes any Cube
        if (score % 50 == 0)
        {
            mScoreCounter.GetComponent<Animation>().Play();
            SoundManager.PlaySoundOnce(SoundManager.mScoreSound);
        }
        mScoreCounter.text = score.ToString();
    }

    /// <summary>
    /// Uses the static death type from PlayerController: a fall resets the player for the rewarded
    /// continue, and any other death steps the player back one step.
    /// </summary>
    public void RewardedFix()
    {
        if (PlayerController.mDeathByFall == false)
        {
            mPlayer.GetComponent<PlayerController>().GoBackOnestep();
        }
        else if(PlayerController.mDeathByFall == true)
        {
            mPlayer.GetComponent<PlayerController>().SetUpAgainForRewrdedVideo();
        }
    }

    /// <summary>
    /// Flips the saved Mute value between 0 and 1 and keeps the audio and button sprite in step
    /// with it. Any other stored value makes this do nothing.
    /// </summary>
    public void SoundButton()
    {
        if(PlayerPrefs.GetInt("Mute") == 0)
        {
            SoundManager.mAudio.mute = true;
            PlayerPrefs.SetInt("Mute", 1);
            muteButton.GetComponent<Image>().sprite = mMuteImage;
        }
        else if(PlayerPrefs.GetInt("Mute") == 1)
        {
            SoundManager.mAudio.mute = false;
            PlayerPrefs.SetInt("Mute", 0);
            muteButton.GetComponent<Image>().sprite = mUnmuteImage;
        }
    }
    /// <summary>
    /// The score text uses the player's current mScore. The screenshot is attached only when
    /// requested and is read from the app's persistent data folder under a fixed file name.
    /// </summary>
    public void Share(bool shareScoreImage = false)
    {
        NativeShare share = new NativeShare();
        share.SetSubject("Can you Beat my High Score.");
        share.SetText("I Challenge you to beat my Score " + mPlayer.GetComponent<PlayerController>().mScore + " in Jump Kitty Jump 😈 \n http://www.studio.example/games/jump-kitty-jump-hyper-casual");

        

        if (shareScoreImage == true)
        {
        
            share.AddFile(Application.persistentDataPath + "/CameraScreenShot.png", null);

        }
        share.SetTitle("JUMP KITTY JUMP");
        share.Share();
    }

    /// <summary>
    /// Switches the game-over panel to its screenshot layout (child 5 on, children 0–4 off),
    /// captures the screen and hides the banner. The coroutine then shares and restores the layout.
    /// </summary>
    public void TakeScreenShot()
    {
        mGameOverUI.GetChild(5).gameObject.SetActive(true);
        mGameOverUI.GetChild(0).gameObject.SetActive(false);
        mGameOverUI.GetChild(1).gameObject.SetActive(false);
        mGameOverUI.GetChild(2).gameObject.SetActive(false);
        mGameOverUI.GetChild(3).gameObject.SetActive(false);
        mGameOverUI.GetChild(4).gameObject.SetActive(false);

        ScreenShotHandler.TakeScreenShot_Instance(Screen.width, Screen.height);
        Ads.instance.HideBanner();
        StartCoroutine(waitToScreenShot(true));
    }
    /// <summary>
    /// Resets CubePathGenerator.mFallCubes to false after the given number of real seconds. The
    /// wait ignores Time.timeScale.
    /// </summary>
    public IEnumerator waitToMakeCubesFall(float wait)
    {
        yield return new WaitForSecondsRealtime(wait);
        CubePathGenerator.mFallCubes = false;

    }

    IEnumerator waitToScreenShot(bool firstTime = true)
    {
        if (firstTime == true)
        {
            // The half-second real-time delay comes before Share, which attaches the screenshot
            // file.
            yield return new WaitForSecondsRealtime(0.5f);
            firstTime = false;
        }

        Share(true);

        // After one more real second, the normal game-over layout returns and the screenshot-only
        // child is hidden.
        yield return new WaitForSecondsRealtime(1f);
        mGameOverUI.GetChild(5).gameObject.SetActive(false);
        mGameOverUI.GetChild(0).gameObject.SetActive(true);
        mGameOverUI.GetChild(1).gameObject.SetActive(true);
        mGameOverUI.GetChild(2).gameObject.SetActive(true);
        mGameOverUI.GetChild(3).gameObject.SetActive(true);
        mGameOverUI.GetChild(4).gameObject.SetActive(true);
    }
    

    public void NoButtonPressed()
    {
        ExitPanel.SetActive(false);
    }
    public void YesButtonPressed()
    {
        Application.Quit();

    }

    public void NoThanksButtonPressed()
    {
        FeedBackPanel.SetActive(false);
        mGameOverUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Saving FeedBack as 1 makes CheckFeedBack return early from now on, so the panel is never
    /// offered again.
    /// </summary>
    public void FeedBackButtonPressed()
    {
        PlayerPrefs.SetInt("FeedBack", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalvetia.cube.jump.kitty.jumping.games&hl=en");
        FeedBackPanel.SetActive(false);
        mGameOverUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Trace: feedBackCount is 0 on the first call, so nothing shows and it becomes 1. The second
    /// call shows the panel and hides the game-over UI. From the third call on, nothing shows.
    /// </summary>
    public void CheckFeedBack()
    {
        if(PlayerPrefs.GetInt("FeedBack") == 1)
        {
            return;
        }
        if (feedBackCount == 1)
        {
            FeedBackPanel.SetActive(true);
            mGameOverUI.gameObject.SetActive(false);
        }
        feedBackCount++;
    }
    /// <summary>
    /// Runs as a coroutine because the web request is awaited with yield.
    /// </summary>
    public void SubmitScoreOnServer(int score)
    {
        StartCoroutine(SubmitScore(score));
    }
    IEnumerator SubmitScore(int score)
    {
        // Submission happens only when the returned Facebook id is non-empty.
        string user_id = FacebookScript.mInstance.GetUserFBId();
        if (user_id != string.Empty)
        {
            WWWForm request = new WWWForm();
            request.AddField("fbid", user_id);
            request.AddField("score", score);
            // Posts fbid and score as form fields. The using block disposes the request after the
            // response or error has been logged.
            using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post("http://www.studio.example/fbleaderboard/com.dalvetia.cube.jump.kitty.jumping.games/scores/submit", request))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    // The response body is decoded as UTF-8 text for the log.
                    Debug.Log("SCORE SUBMITED!" + System.Text.Encoding.UTF8.GetString(www.downloadHandler.data));
                }
            }
        }

    }
}
