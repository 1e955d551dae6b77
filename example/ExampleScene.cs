// The start: it does the engine's part. It builds the scene that the scripts expect, with the inspector
// values and prefabs they read, then runs frames for a few seconds of game time and ends.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ExampleScene
{
	public static void Main()
	{
		// Load comes first so that the frames run over a scene that is already built and active.
		Load();
		EngineLoop.Run(3f);
		// Reports whether a PBGameCircleManager is still in the scene after three seconds of
		// frames have run.
		Debug.Log("PBGameCircleManager in the scene: " + (Object.FindObjectOfType<PBGameCircleManager>() != null));
	}

	/// <summary>
	/// Builds the scene. Each object is made inactive and given its inspector values, then all are
	/// activated, so that Awake sees those values as under Unity.
	/// </summary>
	public static void Load()
	{
		// Collects each object made by Make, and only those are activated at the end; prefabs and
		// their children made through EngineLoop.NewPrefab, Child or Part are not in this list.
		List<GameObject> objects = new List<GameObject>();

		GameObject loadingScreen = EngineLoop.NewPrefab("LoadingInterstitialScreen");
		BELVONIAText loadingText = Part<BELVONIAText>(Child(loadingScreen, "text"), "loadingText");
		loadingText.Text = "Loading...";
		// The loading text starts with its Renderer disabled, so it is not drawn until something
		// enables it.
		loadingText.gameObject.AddComponent<Renderer>().enabled = false;

		AdManager adManager = Make<AdManager>(objects, "AdManager", "Untagged");

		AdsVideoManager videoManager = Make<AdsVideoManager>(objects, "AdsVideoManager", "Untagged");
		videoManager.AdColonyAndroidParameters = new AdsVideoManager.AdColonyParameters();
		videoManager.AdColonyAndroidParameters.AdColonyGameId = "app_bowling";
		videoManager.AdColonyAndroidParameters.AdColonyGameVersion = "version:1.0,store:google";
		videoManager.LocalAdParameters = Resources.Load("Jsons/LocalAdParameters") as TextAsset;
		// The offline ad screen is a prefab built by OfflineAdPrefab and is not in objects, so
		// this method never activates it.
		videoManager.OfflineAdReference = OfflineAdPrefab();

		// The tag is Definitions.AD_SYSTEM_MANAGER rather than "Untagged", so code that looks the
		// manager up by tag can find it.
		AddSystemManager adSystem = Make<AddSystemManager>(objects, "AdSystemManager", Definitions.AD_SYSTEM_MANAGER);
		adSystem.loadingInterstitialScreen = loadingScreen;
		adSystem.VideoAdManager = videoManager;
		adSystem._adMobManager = adManager;

		GameObject popUp = EngineLoop.NewPrefab("PopUp");
		PopUpManager popUpManager = popUp.AddComponent<PopUpManager>();
		popUpManager.messageText = Part<BELVONIAText>(popUp, "Message");
		popUpManager.closeButton = Part<FPLUIButton>(popUp, "OkButton");

		InAppPurchasesManager purchases = Make<InAppPurchasesManager>(objects, "InAppPurchasesManager", "Untagged");
		purchases.iosPurchaseManager = Store<IphoneInAppPurchasesManager>();
		purchases.androidPurchaseManager = Store<AndroidInAppPurchasesManager>();
		purchases.dummyPurchaseManager = Store<DummyInAppPurchasesManager>();
		purchases.amazonInAppPurchasesManager = Store<AmazonInAppPurchasesManager>();
		purchases.googlePlayPurchaseManager = Store<GooglePlayAppPurchasesManager>();
		// The popup field is private, so it is set through reflection; if the field were renamed,
		// GetField would give null and SetValue would throw.
		typeof(GooglePlayAppPurchasesManager).GetField("_popupManagerPrefab", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(purchases.googlePlayPurchaseManager.GetComponent<GooglePlayAppPurchasesManager>(), popUpManager);

		MenuManager menu = Make<MenuManager>(objects, "MenuController", Definitions.MENU_CONTROLLER_TAG);
		// The order must follow MenuManager.Screens: index 0 is GameCenterScreen and index 1 is
		// BonusCrateScreen, and MenuManager.Goto and the line below index by that enum.
		menu.screens = new GameObject[] { Child(menu.gameObject, "GameCenterScreen"), Child(menu.gameObject, "BonusCrateScreen") };
		// Every screen starts hidden; MenuManager.Goto later shows one and hides the rest.
		foreach (GameObject screen in menu.screens)
		{
			screen.SetActive(false);
		}

		BrandBoostManager brandBoost = Make<BrandBoostManager>(objects, "BrandBoostManager", Definitions.BRAND_BOOST_MANAGER);
		// (int)BONUS_CRATE_SCREEN is 1, so this is the BonusCrateScreen object.
		brandBoost.bonusCrateScreen = menu.screens[(int)MenuManager.Screens.BONUS_CRATE_SCREEN];
		brandBoost.ingameMusic = new AudioClip();

		MultiplierManager multipliers = Make<MultiplierManager>(objects, "pb_multiplier_manager_pf", "Untagged");
		// There are three regular-game multipliers and five arcade ones, all empty instances.
		multipliers.RegularGameMultipliers = new Multiplier[] { new Multiplier(), new Multiplier(), new Multiplier() };
		multipliers.ArcadeGameMultipliers = new Multiplier[] { new Multiplier(), new Multiplier(), new Multiplier(), new Multiplier(), new Multiplier() };

		// This first access creates the singleton with player 0 as current, and the menu is wired
		// in before any object is activated.
		RegularGameplayManager.Singleton.MenuController = menu;

		GameObject rateMessage = EngineLoop.NewPrefab("RateMessage");
		Make<RateMessageManager>(objects, "RateMessageManager", "Untagged")._rateMessageAnimatedSpritePrefab = rateMessage.AddComponent<BELVONIAAnimatedSprite>();

		Make<PBGameCircleManager>(objects, "GameCircleManager", "Untagged");

		// Activation comes only after every field above is set, and the objects go live in the
		// order they were made.
		foreach (GameObject gameObject in objects)
		{
			gameObject.SetActive(true);
		}
	}

	private static GameObject OfflineAdPrefab()
	{
		GameObject prefab = EngineLoop.NewPrefab("AdsOfflineMenuScreen");
		AdsOfflineMenuScreen screen = prefab.AddComponent<AdsOfflineMenuScreen>();
		screen.DownloadButton = Part<FPLUIButton>(prefab, "DownloadButton");
		screen.CloseButton = Part<FPLUIButton>(prefab, "CloseButton");
		// These names match the two menu screen objects made under the MenuController.
		screen.gameScreensToDisableWhileActive = new string[] { "GameCenterScreen", "BonusCrateScreen" };
		prefab.AddComponent<URLOpener>().url = "market://details?id=com.example.bowling.full";
		// The returned timer is not kept; this only adds a child named Countdown that holds a
		// CountdownTimer.
		Part<CountdownTimer>(prefab, "Countdown");
		return prefab;
	}

	/// <summary>
	/// Builds a prefab named after the type and returns its GameObject; for example,
	/// Store&lt;DummyInAppPurchasesManager&gt;() gives a prefab named "DummyInAppPurchasesManager".
	/// </summary>
	private static GameObject Store<T>() where T : PurchasesManager
	{
		return EngineLoop.NewPrefab(typeof(T).Name).AddComponent<T>().gameObject;
	}

	/// <summary>
	/// The object is made inactive before the component is added, so under Unity's rules T's Awake
	/// waits until Load activates it; the caller must keep pObjects so that this activation
	/// happens.
	/// </summary>
	private static T Make<T>(List<GameObject> pObjects, string pName, string pTag) where T : Component
	{
		GameObject gameObject = new GameObject(pName);
		gameObject.tag = pTag;
		gameObject.SetActive(false);
		pObjects.Add(gameObject);
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Makes a new plain object under pParent and returns the child, not the parent.
	/// </summary>
	private static GameObject Child(GameObject pParent, string pName)
	{
		GameObject child = new GameObject(pName);
		child.transform.parent = pParent.transform;
		return child;
	}

	/// <summary>
	/// Makes a child named pName and returns the new T component on it.
	/// </summary>
	private static T Part<T>(GameObject pParent, string pName) where T : Component
	{
		return Child(pParent, pName).AddComponent<T>();
	}
}
