/*
 * Serves Google Mobile Ads banner and interstitial ads while a persisted flag allows them. Awake
 * reads the app's package name and installer from the Android package manager, and createAdRequest
 * attaches both to every banner and interstitial request. The interstitial cycles through load,
 * show, close and destroy, and a new one is requested straight after each destroy.
 * ShowInterstitial hands the caller's continuation to that cycle: it runs at once when nothing is
 * loaded, or later when the ad closes or the user leaves the app. RemoveAds clears the flag and
 * tears down both ads, so no new ones are created afterwards.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key that holds 1 while ads are allowed and 0 after RemoveAds; a missing key
	/// counts as 1.
	/// </summary>
	private const string AdsEnabledKey ="AdsEnabled";

	private BannerView bannerView;

	private InterstitialAd interstitial;

	/// <summary>
	/// Assigned in Awake, so it points at the last AdManager to wake.
	/// </summary>
	public static AdManager Instance;
 
	private string packageName;
	/// <summary>
	/// Both are filled in Awake and sent with every ad request. After Awake, installerName is never
	/// null, only empty when no installer is known.
	/// </summary>
	private string  installerName;

	/// <summary>
	/// Continuation passed to ShowInterstitial; it runs once the interstitial closes or the user
	/// leaves the app through it.
	/// </summary>
	private Action _onIntersititalClose;
	private bool _isWaitingForInterstitial;
	/// <summary>
	/// Set by HandleInterstitialLoaded and cleared whenever the interstitial is destroyed, so
	/// ShowInterstitial only calls Show on an ad that finished loading.
	/// </summary>
	private bool _isInterstitialLoaded;

	public bool AdsEnabled {
		get {
			return PlayerPrefs.GetInt (AdsEnabledKey, 1)==1;
		}
	}

	private void Awake() {

		Instance = this;
		// Uses JNI through the current UnityPlayer activity to ask Android's PackageManager for
		// this app's package name and installer.
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		packageName = currentActivity.Call<string>("getPackageName");
		AndroidJavaObject packageManager = currentActivity.Call< AndroidJavaObject >("getPackageManager");
		installerName = packageManager.Call<string>("getInstallerPackageName", packageName);
		// When no installer is recorded, the code checks whether one fixed package is installed
		// instead. getPackageInfo throws when that package is absent, and the catch turns that
		// into an empty installer name.
		if (installerName == null || installerName.Length == 0) {
			try {
				AndroidJavaObject info = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.wildtangent.android", 0);
				if (info != null) {
					installerName = "com.wildtangent.android";
				} else {
					installerName = string.Empty;
				}
			} catch ( Exception e ) {
				installerName = string.Empty;
			}
		}

		Debug.Log("AdBannerDisplayer: packageName = '" + packageName + "' installerName = '" + installerName + "'");
	}

	private void Start(){
		Debug.Log("Loading intersititial");

		// Runs in Start so that Awake has already filled in the package and installer names that
		// createAdRequest reads.
		loadInterstitial ();

	}

	/// <summary>
	/// Creates and loads an interstitial only when none is held; while one exists, loaded or not, a
	/// call does nothing. DestroyInterstitial clears the field before calling this, which is what
	/// allows a fresh request.
	/// </summary>
	private void loadInterstitial() {
		if(!AdsEnabled)
			return;

		string adUnitId = "/4337/Mobile/Interstitial";
		if (interstitial == null) {
			Debug.Log("Loading intersititial 1");
			interstitial = new InterstitialAd(adUnitId);
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
			Debug.Log("Loading intersititial 3");
			interstitial.LoadAd(createAdRequest());
		}

	}

	/// <summary>
	/// Adds the package name as the pkg extra and, only when it is non-empty, the installer as
	/// isrc. Reads installerName.Length, so it depends on Awake having run first.
	/// </summary>
	private AdRequest createAdRequest()
	{
		AdRequest.Builder builder = new AdRequest.Builder();
		builder.AddExtra("pkg", packageName);
		if (installerName.Length > 0) {
			builder.AddExtra("isrc", installerName);
		}
		AdRequest request = builder.Build();
		Debug.Log("Create Ad Request with package name = '" + packageName + "' installerName = '" + installerName + "'");
		return request;
	}

	/// <summary>
	/// The callback is stored before the branch, so both paths use the same continuation. A loaded
	/// ad is shown and the callback waits for its close or leave event; otherwise the callback runs
	/// at once and play continues without an ad.
	/// </summary>
	public void ShowInterstitial(Action callback)
	{
		_onIntersititalClose = callback;
		if (_isInterstitialLoaded)
		{
			interstitial.Show ();
		}else{
			_onIntersititalClose();
		}
	}

	/// <summary>
	/// Creates the top smart banner on the first call only; later calls do nothing until ReloadAds
	/// or RemoveAds clears bannerView.
	/// </summary>
	public void ShowBannerAds() {
		if(!AdsEnabled)
			return;

		if (bannerView == null) {
			string adUnitId = "/4337/Mobile/Banner";
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
			bannerView.AdLoaded += HandleAdLoaded;
			bannerView.AdFailedToLoad += HandleAdFailedToLoad;
			bannerView.AdOpened += HandleAdOpened;
			bannerView.AdClosing += HandleAdClosing;
			bannerView.AdClosed += HandleAdClosed;
			bannerView.AdLeftApplication += HandleAdLeftApplication;
			bannerView.LoadAd(createAdRequest());
		}
	}

	/// <summary>
	/// Detaches the handlers only; the banner and interstitial objects and their references are
	/// kept.
	/// </summary>
	private void OnDisable(){
		if (bannerView != null) {
			// Unregister from callbacks.
			bannerView.AdLoaded -= HandleAdLoaded;
			bannerView.AdFailedToLoad -= HandleAdFailedToLoad;
			bannerView.AdOpened -= HandleAdOpened;
			bannerView.AdClosing -= HandleAdClosing;
			bannerView.AdClosed -= HandleAdClosed;
			bannerView.AdLeftApplication -= HandleAdLeftApplication;
		}
		if (interstitial != null) {
			// Unregister from callbacks.
			interstitial.AdLoaded -= HandleInterstitialLoaded;
			interstitial.AdFailedToLoad -= HandleInterstitialFailedToLoad;
			interstitial.AdOpened -= HandleInterstitialOpened;
			interstitial.AdClosing -= HandleInterstitialClosing;
			interstitial.AdClosed -= HandleInterstitialClosed;
			interstitial.AdLeftApplication -= HandleInterstitialLeftApplication;
		}
	}

	/// <summary>
	/// Rebuilds an existing banner with a fresh request and does nothing if no banner exists yet.
	/// ShowBannerAds skips the rebuild once ads are removed.
	/// </summary>
	public void ReloadAds(){
		if (bannerView != null) {
			bannerView.Hide();
			bannerView.Destroy();
			bannerView = null;
			ShowBannerAds();
		}
	}

	public void RemoveAds() {
		// Saving right away makes the choice persist even if the app stops before PlayerPrefs
		// would otherwise be written.
		PlayerPrefs.SetInt (AdsEnabledKey, 0);
		PlayerPrefs.Save ();
		if (bannerView != null) {
			bannerView.Hide();
			bannerView.Destroy();
			// Deactivating the object triggers OnDisable while bannerView and interstitial are
			// still set. As a result, every ad handler is detached before the references are
			// cleared and the interstitial is destroyed.
			gameObject.SetActive(false);
			bannerView = null;
		}
		if (interstitial != null) {
			interstitial.Destroy();
			interstitial = null;
			_isInterstitialLoaded = false;
		}
    }
	
	/// <summary>
	/// Expects interstitial to be non-null. It resets the loaded flag and requests a replacement at
	/// once, so while ads are enabled every closed, left or failed ad is followed by a new load.
	/// </summary>
	private void DestroyInterstitial()
	{
		interstitial.Destroy();
		interstitial = null;
		_isInterstitialLoaded = false;
		loadInterstitial();
	}

	// Called when an ad request has successfully loaded.
	private void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received.");
	}
	
	// Called when an ad request failed to load.
	private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	// Called when an ad is opened.
	private void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}
	
	// Called when an ad is closing.
	private void HandleAdClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosing event received");
	}
	
	// Called when an ad is closed.
	private void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}
	
	// Called when the ad click caused the user to leave the application.
	private void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}

	// Called when an Interstitial ad request has successfully loaded.
	private void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
		_isInterstitialLoaded = true;
		// When a show is pending, the ad is displayed as soon as it arrives and the pending flag
		// is cleared.
		if (_isWaitingForInterstitial) {
			interstitial.Show();
			_isWaitingForInterstitial = false;
		}
	}
	
	// Called when an Interstitial ad request failed to load.
	private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Because DestroyInterstitial reloads, a failed load is followed at once by a new request.
		DestroyInterstitial();
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	// Called when the Interstitial is opened.
	private void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	// Called when the Interstitial is closing.
	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	// Called when the Interstitial is closed.
	private void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// An ad already ended by HandleInterstitialLeftApplication is not the current one.
		if (sender != interstitial)
			return;
		// Runs the caller's continuation before the ad is destroyed and the next one is requested.
		if(_onIntersititalClose != null)
			_onIntersititalClose();
		MonoBehaviour.print("HandleInterstitialClosed event received");
		DestroyInterstitial();
	}
	
	// Called when the ad click caused the user to leave the application.
	private void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		// The continuation runs here, and the ad is replaced right away. The old ad's later
		// AdClosed event therefore carries a stale sender.
		if(_onIntersititalClose != null)
			_onIntersititalClose();
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
		DestroyInterstitial();
	}

}
