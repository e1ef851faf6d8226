/*
 * Runs Google Mobile Ads for the game as one object that persists across scenes. Start can
 * overwrite the five ID fields with fixed values when ifTestAds is set, initializes the SDK, then
 * builds the rewarded ad, both interstitials and the banner one second later. Each ad requests a
 * new load after it closes or fails, so it stays ready for the next show. Rewarded-video results
 * reach the game only through static flags: EconomyStore flags pick the branch, and GameManager
 * flags carry the outcome.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
	/// <summary>
	/// Awake keeps the first instance and destroys any later copy that loads with a scene.
	/// </summary>
	public static Ads instance;

	public string _App_ID;
	public string _Banner_ID 	;
	public string _Interstitial_SE_ID ;
	public string _Interstitial_GP_ID ;
	public string _Rewareded_ID	;

	InterstitialAd _SE_Interstitial;
	InterstitialAd _GP_Interstitial;
	RewardBasedVideoAd _Rewarded_Ad;
	BannerView bannerView;
	public bool ifTestAds;
	public GameManager mGameManager;


	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad (this.gameObject);

	}

	void Start()
	{
		if(ifTestAds)
		{
			_App_ID = "ca-app-pub-3940256099942544~3347511713";
			_Banner_ID = "ca-app-pub-3940256099942544/6300978111";
			_Interstitial_SE_ID = "ca-app-pub-3940256099942544/1033173712";
			_Interstitial_GP_ID = "ca-app-pub-3940256099942544/1033173712";
			_Rewareded_ID	= "ca-app-pub-3940256099942544/5224354917";
		}

		// The SDK is initialized here, one second before any ad object is built by the Invoke
		// calls below.
		MobileAds.Initialize(_App_ID);

		// Invoke finds methods by their name string, so renaming any of these four methods stops
		// its ad from ever being created. Until then _Rewarded_Ad and the other ad fields are
		// still null.
		Invoke("Initialize_Rewarded", 1f);
		Invoke("Initialize_SE_Interstitial", 1f);
		Invoke("Initialize_GP_Interstitial", 1f);
		Invoke("InitializeBanner", 1f);
	}

	void Initialize_Rewarded()
	{
		// RewardBasedVideoAd.Instance is one shared object, so running this method a second time
		// would add every handler again.
		_Rewarded_Ad = RewardBasedVideoAd.Instance;
		_Rewarded_Ad.OnAdLoaded += HandleRewardBasedVideoLoaded;
		_Rewarded_Ad.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		_Rewarded_Ad.OnAdOpening += HandleRewardBasedVideoOpened;
		_Rewarded_Ad.OnAdStarted += HandleRewardBasedVideoStarted;
		_Rewarded_Ad.OnAdClosed += HandleRewardBasedVideoClosed;
		_Rewarded_Ad.OnAdCompleted += HandleRewardBasedVideoComplete;
		_Rewarded_Ad.OnAdRewarded += HandleRewardBasedVideoRewarded;
		_Rewarded_Ad.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		RewardeAdRequest ();
	}

	void Initialize_SE_Interstitial()
	{
		_SE_Interstitial = new InterstitialAd (_Interstitial_SE_ID);
		_SE_Interstitial.OnAdClosed += HandleOn_SE_InterstitialClosed;
		Request_Interstitial_SE ();
	}

	void Initialize_GP_Interstitial()
	{
		_GP_Interstitial = new InterstitialAd (_Interstitial_GP_ID);
		_GP_Interstitial.OnAdClosed += HandleOn_GP_InterstitialClosed;
		Request_Interstitial_GP ();
	}

	/// <summary>
	/// Both branches load the same ad unit; ifTestAds only adds one extra test device to the
	/// request.
	/// </summary>
	public void RewardeAdRequest()
	{
		if (ifTestAds) 
		{
			AdRequest request = new AdRequest.Builder()
				.AddTestDevice("3BE16C616855679119B9E0AF01C4B083")  
				.AddTestDevice("0E9F4CC9CB7AE3436260692ECD538036")
				.AddTestDevice("F456353AFCA9FF47E57648AAFB593480")
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddTestDevice("F90BC8887146948A460A9A8F1B2E8124")
				.Build();
			
			_Rewarded_Ad.LoadAd(request, _Rewareded_ID);
		}
		else 
		{
			AdRequest request = new AdRequest.Builder()
				.AddTestDevice("0E9F4CC9CB7AE3436260692ECD538036")
				.AddTestDevice("F456353AFCA9FF47E57648AAFB593480")
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddTestDevice("F90BC8887146948A460A9A8F1B2E8124")
				.Build();

			_Rewarded_Ad.LoadAd(request, _Rewareded_ID);
		}
	}


	/// <summary>
	/// This reads _Rewarded_Ad, which stays null until Initialize_Rewarded has run one second after
	/// Start.
	/// </summary>
	public bool CheckRewardedVideoAvailability()
	{
		if (_Rewarded_Ad.IsLoaded ()) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}

	public void Show_Rewarded_Video()
	{
		_Rewarded_Ad.Show ();
	}

	public void Request_Interstitial_SE()
	{
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice("0E9F4CC9CB7AE3436260692ECD538036")
			.AddTestDevice("F456353AFCA9FF47E57648AAFB593480")
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddTestDevice("F90BC8887146948A460A9A8F1B2E8124")
			.Build();

		_SE_Interstitial.LoadAd(request);
	}

	/// <summary>
	/// If no ad is loaded, the method only logs. A new load starts only from the closed handler.
	/// </summary>
	public void ShowInterstitial_SE()
	{
		Debug.Log ("in the show simple");
		if (_SE_Interstitial.IsLoaded ()) 
		{
			Debug.Log ("Loaded simple");
			_SE_Interstitial.Show ();
		} 
		else
		{
			Debug.Log("Didnt load yet simple");
		}
	}

	/// <summary>
	/// Unlike the SE request, this request registers no test devices.
	/// </summary>
	public void Request_Interstitial_GP()
	{
		AdRequest request = new AdRequest.Builder()
			.Build();

		_GP_Interstitial.LoadAd(request);
	}

	public void ShowInterstitial_GP()
	{
		Debug.Log ("in the show video");
		if (_GP_Interstitial.IsLoaded ()) 
		{
			Debug.Log("Loaded video");
			_GP_Interstitial.Show ();
		} 
		else
		{
			Debug.Log("Didnt load yet video");
		}
	}

	/// <summary>
	/// Loading again right after closing gives the next ShowInterstitial_SE call a fresh ad.
	/// </summary>
	public void HandleOn_SE_InterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleOn_SE_InterstitialClosed event received");
		Request_Interstitial_SE();                                                                                       
	}

	public void HandleOn_GP_InterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleOn_GP_InterstitialClosed event received");
		Request_Interstitial_GP();                                                                                       
	}


	#region Rewarded Ads
	public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args) {}

	/// <summary>
	/// The retry runs at once, with no delay.
	/// </summary>
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		RewardeAdRequest ();
	}
	public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args) {}

	public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args) {}

	/// <summary>
	/// A closed video clears both store flags when either one is set. For example, mTenCoinReward
	/// true and secondPlayerUnlock true both end false. Only a video started with neither flag set
	/// raises GameManager.rewardedVideoclosed.
	/// </summary>
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		if(EconomyStore.mTenCoinReward)
		{
			EconomyStore.mTenCoinReward = false;
			EconomyStore.secondPlayerUnlock = false;
		}
		else if (EconomyStore.secondPlayerUnlock) 
		{
			EconomyStore.secondPlayerUnlock = false;
			EconomyStore.mTenCoinReward = false;
		}
		else
		{
			GameManager.rewardedVideoclosed = true;
		}
		RewardeAdRequest ();
	}

	/// <summary>
	/// The branch comes from the same store flags that the Closed handler clears. If Closed runs
	/// first, a store-started video falls through to rewardedVideoComplete. Together with the
	/// Closed handler, a single view can issue two load requests.
	/// </summary>
	public void HandleRewardBasedVideoComplete(object sender, System.EventArgs args)
	{
		Debug.Log ("Rewarded Video Complete Called");
		if(EconomyStore.mTenCoinReward)
		{
			GameManager.tenReward = true;
		}
		else if (EconomyStore.secondPlayerUnlock) 
		{
			GameManager.secondPlayer = true;
		}
		else
		{
			GameManager.rewardedVideoComplete = true;
		}
		RewardeAdRequest ();
	}

	/// <summary>
	/// The reward is only logged here; the game grants rewards through the flags set on completion.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		print("HandleRewardBasedVideoRewarded event received for "
			+ amount.ToString() + " " + type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args) 
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}

	#endregion

	#region Banner Ads
	/// <summary>
	/// The old view is destroyed first, so retries after a failure do not leave several banners
	/// behind. The banner uses a custom 320 by 32 size at the bottom of the screen.
	/// </summary>
	public void InitializeBanner()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}

		AdSize adS = new AdSize (320,32);
		bannerView = new BannerView(_Banner_ID, adS, AdPosition.Bottom);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleOnBannerAdLoaded;
		bannerView.OnAdFailedToLoad += HandleOnBannerAdFailedToLoad;
		bannerView.OnAdOpening += HandleOnBannerAdOpened;
		bannerView.OnAdClosed += HandleOnBannerAdClosed;

		AdRequest request = new AdRequest.Builder()
			.AddTestDevice("3BE16C616855679119B9E0AF01C4B083")
			.AddTestDevice("0E9F4CC9CB7AE3436260692ECD538036")
			.AddTestDevice("F456353AFCA9FF47E57648AAFB593480")
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddTestDevice("F90BC8887146948A460A9A8F1B2E8124")
			.AddTestDevice("92dbd0ad409b0f10c74d7bdd8f3be965")
			.AddTestDevice("3d4c4fe1da2623acb5fcf6cbfda80e57")
			.Build();


		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	public void ShowBanner()
	{
		// GetInt returns 0 for a missing key, so the banner shows unless removeAds has been saved
		// as exactly 1.
		if(PlayerPrefs.GetInt("removeAds") !=1)
		bannerView.Show ();
	}

	public void HideBanner()
	{
		bannerView.Hide();
	}

	public void HandleOnBannerAdLoaded(object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received");
		// GameManager.CheckBannerPlace decides whether a freshly loaded banner appears or stays
		// hidden.
		if (GameManager.CheckBannerPlace) 
		{
			ShowBanner ();
		}
		else 
		{
			HideBanner ();
		}
	}

	public void HandleOnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: "
			+ args.Message);

		// After two seconds, Load_BannerAgainOnFail rebuilds the whole banner through
		// InitializeBanner.
		Invoke("Load_BannerAgainOnFail", 2f);
	}

	public void HandleOnBannerAdOpened(object sender, System.EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	public void HandleOnBannerAdClosed(object sender, System.EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	void Load_BannerAgainOnFail()
	{
		InitializeBanner ();
	}

	#endregion

}
