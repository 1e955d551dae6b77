/*
 * Configures AdColony video ads from a JSON config fetched through SecureConfigHelper, falling
 * back to a bundled TextAsset, and maps game frames to ad zones. ShowVideoAd plays the zone for a
 * given frame and is limited by a cooldown unless forced. When the frame's zone has no video
 * ready, an offline screen with a countdown is shown instead. Init must finish before ShowVideoAd
 * runs, since Init creates the offline screen and the frame map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AdsVideoManager : MonoBehaviour
{
	private const string ConfigName = "sc-NewAdConfig";
	
	public AdColonyParameters AdColonyAndroidParameters;
	public TextAsset LocalAdParameters;
	
	public GameObject OfflineAdReference;

	/// <summary>
	/// Seconds, converted from config milliseconds: AdTimerQuitGame is the cooldown between ads and
	/// HouseAdWaitTime is the offline countdown length.
	/// </summary>
	protected float AdTimerQuitGame;
	protected float HouseAdWaitTime;
	/// <summary>
	/// Unscaled time before which a non-forced ad is refused. It starts at 0, so the first request
	/// is allowed.
	/// </summary>
	protected float AdTimerCurrentValue;
	protected GameObject OfflineAdObject;
	
	protected AdColonyParameters AdColonyCurrentParameters = new AdColonyParameters();
	protected CountdownTimer OfflineAdTimer;
	
	protected AdsOfflineMenuScreen OfflineMenuAds;
	
	protected Dictionary<int, string> frameZoneIdMathcing = new Dictionary<int, string>();

	protected void Init(string json)
	{
		// A null json falls back to the bundled ad parameters.
		if (json == null)
			json = LocalAdParameters.text;

		Hashtable hash = MiniJSON.jsonDecode(json) as Hashtable;
		
		foreach(string key in hash.Keys)
		{
			UnityEngine.Debug.Log(key + hash[key].ToString());
		}
		
		AdColonyCurrentParameters.AdColonyGameId = AdColonyAndroidParameters.AdColonyGameId;
		AdColonyCurrentParameters.AdColonyGameVersion = AdColonyAndroidParameters.AdColonyGameVersion;
		AdColonyCurrentParameters.AdColonyZoneIds = AdColonyAndroidParameters.AdColonyZoneIds;
		
		// Config values are in milliseconds, so a HouseAdWaitTime of 5000 becomes 5 seconds.
		HouseAdWaitTime = float.Parse(hash["HouseAdWaitTime"].ToString())/1000.0f;
		AdTimerQuitGame = float.Parse(hash["AdTimerQuitGame"].ToString())/1000.0f;
		AdTimerCurrentValue = 0;
		
		OfflineAdObject = GameObject.Instantiate(OfflineAdReference) as GameObject;
		OfflineMenuAds = OfflineAdObject.GetComponent<AdsOfflineMenuScreen>();
		
		OfflineAdTimer = OfflineAdObject.GetComponentInChildren<CountdownTimer>();
		// The cast truncates to whole seconds, so 2500 ms gives a 2-second countdown.
		OfflineAdTimer.Timer = (int)HouseAdWaitTime;
		
		OfflineAdObject.SetActive(false);
		
		// Each AdsParams entry needs a frame and a zoneId. The zone list is rebuilt in entry
		// order, and a repeated frame makes Dictionary.Add throw.
		ArrayList mParamsList = hash["AdsParams"] as ArrayList;
		frameZoneIdMathcing = new Dictionary<int, string>(mParamsList.Count);
		AdColonyCurrentParameters.AdColonyZoneIds = new string[mParamsList.Count];

		for(int i = 0; i < mParamsList.Count; i++)
		{
			Hashtable itemParams = mParamsList[i] as Hashtable;
			AdColonyCurrentParameters.AdColonyZoneIds[i] = itemParams["zoneId"].ToString();
			
			frameZoneIdMathcing.Add(int.Parse(itemParams["frame"].ToString()), itemParams["zoneId"].ToString());
			
			UnityEngine.Debug.LogFormat("Ads on frame {0}", itemParams["frame"].ToString());
		}

		AdColony.Configure(AdColonyCurrentParameters.AdColonyGameVersion, AdColonyCurrentParameters.AdColonyGameId, AdColonyCurrentParameters.AdColonyZoneIds);
	}
	
	private void Start()
	{
		SecureConfigHelper.GetConfig(ConfigName, Init);
	}
	
	protected void OnEnable()
	{
		AdColony.OnVideoFinished += OnVideoFinished;
		AdColony.OnVideoStarted += OnVideoStarted;
	}
	
	protected void OnDisable()
	{
		AdColony.OnVideoFinished -= OnVideoFinished;
		AdColony.OnVideoStarted -= OnVideoStarted;
	}

	/// <summary>
	/// Forced requests skip the cooldown; otherwise a request is allowed only once
	/// Time.unscaledTime reaches AdTimerCurrentValue. Showing a video or the offline screen
	/// restarts the cooldown: for example, at 100 s with AdTimerQuitGame of 60, the next ad is
	/// allowed at 160 s. A frame with no zone restarts nothing. Returns true only when an AdColony
	/// video was started.
	/// </summary>
	public bool ShowVideoAd(bool forced, int frameRound = -1)
	{
		bool isOfflineAd = false;
		
		if (forced)
		{
			if (!ShowVideoAd(out isOfflineAd, frameRound))
			{
				if (isOfflineAd)
				{
					ShowOfflineAd();
					AdTimerCurrentValue = Time.unscaledTime + AdTimerQuitGame;
				}
				return false;
			}
			
			AdTimerCurrentValue = Time.unscaledTime + AdTimerQuitGame;
			return true;
		}else if (AdTimerCurrentValue <= Time.unscaledTime)
		{
			if (!ShowVideoAd(out isOfflineAd, frameRound))
			{
				if (isOfflineAd)
				{
					ShowOfflineAd();
					AdTimerCurrentValue = Time.unscaledTime + AdTimerQuitGame;
				}
				return false;
			}
			
			AdTimerCurrentValue = Time.unscaledTime + AdTimerQuitGame;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// isOfflineAd is true only when the frame has a zone whose video is not available. An unmapped
	/// frame, including the default -1 unless the config lists it, yields false for both results.
	/// </summary>
	protected bool ShowVideoAd(out bool isOfflineAd, int frameRound = -1)
	{
		bool isAdAvailable = false;
		
		isOfflineAd = false;
			
		string zoneId = string.Empty;

		if (frameZoneIdMathcing != null && frameZoneIdMathcing.ContainsKey(frameRound))
		{
			zoneId = frameZoneIdMathcing[frameRound];
			isAdAvailable = AdColony.IsVideoAvailable(zoneId);
			if (isAdAvailable)
			{
				AdColony.ShowVideoAd(zoneId);
			} else
			{
				isOfflineAd = true;
			}
		}
		else
		{
			Debug.Log (" --- No ads for this frame --->" + frameRound);//This should not happen, you have to add the ads zone for this frame
			isAdAvailable = false;
			isOfflineAd = false;
		}
		Debug.Log ("[ShowVideoAd] :: " + isAdAvailable);

		return isAdAvailable;
	}
	
	protected void ShowOfflineAd()
	{
		// ShowWindow takes effect after its half-second delay, while the countdown is reset now.
		OfflineMenuAds.ShowWindow(true);
		OfflineAdTimer.Reset();
	}
	
	protected void OnVideoStarted()
	{
		UnityEngine.Debug.Log("[An AdColony video is starting to play.]");
	}
	
	protected void OnVideoFinished(bool ad_shown)
	{
		UnityEngine.Debug.Log("[OnVideoFinished :: " + ad_shown + "]");
	}
	
	/// <summary>
	/// Serializable so the Android game id, version and zone ids can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class AdColonyParameters{
		public string[] AdColonyZoneIds;
		public string AdColonyGameVersion = string.Empty;
		public string AdColonyGameId = string.Empty;
	}
}
