/*
 * xUnit tests that drive the ad managers of a freshly loaded scene and judge them by the console
 * log, the time scale, the sound flags and scene objects. Most tests first set the tutorial phase
 * to finished, because no interstitial is asked for before that. Before each ad check, GameOf
 * writes the round into a player's game. InterstitialAsked marks the log length, runs one check,
 * resumes the game and searches only the new log text, so checks in a row stay independent. A
 * plain EngineLoop.Restart keeps saved preferences, which is how saved ad frames and removed ads
 * carry over to the next LoadScene.
 */
using UnityEngine;
using Xunit;

public class InterstitialTests : SceneTest
{
	/// <summary>
	/// The log line written when the ad check asks the ad system for an interstitial.
	/// </summary>
	private const string INTERSTITIAL_ASKED = "AddsSystemBinding: interstitial asked for";
	/// <summary>
	/// The log prefix for each interstitial load request; counting it shows how many loads were
	/// made.
	/// </summary>
	private const string INTERSTITIAL_REQUESTED = "InterstitialAd /4337/Mobile/Interstitial requested";

	private static BELVONIASoundManager Sound
	{
		get { return BELVONIASoundManager.Instance; }
	}

	/// <summary>
	/// Sets the round on the given player's game and returns that game, so a caller can also set
	/// its turn.
	/// </summary>
	private static Game GameOf(int pPlayer, int pRound)
	{
		Game game = RegularGameplayManager.Singleton.GetPlayer(pPlayer).PlayerGame;
		game.CurrentRound = pRound;
		return game;
	}

	/// <summary>
	/// Counts occurrences, because a split yields one more piece than there are matches: "a,b,a"
	/// split on "a" gives 3 pieces, so 2 matches.
	/// </summary>
	private static int Count(string pText, string pPart)
	{
		return pText.Split(pPart).Length - 1;
	}

	/// <summary>
	/// Checks for the next ad, and resumes the game after it.
	/// </summary>
	private bool InterstitialAsked()
	{
		// Only log text written after this mark is searched, so an earlier ask is not counted
		// again.
		int mark = Log.Length;
		AddSystemManager.Singleton.CheckForNextAd();
		// Resuming right after the check means a following check starts from a running game.
		AddSystemManager.Singleton.ResumeGame();
		return LogSince(mark).Contains(INTERSTITIAL_ASKED);
	}

	private bool InterstitialAskedInRound(int pRound)
	{
		GameOf(0, pRound);
		return InterstitialAsked();
	}

