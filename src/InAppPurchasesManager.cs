/*
 * Creates one platform-specific PurchasesManager at startup and exposes it through the static
 * Singleton. The first instance to wake keeps its object across scene loads, instantiates the
 * prefab assigned for the current build's store and parents the new manager under itself so it
 * survives too; any later instance removes its own component. Singleton stays null until that
 * first Awake runs.
 */
using UnityEngine;

public class InAppPurchasesManager : MonoBehaviour
{
	
	public GameObject iosPurchaseManager;

	public GameObject androidPurchaseManager;

	public GameObject dummyPurchaseManager;

	public GameObject googlePlayPurchaseManager;

	public GameObject amazonInAppPurchasesManager;

	private static PurchasesManager _singleton;

	/// <summary>
	/// Null until the first instance's Awake assigns it.
	/// </summary>
	public static PurchasesManager Singleton
	{
		get
		{
			return _singleton;
		}
	}

	/**
	 * At the moment the manager is not given the purpose to detect the purchase validity. We expect that if it
	 * receives the product or entitlement id and the response is "consumed", then it fired a verified purchase.
	 */
	private void Awake()
	{
		if (_singleton == null)
		{
			DontDestroyOnLoad(this);
			
			switch (BuildDefinitions.CurrentTargetPlatform)
			{
			case BuildDefinitions.TargetPlatform.iOS:
				_singleton = MakeIphonePurchaseManager();
				break;
				
			case BuildDefinitions.TargetPlatform.Amazon:
				_singleton = MakeAmazonPurchaseManager();
				break;
			// Amazon and AmazonTV share the same manager prefab.
			case BuildDefinitions.TargetPlatform.AmazonTV:
				_singleton = MakeAmazonPurchaseManager();
				break;
				
			// WildTangent builds use the Android store manager.
			case BuildDefinitions.TargetPlatform.WildTangent:
				_singleton = MakeAndroidPurchaseManager();
				break;

			case BuildDefinitions.TargetPlatform.GooglePlay:
				_singleton = MakeGooglePlayPurchaseManager();
				break;
			}
			
			_singleton.transform.parent = transform;
		}
		else
		{
			// Destroy(this) removes only this component, leaving the duplicate's GameObject in
			// place.
			Destroy(this);
		}
	}
	
	private PurchasesManager MakeIphonePurchaseManager()
	{
		Debug.Log("MakeIphonePurchaseManager");
		// Each factory clones its prefab and returns the matching component, which is null if the
		// prefab lacks it.
		GameObject obj = (GameObject)Instantiate (iosPurchaseManager);
		PurchasesManager manager = obj.GetComponent<IphoneInAppPurchasesManager>();
		return manager;
	}
	
	private PurchasesManager MakeAndroidPurchaseManager()
	{
		Debug.Log("MakeAndroidPurchaseManager");
		GameObject obj = (GameObject)Instantiate (androidPurchaseManager);
		PurchasesManager manager = obj.GetComponent<AndroidInAppPurchasesManager>();
		return manager;
	}

	private PurchasesManager MakeGooglePlayPurchaseManager()
	{
		Debug.Log("MakeGooglePlayPurchaseManager");
		GameObject obj = (GameObject)Instantiate (googlePlayPurchaseManager);
		PurchasesManager manager = obj.GetComponent<GooglePlayAppPurchasesManager>();
		return manager;
	}

	private PurchasesManager MakeAmazonPurchaseManager()
	{
		Debug.Log("MakeAmazonyPurchaseManager");
		GameObject obj = (GameObject)Instantiate (amazonInAppPurchasesManager);
		PurchasesManager manager = obj.GetComponent<AmazonInAppPurchasesManager>();
		return manager;
	}

	private PurchasesManager MakeDummyPurchaseManager()
	{
		GameObject obj = (GameObject)Instantiate (dummyPurchaseManager);
		PurchasesManager manager = obj.GetComponent<DummyInAppPurchasesManager>();
		return manager;
	}
}
