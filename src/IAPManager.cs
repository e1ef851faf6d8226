/*
 * Sets up Unity IAP with a consumable coin pack and a non-consumable ad removal, and turns
 * completed purchases into game effects. Start initializes analytics and, once per process, starts
 * store initialization. The store answers asynchronously through OnInitialized or
 * OnInitializeFailed, and BuyProductID and RestorePurchases proceed only after OnInitialized has
 * run. Purchases, including restored ones, arrive in ProcessPurchase, which writes the "removeAds"
 * PlayerPrefs flag or credits coins through the linked EconomyStore.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class IAPManager : MonoBehaviour, IStoreListener
{
  public EconomyStore store; 
	/// <summary>
	/// Static, so the controller outlives this component; a later instance finds it set in Start
	/// and skips both initialization and DontDestroyOnLoad.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	public static IAPManager Instance { get; set; }

	public static string buyCoinsProduct = "jump_kitty_jump_1_coins_100";
	public static string removeAdsProduct = "jump_kitty_jump_remove_ads";


	void Awake()
	{
		// The first instance keeps Instance; a later one returns here without replacing it, though
		// it still runs its own Start.
		if (Instance != null)
			return;
		Instance = this;
	}

	void Start()
	{
		GameAnalytics.Initialize ();

		if (m_StoreController == null)
		{
			DontDestroyOnLoad(this.gameObject);
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(buyCoinsProduct, ProductType.Consumable);
		builder.AddProduct(removeAdsProduct, ProductType.NonConsumable);

		// Returns before the store replies. Until OnInitialized stores the controller and
		// extensions, IsInitialized stays false and purchase requests are only logged.
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProductRemoveAds()
	{
		BuyProductID(removeAdsProduct);
	}

	public void BuyProductCoinPurhase()
	{
		BuyProductID(buyCoinsProduct);
	}

	void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			// Restore is requested only on iPhone and macOS players. A true result writes the
			// remove-ads flag here directly; restored items are also passed through
			// ProcessPurchase.
			apple.RestoreTransactions((result) => {
				if (result) {
					PlayerPrefs.SetInt ("removeAds", 1);
				}
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Matches the purchased id against the two product ids by exact, case-sensitive comparison;
	/// any other id is only logged.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals(args.purchasedProduct.definition.id, removeAdsProduct, StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt ("removeAds", 1);
			Debug.Log ("remove ads");
			store.RemoveAdsButtonRemoved ();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, buyCoinsProduct, StringComparison.Ordinal))
		{
			Debug.Log ("100 coins purchaseds");
			store.ShowCoins (100);
	  }
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Complete is returned for every product, recognized or not, so the store treats the
		// purchase as finished and does not deliver it again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	void ProductPurchased()
	{
		
	}
}
