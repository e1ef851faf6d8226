/*
 * Runs the store screen for characters and themes, keeping all ownership and progress in
 * PlayerPrefs: character n is owned when key "n" is 1, and theme n when "Themes"+n is 1. Start and
 * OpenStore re-run the daily-streak and score/game-count checks, which set those keys, then redraw
 * the locked look through CharacterAlpha and checkThemeAvailability. Taps go through PlayerSelect
 * or SelectTheme, which either apply and persist an owned item or keep the current highlight and
 * show the unlock requirement in the info panel. The balance lives in Coin and ShowCoins writes it
 * back to "Coins"; BuyButton spends it, and rewarded videos and shares go through Ads and
 * GameManager. OpenStore must run before BackToManiMenu or StartGamePlay, because it caches the
 * level cubes they show again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class EconomyStore : MonoBehaviour
{
    public UnityEngine.UI.Text mCoinsText;
    /// <summary>
    /// In-memory coin balance. Start loads it from the "Coins" key, and ShowCoins writes it back
    /// there each time it changes.
    /// </summary>
    public int Coin;

    public GameObject Player;
    public GameObject MainMenuUi;
    public GameObject Store;
    public GameObject mBuy;
    public GameObject mUnlock;
    public GameObject mSelect;
    public Button mCharactersBtn;
    public Button mThemesBtn;

    public GameObject mCharscterScrollBar;
    public GameObject mThemeScrollBar;
    public GameObject mInfoPanel;
    public Text mUnlockDescription;
    public Button mOkBtn;


    /// <summary>
    /// Character tiles indexed by character ID. The same index is the PlayerPrefs ownership key and
    /// the sprite name under Resources/Players.
    /// </summary>
    public GameObject[] players;
    /// <summary>
    /// Coin price for each character ID, read by BuyButton. It must have an entry for any ID passed
    /// to that method.
    /// </summary>
    public int[] Cost;

    public UnityEngine.UI.Text PopUp;
    public Text CostText;
    public GameObject CostGameObject;
    public Text mCoinText;

    /// <summary>
    /// Set by OnUnlockButton before a rewarded video is requested; nothing in this class clears it.
    /// </summary>
    public static bool secondPlayerUnlock;
    public GameObject mRewardedVideoButton;
    /// <summary>
    /// Set by AddTenCoinByWatchingVideo before the rewarded video is shown; nothing in this class
    /// clears it.
    /// </summary>
    public static bool mTenCoinReward = false;
    public GameObject TenCoinsImage;
    public Text mShareCounter;
    public GameObject mFiveCoinsImage;
    public Button RemoveAds;
    public Button buyCoins;
    public Image RemoveAdsPrice;
    public Text mDailyrewardCharactrs;

    /// <summary>
    /// Current character and theme. Each stays 0 until PlayerSelect or SelectTheme accepts an owned
    /// item, and each is persisted as PlayerID or ThemeID.
    /// </summary>
    private int PlayerID;
    private int ThemeID;
    /// <summary>
    /// Filled by OpenStore with the cubes it hides, so BackToManiMenu and StartGamePlay can show
    /// the same cubes again.
    /// </summary>
    private GameObject[] Cubes;

    private System.DateTime currentDateTime;

    public Text SpaceThemeText;
    public CubePathGenerator cubePathGenerator;
    public GameObject BGQuad;
    public GameObject BGQuadOverlay;
    public GPGDemo playGames;
    /// <summary>
    /// Theme tiles indexed by theme ID, which also picks the "Themes"+ID ownership key and the
    /// Resources/Themes/ID folder.
    /// </summary>
    public GameObject[] Themes;

    void Start()
    {
        // Registers this store with the IAP manager, then loads the saved balance and redraws both
        // coin texts without playing the add animation.
        IAPManager.Instance.store = this;
        Coin = PlayerPrefs.GetInt("Coins");
        ShowCoins(0);
        // Character 0 and theme 0 are always owned, so a fresh install has something to select.
        // This must come before SelectTheme, which applies only owned themes.
        PlayerPrefs.SetInt("0", 1);
        PlayerPrefs.SetInt("Themes0", 1);
        SelectTheme(PlayerPrefs.GetInt("ThemeID"));
        // On first launch this stores the current time and starts the streak at 1. It has to
        // happen before CheckDateTimeToUnlock at the end, which parses SysDateTime.
        if (PlayerPrefs.GetInt("FirstTimePlay") == 0)
        {
            PlayerPrefs.SetString("SysDateTime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("FirstTimePlay", 1);
            PlayerPrefs.SetInt("ConsecutiveDays", 1);
        }

        CharacterAlpha();
        checkThemeAvailability();

        // Both branches show the share progress; once ten shares are reached, the five-coin image
        // is also hidden.
        if (PlayerPrefs.GetInt("ShareCounter") < 10)
        {
            mShareCounter.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
            SpaceThemeText.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
        }
        else
        {
            mShareCounter.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
            SpaceThemeText.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
            mFiveCoinsImage.SetActive(false);
        }

        // Clearing listeners first leaves exactly one purchase handler on the Remove Ads button,
        // whatever was wired in the inspector.
        RemoveAds.onClick.RemoveAllListeners();

        RemoveAds.onClick.AddListener(() => IAPManager.Instance.BuyProductRemoveAds());

        // The unlock checks run last, and each one redraws the tiles after setting new keys.
        RemoveAdsButtonRemoved();

        CheckDateTimeToUnlock();

        checkScoreToUnlock();
    }

    void CheckDateTimeToUnlock()
    {
        // Counts calendar days since the stored timestamp. The same day (0) changes nothing,
        // exactly one midnight extends the streak, and more resets it to 1. For example, stored
        // Mon 23:50 and now Tue 00:10 gives 1, so ConsecutiveDays goes from 3 to 4. The timestamp
        // only moves when the day changes, so several launches on one day count once.
        currentDateTime = System.DateTime.Now;

        long oldDateTime = System.Convert.ToInt64(PlayerPrefs.GetString("SysDateTime"));
        System.DateTime OldTime = System.DateTime.FromBinary(oldDateTime);

        int LoginCounter = MidnightsBetween(OldTime, currentDateTime);

        Debug.Log("Current Days: " + LoginCounter);

        // A stored time later than now gives a negative count, which matches neither branch, so
        // the streak and the timestamp stay as they are.
        if (LoginCounter == 1)
        {
            PlayerPrefs.SetInt("ConsecutiveDays", PlayerPrefs.GetInt("ConsecutiveDays") + 1);
            PlayerPrefs.SetString("SysDateTime", System.DateTime.Now.ToBinary().ToString());
        }
        else if (LoginCounter > 1)
        {
            PlayerPrefs.SetInt("ConsecutiveDays", 1);
            PlayerPrefs.SetString("SysDateTime", System.DateTime.Now.ToBinary().ToString());
        }


        // These equality checks fire only while the streak equals that value. The ownership keys
        // they set stay at 1 after the streak later resets, so each unlock is permanent.
        if (PlayerPrefs.GetInt("ConsecutiveDays") == 2)
        {
            PlayerPrefs.SetInt("1", 1); //Player
            PlayerPrefs.SetInt("Themes1", 1); //theme
            CharacterAlpha();
            checkThemeAvailability();
            playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
        }

        if (PlayerPrefs.GetInt("ConsecutiveDays") == 5)
        {
            PlayerPrefs.SetInt("2", 1); //Player
            PlayerPrefs.SetInt("Themes3", 1); //theme
            CharacterAlpha();
            checkThemeAvailability();
            playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_2");
        }

        if (PlayerPrefs.GetInt("ConsecutiveDays") == 7)
        {
            PlayerPrefs.SetInt("7", 1);
            CharacterAlpha();
        }

        if (PlayerPrefs.GetInt("ConsecutiveDays") == 9)
        {
            PlayerPrefs.SetInt("12", 1);
            CharacterAlpha();
        }
    }
    void checkScoreToUnlock()
    {
        // Each threshold is tested on its own, so one high score unlocks every lower tier too. For
        // example, HighestScore 600 sets characters 4, 5 and 6 and themes 4 and 6, but not
        // character 14. Setting a key that is already 1 changes nothing.
        if (PlayerPrefs.GetInt("HighestScore") >= 150)
        {
            PlayerPrefs.SetInt("4", 1);
            CharacterAlpha();
        }
        if (PlayerPrefs.GetInt("HighestScore") >= 300)
        {
            PlayerPrefs.SetInt("5", 1);
            CharacterAlpha();
        }
        if (PlayerPrefs.GetInt("HighestScore") >= 250)
        {
            PlayerPrefs.SetInt("Themes4", 1); //theme
            checkThemeAvailability();
        }
        if (PlayerPrefs.GetInt("HighestScore") >= 500)
        {
            PlayerPrefs.SetInt("6", 1);
            PlayerPrefs.SetInt("Themes6", 1); //theme
            CharacterAlpha();
            checkThemeAvailability();

        }
        if (PlayerPrefs.GetInt("HighestScore") >= 1000)
        {
            PlayerPrefs.SetInt("14", 1);
            CharacterAlpha();
        }
        // GameplayCounter tiers work the same way: 160 games unlocks characters 8, 9, 10 and 11
        // and theme 5.
        if (PlayerPrefs.GetInt("GameplayCounter") >= 50)
        {
            PlayerPrefs.SetInt("8", 1);
            CharacterAlpha();
        }
        if (PlayerPrefs.GetInt("GameplayCounter") >= 75)
        {
            PlayerPrefs.SetInt("9", 1);
            PlayerPrefs.SetInt("Themes5", 1); //theme
            CharacterAlpha();
            checkThemeAvailability();
        }
        if (PlayerPrefs.GetInt("GameplayCounter") >= 100)
        {
            PlayerPrefs.SetInt("10", 1);
            CharacterAlpha();
        }
        if (PlayerPrefs.GetInt("GameplayCounter") >= 150)
        {
            PlayerPrefs.SetInt("11", 1);
            CharacterAlpha();
        }
        if (PlayerPrefs.GetInt("GameplayCounter") >= 200)
        {
            PlayerPrefs.SetInt("13", 1);
            CharacterAlpha();
        }
    }

    /// <summary>
    /// Adds addCoins (0 just redraws), persists the total and updates both coin texts. The pulse
    /// animation plays only for a positive amount, so a refresh or a spend stays still.
    /// </summary>
    public void ShowCoins(int addCoins)
    {
        Coin += addCoins;
        PlayerPrefs.SetInt("Coins", Coin);
        mCoinsText.text = Coin.ToString();
        mCoinText.text = Coin.ToString();
        if (addCoins > 0)
        {
            mCoinsText.GetComponent<Animation>().Play();
            mCoinText.GetComponent<Animation>().Play();
        }
    }

    public void OpenStore()
    {
        // FindGameObjectsWithTag returns only active objects, so the cubes are collected before
        // being hidden. The return paths reactivate this cached array.
        Cubes = GameObject.FindGameObjectsWithTag("Cube");
        for (int i = 0; i < Cubes.Length; i++)
        {
            Cubes[i].SetActive(false);
        }

        Player.SetActive(false);
        MainMenuUi.SetActive(false);
        Store.SetActive(true);

        // Re-runs the unlock checks so progress made in play shows up. It then reapplies the saved
        // selections to restore highlights, and refreshes the rewarded-video button.
        CheckDateTimeToUnlock();
        checkScoreToUnlock();
        checkThemeAvailability();
        CharacterAlpha();
        PlayerSelect(PlayerPrefs.GetInt("PlayerID"));
        SelectTheme(PlayerPrefs.GetInt("ThemeID"));
        RewardedVideoAvailability();
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
    }

    public void BackToManiMenu()
    {
        // Relies on Cubes having been filled by OpenStore. Any cube whose fifth child is active
        // gets the RotateCoin trigger again after being inactive while the store was open.
        for (int i = 0; i < Cubes.Length; i++)
        {
            Cubes[i].SetActive(true);
            if (Cubes[i].transform.GetChild(4).gameObject.activeInHierarchy)
            {
                Cubes[i].transform.GetChild(4).GetComponent<Animator>().SetTrigger("RotateCoin");
            }
        }
        Player.SetActive(true);
        MainMenuUi.SetActive(true);
        Store.SetActive(false);
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
    }
    public void PlayerSelect(int playerID)
    {
        // Walks every tile once. The requested tile is applied if owned: green highlight, saved
        // PlayerID and a sprite from Resources/Players/ID. If it is locked, the current selection
        // is re-highlighted and the requirement is shown instead. Other tiles are cleared, except
        // the current one when the request is locked. For example, with 2 current and locked 5
        // tapped, tile 2 keeps its highlight and tile 5 opens the info panel.
        for (int i = 0; i < players.Length; i++)
        {
            if (i == playerID)
            {
                if (PlayerPrefs.GetInt(playerID.ToString()) == 1)
                {
                    // The click sound plays only when the choice actually changes, so reapplying
                    // the saved ID is silent.
                    if (playerID != PlayerID)
                    {
                        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
                    }
                    players[i].GetComponent<Image>().color = new Color(35f / 255.0f, 239f / 255.0f, 128f / 255.0f, 1f);
                    PlayerID = playerID;
                    PlayerPrefs.SetInt("PlayerID", PlayerID);
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Players/" + PlayerID);
                    players[i].GetComponent<Animation>().Play();
                }
                else
                {
                    players[PlayerID].GetComponent<Image>().color = new Color(35f / 255.0f, 239f / 255.0f, 128f / 255.0f, 1f);
                    checkPlayerUnlockInfo(playerID);
                }
            }
            else if (i != PlayerID || PlayerPrefs.GetInt(playerID.ToString()) == 1)
            {
                players[i].GetComponent<Image>().color = new Color(35f / 255.0f, 239f / 255.0f, 128f / 255.0f, 0f);
                players[i].GetComponent<Animation>().Stop();
                players[i].transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Fills the info panel with the requirement for a locked character, using live progress for
    /// streak and game-count goals, such as "Play 3/5 Days a Row.". Only character 3 shows the
    /// unlock button, enabled when a rewarded video is ready. IDs without a branch leave the panel
    /// as it was.
    /// </summary>
    void checkPlayerUnlockInfo(int playerId)
    {
        if (playerId == 1)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + "/2 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 2)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + "/5 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 3)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Watch Rewarded Video to Unlock.";
            mUnlock.SetActive(true);
            CheckUnlockAvalability();
        }
        else if (playerId == 4)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 150 Score.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 5)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 300 Score.";
            mUnlock.SetActive(false);
        }

        else if (playerId == 6)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 500 Score.";
            mUnlock.SetActive(false);
        }

        else if (playerId == 7)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + "/7 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 8)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/50 Games.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 9)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/75 Games.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 10)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/100 Games.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 11)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/150 Games.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 12)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + "/9 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 13)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/200 Games.";
            mUnlock.SetActive(false);
        }
        else if (playerId == 14)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 1000 Score.";
            mUnlock.SetActive(false);
        }
    }
    /// <summary>
    /// Leaves the store straight into a run with the selected character.
    /// </summary>
    public void Selected()
    {
        StartGamePlay();
    }
    /// <summary>
    /// Only unowned characters can be bought; tapping an owned one does nothing, not even the click
    /// sound.
    /// </summary>
    public void BuyButton(int playerID)
    {
        if (PlayerPrefs.GetInt(playerID.ToString()) == 0)
        {
            // A purchase deducts the cost, persists and redraws the balance, marks the character
            // owned and selects it. PlayerID is set before PlayerSelect, so that call skips its
            // own click and the sound below plays once for either outcome.
            if (Coin >= Cost[playerID])
            {
                Coin -= Cost[playerID];
                PlayerPrefs.SetInt("Coins", Coin);
                ShowCoins(0);
                PlayerPrefs.SetInt(playerID.ToString(), 1);
                CharacterAlpha();
                mUnlock.SetActive(false);
                mInfoPanel.SetActive(false);
                PlayerID = playerID;
                PlayerSelect(PlayerID);
            }
            else if (Coin < Cost[playerID])
            {
                // When coins fall short, the popup shows for three seconds.
                PopUp.text = "You Don't Have Enough Coins.";
                PopUp.gameObject.SetActive(true);
                StartCoroutine(WaitForPopUp(3));
            }
            gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
        }
    }
    /// <summary>
    /// The wait uses real time, so the popup still closes when Time.timeScale is 0.
    /// </summary>
    IEnumerator WaitForPopUp(float wait)
    {
        yield return new WaitForSecondsRealtime(wait);
        PopUp.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores the cubes as BackToManiMenu does, but hands over to GameManager to start play
    /// instead of showing the main menu. It also needs Cubes from OpenStore.
    /// </summary>
    void StartGamePlay()
    {
        for (int i = 0; i < Cubes.Length; i++)
        {
            Cubes[i].SetActive(true);
            if (Cubes[i].transform.GetChild(4).gameObject.activeInHierarchy)
            {
                Cubes[i].transform.GetChild(4).GetComponent<Animator>().SetTrigger("RotateCoin");
            }
        }

        Player.SetActive(true);
        gameObject.GetComponent<GameManager>().PlayGameButton(true);
        Store.SetActive(false);
    }
    /// <summary>
    /// Draws locked characters as black silhouettes and owned ones in full colour, counting the
    /// owned tiles. Owning all of them, and owning at least five, each request an achievement. This
    /// runs after every unlock, so the requests repeat once earned.
    /// </summary>
    public void CharacterAlpha()
    {
        int i;
        int playerCount = 0;
        for (i = 0; i < players.Length; i++)
        {
            if (PlayerPrefs.GetInt(i.ToString()) != 1)
            {
                players[i].transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            }
            else
            {
                players[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                playerCount++;
            }
        }
        if (playerCount == players.Length)
        {
            playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3");
        }
        if (playerCount >= 5)
        {
            playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_4");
        }

    }

    /// <summary>
    /// Requests a rewarded video after marking it as the ten-coin reward.
    /// </summary>
    public void AddTenCoinByWatchingVideo()
    {
        mTenCoinReward = true;
        Ads.instance.Show_Rewarded_Video();
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);

    }
    /// <summary>
    /// Starts the share, then WaitToIncreaseCoin counts it after two real seconds, without waiting
    /// on the share's outcome.
    /// </summary>
    public void AddFiveCoinsByShare()
    {
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
        gameObject.GetComponent<GameManager>().Share(false);
        StartCoroutine(WaitToIncreaseCoin());
    }
    /// <summary>
    /// Full opacity and a playing animation when Ads has a video ready, half opacity otherwise.
    /// This is checked only when the store opens.
    /// </summary>
    void RewardedVideoAvailability()
    {
        if (Ads.instance.CheckRewardedVideoAvailability())
        {
            TenCoinsImage.GetComponent<Animation>().Play();
            TenCoinsImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            mRewardedVideoButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            TenCoinsImage.GetComponent<Animation>().Stop();
            TenCoinsImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            mRewardedVideoButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        }
    }
    /// <summary>
    /// Called from the unlock button, which only character 3's info panel shows. The flag is set
    /// before the video is requested.
    /// </summary>
    public void OnUnlockButton()
    {
        secondPlayerUnlock = true;
        Ads.instance.Show_Rewarded_Video();
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);

    }
    void CheckUnlockAvalability()
    {
        if (Ads.instance.CheckRewardedVideoAvailability())
        {
            mUnlock.GetComponent<Button>().interactable = true;
        }
        else
        {
            mUnlock.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// The counter is capped at 10. Each share below that adds one and refreshes both texts, and
    /// reaching exactly 10 unlocks theme 2; later shares change nothing.
    /// </summary>
    IEnumerator WaitToIncreaseCoin()
    {
        yield return new WaitForSecondsRealtime(2);
        if (PlayerPrefs.GetInt("ShareCounter") < 10)
        {
            PlayerPrefs.SetInt("ShareCounter", PlayerPrefs.GetInt("ShareCounter") + 1);
            mShareCounter.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
            SpaceThemeText.text = PlayerPrefs.GetInt("ShareCounter").ToString() + "/10";
            if (PlayerPrefs.GetInt("ShareCounter") == 10)
            {
                PlayerPrefs.SetInt("Themes2", 1); //theme
                checkThemeAvailability();
            }
        }
    }

    /// <summary>
    /// Hides the purchase button and its price once the removeAds key is 1; nothing here shows them
    /// again.
    /// </summary>
    public void RemoveAdsButtonRemoved()
    {
        if (PlayerPrefs.GetInt("removeAds") == 1)
        {
            RemoveAdsPrice.gameObject.SetActive(false);
            RemoveAds.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the character tab: the active tab shows its background image and the other tab
    /// shows its child 0. The saved character is then reapplied to refresh highlights.
    /// </summary>
    public void SelectCharacterScreen()
    {
        mThemeScrollBar.SetActive(false);
        mCharscterScrollBar.SetActive(true);
        mThemesBtn.GetComponent<Image>().enabled = false;
        mCharactersBtn.GetComponent<Image>().enabled = true;
        mCharactersBtn.transform.GetChild(0).gameObject.SetActive(false);
        mThemesBtn.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
        PlayerSelect(PlayerPrefs.GetInt("PlayerID"));

    }
    /// <summary>
    /// Mirrors SelectCharacterScreen for the theme tab.
    /// </summary>
    public void SelectThemeScreen()
    {
        mCharscterScrollBar.SetActive(false);
        mThemeScrollBar.SetActive(true);
        mThemesBtn.GetComponent<Image>().enabled = true;
        mCharactersBtn.GetComponent<Image>().enabled = false;
        mCharactersBtn.transform.GetChild(0).gameObject.SetActive(true);
        mThemesBtn.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
        SelectTheme(PlayerPrefs.GetInt("ThemeID"));
    }

    /// <summary>
    /// Closing the panel reapplies the saved character and theme, restoring what was shown before a
    /// locked item was tapped.
    /// </summary>
    public void OkButton()
    {
        mInfoPanel.SetActive(false);
        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
        PlayerSelect(PlayerPrefs.GetInt("PlayerID"));
        SelectTheme(PlayerPrefs.GetInt("ThemeID"));
    }

    // Returns the amount of days between two DateTimes.
    public static int MidnightsBetween(System.DateTime from, System.DateTime to)
    {
        // A later from is only logged; the method still returns, giving a negative count.
        if (from > to)
        {
            Debug.Log("from must not be after to");
        }

        // Ignore the time for the inputs, we only want to know the # of midnights in between
        var f = new System.DateTime(from.Year, from.Month, from.Day);
        // Dropping the time of day counts midnights: Mon 23:50 to Tue 00:10 gives 1, and Mon 00:10
        // to Mon 23:50 gives 0.
        var t = new System.DateTime(to.Year, to.Month, to.Day);
        int days = (t - f).Days;

        return days;
    }

    /// <summary>
    /// Follows the pattern of PlayerSelect, with outlines instead of colour. An owned theme is
    /// persisted and its assets applied, while a locked one keeps the current outline and shows its
    /// requirement.
    /// </summary>
    public void SelectTheme(int themeID)
    {
        for (int i = 0; i < Themes.Length; i++)
        {
            if (i == themeID)
            {
                if (PlayerPrefs.GetInt("Themes" + i) == 1)
                {
                    // Compared with the saved ThemeID, so the call from Start, which passes that
                    // same ID, plays no sound.
                    if (themeID != PlayerPrefs.GetInt("ThemeID"))
                    {
                        gameObject.GetComponent<GameManager>().SoundManager.PlaySoundOnce(gameObject.GetComponent<GameManager>().SoundManager.mButtonSound);
                    }
                    ThemeID = themeID;
                    PlayerPrefs.SetInt("ThemeID", ThemeID);
                    SetSelectedTheme(themeID);
                    Themes[i].GetComponent<Outline>().enabled = true;
                    Themes[i].GetComponent<Animation>().Play();
                }
                else
                {
                    Themes[ThemeID].GetComponent<Outline>().enabled = true;
                    CheckThemeUnlock(themeID);
                }
            }
            else if (i != ThemeID || PlayerPrefs.GetInt("Themes" + themeID) == 1)
            {
                Themes[i].GetComponent<Outline>().enabled = false;
                Themes[i].GetComponent<Animation>().Stop();
                Themes[i].transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Swaps the first three obstacle sprites and both background materials from
    /// Resources/Themes/ID. obstacles needs at least three entries, and a missing asset loads as
    /// null.
    /// </summary>
    void SetSelectedTheme(int themeId)
    {
        cubePathGenerator.obstacles[0].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Themes/" + themeId + "/OB1");
        cubePathGenerator.obstacles[1].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Themes/" + themeId + "/OB2");
        cubePathGenerator.obstacles[2].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Themes/" + themeId + "/OB3");

        BGQuad.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Themes/" + themeId + "/BgMaterial");
        BGQuadOverlay.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Themes/" + themeId + "/BgMaterial 1");

    }

    /// <summary>
    /// Requirement text for locked themes; theme 2 shows share progress, and IDs 0 or above 6 leave
    /// the panel unchanged.
    /// </summary>
    void CheckThemeUnlock(int themeID)
    {
        if (themeID == 1)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + " / 2 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (themeID == 2)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Share Game to " + PlayerPrefs.GetInt("ShareCounter") + "/10 Friends.";
            mUnlock.SetActive(false);
        }
        else if (themeID == 3)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("ConsecutiveDays") + " / 5 Days a Row.";
            mUnlock.SetActive(false);
        }
        else if (themeID == 4)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 250 Score.";
            mUnlock.SetActive(false);
        }
        else if (themeID == 5)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Play " + PlayerPrefs.GetInt("GameplayCounter") + "/75 Games.";
            mUnlock.SetActive(false);
        }
        else if (themeID == 6)
        {
            mInfoPanel.SetActive(true);
            mUnlockDescription.text = "Reach 500 Score.";
            mUnlock.SetActive(false);
        }
    }

    /// <summary>
    /// Draws owned themes in full colour and locked ones grey (105/255, about 41%). Three or more
    /// owned themes request an achievement each time this runs.
    /// </summary>
    public void checkThemeAvailability()
    {
        int themeCount = 0;
        for (int i = 0; i < Themes.Length; i++)
        {
            if (PlayerPrefs.GetInt("Themes" + i) == 1)
            {
                Themes[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                themeCount++;
            }
            else
            {
                Themes[i].GetComponent<Image>().color = new Color(105f / 255.0f, 105f / 255.0f, 105f / 255.0f, 1f);
            }
        }

        if (themeCount >= 3)
        {
            playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_5");
        }

    }
}