	[Fact]
	public void AnAdFrameAsksTheAdSystemForAnInterstitialUntilThePluginResumesTheGame()
	{
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		// With no saved frames, round 4 counts as an ad round.
		GameOf(0, 4);

		AddSystemManager.Singleton.CheckForNextAd();

		Assert.Contains(INTERSTITIAL_ASKED, Log);
		// While the ad is fetched, dragging is blocked, all sound is muted and paused, and time is
		// frozen.
		Assert.True(AddSystemManager.Singleton.StopDrag);
		Assert.True(Sound.IsMuted && Sound.IsMusicMuted && Sound.IsMusicPaused);
		Assert.Equal(0f, Time.timeScale);
		GameObject loadingScreen = GameObject.Find("LoadingInterstitialScreen(Clone)");
		Assert.True(loadingScreen.transform.FindChild("text").FindChild("loadingText").GetComponent<Renderer>().enabled);

		GameObject adSystem = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER);
		// The ready message, sent by name as the native plugin would send it, destroys the loading
		// screen; Unity's bool conversion of a destroyed object is false.
		adSystem.SendMessage("InterstitialReady", "true");
		Assert.False(loadingScreen);
		// Only the closed resume message brings back time and sound and allows dragging again.
		adSystem.SendMessage("ResumeGameJNI", "closed");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Sound.IsMuted || Sound.IsMusicMuted || Sound.IsMusicPaused || AddSystemManager.Singleton.StopDrag);
	}

	[Fact]
	public void ResumeGameGivesTheSoundBackAgainASecondLater()
	{
		LoadScene();
		AddSystemManager.Singleton.ResumeGame();
		Sound.IsMuted = true;

		// The delayed unmute has not fired after five frames but has after twelve in all.
		Frames(5);
		Assert.True(Sound.IsMuted);
		Frames(7);
		Assert.False(Sound.IsMuted);
	}

	[Fact]
	public void PauseGameAndPauseGameJniFreezeTime()
	{
		LoadScene();
		GameObject adSystem = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER);

		adSystem.SendMessage("PauseGameJNI", "paused");
		Assert.Equal(0f, Time.timeScale);
		// ResumeGame runs between the two, so the second check follows PauseGame rather than only
		// the earlier message.
		AddSystemManager.Singleton.ResumeGame();
		AddSystemManager.Singleton.PauseGame();
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void SavedFramesReplaceTheDefaultRoundsAndTheNoAdsMarkerStopsThemAll()
	{
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		// With no saved value, the default ad rounds include 9 but not 5.
		Assert.True(InterstitialAskedInRound(9));
		Assert.False(InterstitialAskedInRound(5));

		EngineLoop.Restart();
		// The saved list "2,7" replaces the defaults, so 7 asks and 4 does not, although 4 is a
		// default ad round.
		PlayerPrefs.SetString(Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY, "2,7");
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		Assert.True(InterstitialAskedInRound(7));
		Assert.False(InterstitialAskedInRound(4));

		EngineLoop.Restart();
		// A list led by the no-ads marker asks for nothing, even for a round that it lists.
		PlayerPrefs.SetString(Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY, Definitions.NO_ADS_SHOULD_BE_SHOWN + ",4");
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		Assert.False(InterstitialAskedInRound(4));
	}

	[Fact]
	public void NoInterstitialBeforeTheTutorialEndsAfterTheSecondTurnOrOnceTheGameIsOver()
	{
		LoadScene();
		// With the tutorial not finished, nothing is asked even in round 4.
		Assert.False(InterstitialAskedInRound(4));

		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		// Turn 2 blocks the ask; turn 0 of the same round is blocked only once the scoreboard
		// marks the game finished.
		GameOf(0, 4).CurrentTurn = 2;
		Assert.False(InterstitialAsked());

		GameOf(0, 4).CurrentTurn = 0;
		ScoreboardManager.Singleton.GameFinished = true;
		Assert.False(InterstitialAsked());
	}

	[Fact]
	public void InATwoPlayerGameTheAdComesInPlayerTwosRoundWhilePlayerTwoPlays()
	{
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		RegularGameplayManager gameplay = RegularGameplayManager.Singleton;
		gameplay.GameType = "mp";
		// Player one is in round 5 and player two in round 4, and the ask follows the current
		// player, so it comes only while player two plays.
		GameOf(0, 5);
		GameOf(1, 4);

		gameplay.CurrentPlayer = gameplay.GetPlayer(0);
		Assert.False(InterstitialAsked());
		gameplay.CurrentPlayer = gameplay.GetPlayer(1);
		Assert.True(InterstitialAsked());
	}

	[Fact]
	public void InATwoPlayerGameRoundZeroIsPlayerOnes()
	{
		PlayerPrefs.SetString(Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY, "0");
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		RegularGameplayManager gameplay = RegularGameplayManager.Singleton;
		gameplay.GameType = "mp";
		// Round 0 is the only saved ad round; player two, in round 0 on turn 2, asks for nothing
		// once made current.
		GameOf(1, 0).CurrentTurn = 2;

		Assert.True(InterstitialAsked());
		gameplay.CurrentPlayer = gameplay.GetPlayer(1);
		Assert.False(InterstitialAsked());
	}

	[Fact]
	public void OfflineNoInterstitialIsAskedForAndTheGameGoesOn()
	{
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		GameOf(0, 4);
		// With no network, the check asks for nothing, leaves time running and creates no loading
		// screen.
		Application.internetReachability = NetworkReachability.NotReachable;

		AddSystemManager.Singleton.CheckForNextAd();

		Assert.DoesNotContain(INTERSTITIAL_ASKED, Log);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("LoadingInterstitialScreen(Clone)"));
	}

	[Fact]
	public void AnAdMobRoundShowsTheLoadedInterstitialThenResumesAndLoadsTheNext()
	{
		LoadScene();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		GameOf(0, 3);

		// Showing the loaded interstitial freezes time, mutes the sound and blocks dragging at
		// once.
		AddSystemManager.Singleton.CheckForAdmobAd();
		Assert.Contains("GoogleMobileAds: interstitial shown", Log);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Sound.IsMuted && AddSystemManager.Singleton.StopDrag);
		// The opened and closed events arrive over the next frames; closing resumes the game and
		// loads a new interstitial, so two requests are counted: the one at load and this one.
		Frames(2);

		Assert.Contains("HandleInterstitialOpened event received", Log);
		Assert.Contains("HandleInterstitialClosed event received", Log);
		Assert.Equal(2, Count(Log, INTERSTITIAL_REQUESTED));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Sound.IsMuted || AddSystemManager.Singleton.StopDrag);
	}

	[Fact]
	public void WithNoInterstitialLoadedTheAdMobRoundResumesAtOnceAndEveryCheckLooksForAVideo()
	{
		// Only one frame runs instead of LoadScene's three, so no interstitial has loaded yet.
		ExampleScene.Load();
		Frames(1);
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		GameOf(0, 6);

		AddSystemManager.Singleton.CheckForAdmobAd();
		Assert.DoesNotContain("GoogleMobileAds: interstitial shown", Log);
		// Without a loaded interstitial, the game is never frozen.
		Assert.Equal(1f, Time.timeScale);

		Frames(2);
		GameOf(0, 2);
		AddSystemManager.Singleton.CheckForAdmobAd();
		// After two more frames, a check in round 2 shows the video for that frame's zone instead.
		Assert.Contains("AdColony: video shown in zone zone_frame_2", Log);
	}

	[Fact]
	public void AdRequestsCarryThePackageAndTheInstaller()
	{
		AndroidJavaObject.installerPackageName = "com.android.vending";
		LoadScene();
		// Each load logs the ad request with the package name and, when one is known, an isrc
		// value: first the installer package, then an installed package after the restart.
		Assert.Contains(INTERSTITIAL_REQUESTED + " with pkg=com.example.bowling, isrc=com.android.vending", Log);

		EngineLoop.Restart(true);
		AndroidJavaObject.installedPackages.Add("com.wildtangent.android");
		LoadScene();
		Assert.Contains("isrc=com.wildtangent.android", Log);

		EngineLoop.Restart(true);
		// With neither set after this restart, the request carries no isrc at all.
		int mark = Log.Length;
		LoadScene();
		Assert.Contains(INTERSTITIAL_REQUESTED + " with pkg=com.example.bowling", LogSince(mark));
		Assert.DoesNotContain("isrc", LogSince(mark));
	}

	[Fact]
	public void AFailedLoadIsRequestedAgain()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		LoadScene();

		Assert.Contains("HandleInterstitialFailedToLoad event received with message: Network Error", Log);
		// Offline, the first load fails with a network error and is requested again within
		// LoadScene's frames, so at least two requests are logged.
		Assert.True(Count(Log, INTERSTITIAL_REQUESTED) >= 2);
	}

	[Fact]
	public void BannersShowAndReload()
	{
		LoadScene();
		AdManager.Instance.ShowBannerAds();
		AdManager.Instance.ReloadAds();

		// Showing banners and reloading ads each request a banner, and a hide is logged along the
		// way.
		Assert.Equal(2, Count(Log, "BannerView /4337/Mobile/Banner requested"));
		Assert.Contains("GoogleMobileAds: banner hidden", Log);
	}

	[Fact]
	public void RemovedAdsStayRemovedAfterARestart()
	{
		LoadScene();
		AdManager.Instance.ShowBannerAds();
		// RemoveAds turns ads off, deactivates the manager's object and hides the banner.
		AdManager.Instance.RemoveAds();

		Assert.False(AdManager.Instance.AdsEnabled);
		Assert.False(AdManager.Instance.gameObject.activeSelf);
		Assert.Contains("GoogleMobileAds: banner hidden", Log);
		bool closed = false;
		// ShowInterstitial with ads removed calls its callback at once, so a caller waiting for
		// the close goes on.
		AdManager.Instance.ShowInterstitial(() => closed = true);
		Assert.True(closed);

		// After a plain restart the removal is read back, so showing banners requests nothing.
		EngineLoop.Restart();
		int mark = Log.Length;
		LoadScene();
		AdManager.Instance.ShowBannerAds();
		Assert.DoesNotContain("requested", LogSince(mark));
	}
}
