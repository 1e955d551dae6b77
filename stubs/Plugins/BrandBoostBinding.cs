// Stand-in for WildTangent's native brand boost plug-in: each call logs what it was asked. Its calls
// back into the game (BrandBoostFinished, ExistCampaign) are made by the host's side, by SendMessage to
// the brand boost manager, as the plug-in would.
using UnityEngine;

public class BrandBoostBinding
{
	public static void SetWTParameters(string pPartnerName, string pSiteName, string pGameName)
	{
		Debug.Log("BrandBoostBinding: parameters partner " + pPartnerName + ", site " + pSiteName + ", game " + pGameName);
	}

	public static void StartBrandBoost()
	{
		Debug.Log("BrandBoostBinding: brand boost started");
	}

	public static void ShowBrandBoost()
	{
		Debug.Log("BrandBoostBinding: brand boost shown");
	}

	public static void CheckForCampaign()
	{
		Debug.Log("BrandBoostBinding: campaign asked for");
	}
}
