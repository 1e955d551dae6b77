/*
 * Drives Google Play billing through the Prime31 plugin: Awake starts the plugin, the
 * billing-supported callback queries four product ids, and the query result marks the manager
 * ready, restores the remove-ads entitlement and caches product details. PurchaseCrates and
 * RemoveAd check readiness and availability, then StartPurchase subscribes the success and failure
 * handlers for one purchase, which EndPurchase removes again. A successful crate purchase credits
 * CrateInventoryManager and consumes the item; closing the resulting popup raises
 * PurchaseCompleted.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class GooglePlayAppPurchasesManager : PurchasesManager 
{
	//values for the bundle purchase id misc option
	private const string item10crate	= "test_ten_crate";
	private const string item25crate = "test_25_crate";
	private const string item50crate = "test_50crates";
	private const string itemRemoveAds = "test_remove_ads";

	//encoded pub key
	private const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";


	[SerializeField]
	private PopUpManager			_popupManagerPrefab;


	/// <summary>
	/// Product details from the last inventory query, keyed by product id; only ids present here
	/// can be bought.
	/// </summary>
	private Dictionary<string, GoogleSkuInfo> availableProducts;

	/// <summary>
	/// Set by the first successful query; purchase requests before that only show a connection
	/// popup.
	/// </summary>
	private bool initialized = false;

	// Use this for initialization
	public void Awake () 
	{
		Debug.Log("Initializing google play billing");

		availableProducts = new Dictionary<string, GoogleSkuInfo>();

		// Paid builds, including those where remove-ads was already stored, start with ads removed
		// before any query returns.
		AdRemoved = false;
		if (PaidVersionManager.IsPaidVersion)
		{
			AdRemoved = true;
		}

		GoogleIABManager.billingSupportedEvent += OnBillingIsSupported;
		GoogleIAB.init(publicKey);
	}


	private void OnBillingIsSupported()
	{
		Debug.Log("google play billing is supported");

		// listen for query results before calling queryInventory
		GoogleIABManager.queryInventorySucceededEvent += OnQuerySucceeded;

		GoogleIAB.queryInventory( new string[] { item10crate, item25crate, item50crate, itemRemoveAds } );
	}

	void OnQuerySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log("google play query succeeded");

		initialized = true;

		List<string> consumableItems = new List<string>();

		// Remove-ads is kept as an owned entitlement, while any other owned product is gathered
		// for consumption.
		foreach (GooglePurchase purchase in purchases)
		{
			//consume all items right away
			if (purchase.productId == itemRemoveAds)
			{
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					AdRemoved = true;
					PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
				}
			}
			else
			{
				consumableItems.Add(purchase.productId);
			}
		}

		//log products found
		Debug.Log("Query succeeded: ");
		foreach (GoogleSkuInfo info in skus)
		{
			availableProducts[info.productId] = info;
			Debug.Log("GPIAP: " + info.productId);
		}

		//consume items
		if (consumableItems.Count > 0)
		{
		// Consuming and then querying again refreshes the ownership list; the second result
		// re-enters this handler since it stays subscribed.
		GoogleIAB.consumeProducts( consumableItems.ToArray() );		
		GoogleIAB.queryInventory( new string[] { item10crate, item25crate, item50crate, itemRemoveAds } );
		}

	}

	public override void RemoveAd()
	{
		if (!initialized)
		{
			CannotPurchase("Check your internet\nconnection");
			return;
		}

		if (!AdRemoved)
		{
			if (productAvailable( itemRemoveAds ))
			{
				StartPurchase(itemRemoveAds);
			}
			else
			{
				CannotPurchase("Cannot purchase\nthis product");
			}
		}
	}
	
	private bool productAvailable(string sku)
	{
		return (availableProducts.ContainsKey(sku) && availableProducts[sku] != null);
	}

	public override void PurchaseCrates(int pAmount)
	{
		if (!initialized)
		{
			CannotPurchase("Check your internet\nconnection");
			return;
		}

		// Only bundles of 10, 25 or 50 are sold; any other amount returns without a popup.
		if (pAmount == 10 || pAmount == 25 || pAmount == 50)
		{
			if (pAmount == 10 && productAvailable(item10crate)) 
			{
				StartPurchase(item10crate);
			}
			else if (pAmount == 25 && productAvailable(item25crate))
			{
				StartPurchase(item25crate);
			}
			else if (pAmount == 50 && productAvailable(item50crate))
			{
				StartPurchase(item50crate);
			}
			else
			{
				CannotPurchase("Cannot purchase\nthis product");
			}
		}
	}

	void StartPurchase(string pProductSku)
	{
		// Removing before adding keeps at most one subscription of each handler, even if an
		// earlier purchase never reached EndPurchase.
		GoogleIABManager.purchaseSucceededEvent -= OnItemPurchased;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;

		GoogleIAB.purchaseProduct( pProductSku );

		GoogleIABManager.purchaseSucceededEvent += OnItemPurchased;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
	}

	void OnItemPurchased( GooglePurchase purchase )
	{
		Debug.Log("Purchase successful");

		switch (purchase.productId)
		{
		case item10crate:
			CrateInventoryManager.Instance.CratesWerePurchased(10);
			GoogleIAB.consumeProduct( purchase.productId );
			break;
		case item25crate:
			CrateInventoryManager.Instance.CratesWerePurchased(25);
			GoogleIAB.consumeProduct( purchase.productId );
			break;
		case item50crate:
			CrateInventoryManager.Instance.CratesWerePurchased(50);
			GoogleIAB.consumeProduct( purchase.productId );
			break;
		// Remove-ads is not consumed, so it stays owned and the next query restores it.
		case itemRemoveAds:
			PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
			AdRemoved = true;
			break;
		}

		EndPurchase();

		OnPurchaseComplete();
	}

	/// <summary>
	/// A failure shows no popup and raises no PurchaseCompleted; it only drops the handlers.
	/// </summary>
	void OnPurchaseFailed(string msg, int response)
	{	
		Debug.Log("Purchase Failed");

		EndPurchase();
	}


	void EndPurchase()
	{
		GoogleIABManager.purchaseSucceededEvent -= OnItemPurchased;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
	}

	private void OnPurchaseComplete()
	{
		PopUpManager pumInstance = (PopUpManager)Instantiate(_popupManagerPrefab);		
		pumInstance.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseCompletedText"), true, OnPurchaseSuccessfulPopupClosed);
	}

	private void CannotPurchase(string message)
	{
		PopUpManager pumInstance = (PopUpManager)Instantiate(_popupManagerPrefab);		
		// Shares the success close handler, so PurchaseCompleted fires after this popup as well.
		pumInstance.ShowPopup(message, true, OnPurchaseSuccessfulPopupClosed);
	}
	
	private void OnPurchaseSuccessfulPopupClosed(PopUpManager pSender)
	{
		if (PurchaseCompleted != null)
		{
			PurchaseCompleted(this);
		}
	}

	public override void RestorePurchases()
	{

	}

}
