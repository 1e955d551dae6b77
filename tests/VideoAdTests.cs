/*
 * xUnit tests for video ads shown through AddSystemManager.ShowVideoAd, judged by whether a "video
 * shown" log line follows each call. Only frames with a configured zone (2, 5 and 8) play. A shown
 * video starts a cooldown that blocks unforced videos. Offline, a zone frame opens the house ad
 * screen a few frames later instead.
 */
using UnityEngine;
using Xunit;

public class VideoAdTests : SceneTest
{
	private bool VideoShown(bool pForced, int pFrame)
	{
		// Marks the log so that only this call's output is searched.
		int mark = Log.Length;
		AddSystemManager.Singleton.ShowVideoAd(pForced, pFrame);
		return LogSince(mark).Contains("AdColony: video shown");
	}

	private static GameObject Screen(MenuManager.Screens pScreen)
	{
		// Reads the screen object from the menu controller's array, indexed by the enum's value.
		return GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG).GetComponent<MenuManager>().screens[(int)pScreen];
	}

	[Fact]
	public void StartReadsTheBundledConfigAndConfiguresTheZones()
	{
		LoadScene();

		Assert.Contains("SecureConfigHelper: no config server for sc-NewAdConfig", Log);
		Assert.Contains("AdColony configured: app app_bowling (version:1.0,store:google), zones zone_frame_2, zone_frame_5, zone_frame_8", Log);
		Assert.Null(Object.FindObjectOfType<AdsOfflineMenuScreen>());
		Assert.True(VideoShown(false, 5));
		Assert.Contains("AdColony: video shown in zone zone_frame_5", Log);
		Frames(2);
		Assert.Contains("[OnVideoFinished :: True]", Log);
		AdsVideoManager videos = Object.FindObjectOfType<AdsVideoManager>();
		// AdsVideoManager can also be called directly: the forced call plays, and the unforced one
		// right after it is blocked by the cooldown.
		Assert.True(videos.ShowVideoAd(true, 8));
		Assert.False(videos.ShowVideoAd(false, 2));
	}

	[Fact]
	public void AfterAVideoOnlyAForcedOnePlaysUntilTheCooldownHasPassed()
	{
		LoadScene();

		Assert.True(VideoShown(false, 2));
		Assert.False(VideoShown(false, 5));
		Assert.True(VideoShown(true, 5));
		// An unforced video is still blocked after 119 seconds and plays after 121, so the
		// cooldown ends between the two.
		EngineLoop.Run(119f);
		Assert.False(VideoShown(false, 8));
		EngineLoop.Run(2f);
		Assert.True(VideoShown(false, 8));
	}

	[Fact]
	public void AFrameWithoutAZoneShowsNothingAndLeavesTheCooldown()
	{
		LoadScene();

		// A frame with no zone shows nothing and starts no cooldown, so frame 2 still plays right
		// after.
		Assert.False(VideoShown(false, 3));
		Assert.Contains("No ads for this frame --->3", Log);
		Assert.True(VideoShown(false, 2));
	}

	[Fact]
	public void OfflineAZoneFrameOpensTheHouseAdScreenWithItsCountdownReset()
	{
		LoadScene();
		EngineLoop.Run(3f);
		Application.internetReachability = NetworkReachability.NotReachable;

		Assert.False(VideoShown(false, 2));
		Assert.Null(Object.FindObjectOfType<AdsOfflineMenuScreen>());
		// The house ad screen appears only after frames run, with its countdown at 5 seconds.
		Frames(6);

		AdsOfflineMenuScreen screen = Object.FindObjectOfType<AdsOfflineMenuScreen>();
		Assert.NotNull(screen);
		Assert.Equal(5, screen.GetComponentInChildren<CountdownTimer>().SecondsLeft);
	}

	[Fact]
	public void TheHouseAdScreenHidesTheActiveScreensUntilClosedAndDownloadOpensItsAddress()
	{
		LoadScene();
		Object.FindObjectOfType<MenuManager>().Goto(MenuManager.Screens.BONUS_CRATE_SCREEN);
		Application.internetReachability = NetworkReachability.NotReachable;

		AddSystemManager.Singleton.ShowVideoAd(true, 2);
		Frames(6);
		AdsOfflineMenuScreen screen = Object.FindObjectOfType<AdsOfflineMenuScreen>();
		// The house ad hides the active bonus crate screen; closing it brings back only that
		// screen.
		Assert.False(Screen(MenuManager.Screens.BONUS_CRATE_SCREEN).activeSelf);

		Click(screen.CloseButton);
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(Screen(MenuManager.Screens.BONUS_CRATE_SCREEN).activeSelf);
		Assert.False(Screen(MenuManager.Screens.GAME_CENTER_SCREEN).activeSelf);

		AddSystemManager.Singleton.ShowVideoAd(true, 2);
		Frames(6);
		// Download opens the market address checked below, then closes the screen and restores the
		// hidden one in the same way.
		Click(screen.DownloadButton);
		Assert.Contains("OpenURL: market://details?id=com.example.bowling.full", Log);
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(Screen(MenuManager.Screens.BONUS_CRATE_SCREEN).activeSelf);
	}
}
