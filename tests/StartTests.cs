/*
 * Loads the scene and runs three seconds of engine time. It then checks the log for the start of
 * the interstitial and video ad systems and the Google Play billing checks, and checks that no
 * PBGameCircleManager exists.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void TheSceneStartsTheAdsTheStoreAndTheGameServices()
	{
		ExampleScene.Load();
		EngineLoop.Run(3f);

		Assert.Contains("packageName = 'com.example.bowling'", Log);
		Assert.Contains("HandleInterstitialLoaded event received.", Log);
		Assert.Contains("AddsSystemBinding: parameters partner partner, site site, game bowling", Log);
		Assert.Contains("Ads on frame 2", Log);
		Assert.Contains("AdColony configured: app app_bowling (version:1.0,store:google), zones zone_frame_2, zone_frame_5, zone_frame_8", Log);
		Assert.IsType<GooglePlayAppPurchasesManager>(InAppPurchasesManager.Singleton);
		Assert.Contains("google play billing is supported", Log);
		Assert.Contains("google play query succeeded", Log);
		Assert.Null(Object.FindObjectOfType<PBGameCircleManager>());
	}
}
