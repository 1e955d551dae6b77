// Stand-in for WildTangent's native ad system plug-in: each call logs what it was asked. Its calls back
// into the game (InterstitialReady, ResumeGameJNI, PauseGameJNI) are made by the host's side, by
// SendMessage to the ad system manager, as the plug-in would.
using UnityEngine;

public class AddsSystemBinding
{
	public static void SetWTParameters(string pPartnerName, string pSiteName, string pGameName)
	{
		Debug.Log("AddsSystemBinding: parameters partner " + pPartnerName + ", site " + pSiteName + ", game " + pGameName);
	}

	public static void StartAddsSystem()
	{
		Debug.Log("AddsSystemBinding: ad system started");
	}

	public static void ShowInterstitial()
	{
		Debug.Log("AddsSystemBinding: interstitial asked for");
	}
}
