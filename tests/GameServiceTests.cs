/*
 * Checks the game-center wrappers and the helpers around them. The factory picks a wrapper by
 * target platform and keeps it. The Android wrapper keeps scores in XML files under
 * persistentDataPath/Xmls. The iPhone and Amazon wrappers sign in and report through
 * UnityEngine.Social, which answers on a later frame. The rest covers alias trimming, the
 * achievement reporter, an achievement row and the GameCircle start on Amazon.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameServiceTests : SceneTest
{
	private static string BoardFile(string pName)
	{
		return Path.Combine(Application.persistentDataPath, "Xmls", pName + ".xml");
	}

	/// <summary>
	/// Hands the call a callback that captures its result, then runs one frame so that queued
	/// answers arrive. A null result means no answer came within that frame.
	/// </summary>
	private static bool? Answer(System.Action<System.Action<bool>> pCall)
	{
		bool? answer = null;
		pCall(x => answer = x);
		Frames(1);
		return answer;
	}

	[Fact]
	public void TheFactoryGivesAndKeepsTheWrapperOfTheBuildsPlatform()
	{
		// The two arrays pair by index: iOS gives the iPhone wrapper, Amazon and AmazonTV give the
		// Amazon wrapper, and WildTangent and GooglePlay give the Android wrapper.
		BuildDefinitions.TargetPlatform[] platforms = { BuildDefinitions.TargetPlatform.iOS, BuildDefinitions.TargetPlatform.Amazon, BuildDefinitions.TargetPlatform.AmazonTV, BuildDefinitions.TargetPlatform.WildTangent, BuildDefinitions.TargetPlatform.GooglePlay };
		System.Type[] wrappers = { typeof(IPhoneGameCenterWrapper), typeof(AmazonGameCenterWrapper), typeof(AmazonGameCenterWrapper), typeof(AndroidGameCenterWrapper), typeof(AndroidGameCenterWrapper) };
		for (int i = 0; i < platforms.Length; i++)
		{
			// Restart(true) sets the game's statics anew, so the first call in each round builds a
			// wrapper for the platform set below, not the previous round's wrapper.
			EngineLoop.Restart(true);
			BuildDefinitions.CurrentTargetPlatform = platforms[i];
			GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
			Assert.IsType(wrappers[i], wrapper);
			Assert.Same(wrapper, GameCenterWrapperFactory.GetInstanceForCurrentDevice());
		}
	}

	[Fact]
	public void AndroidScoresAreKeptInTheirBoardsFileAfterARestart()
	{
		Assert.True(Answer(x => new AndroidGameCenterWrapper().ReportLeaderboardScore(Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID, 120, x)));
		// A plain restart leaves files in place, so the second score is added to the board file
		// written before it.
		EngineLoop.Restart();
		GameCenterWrapperFactory.GetInstanceForCurrentDevice().ReportLeaderboardScore(Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID, 95);
		GameCenterWrapperFactory.GetInstanceForCurrentDevice().ReportLeaderboardScore(Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID, 240);

		string polarBoard = File.ReadAllText(BoardFile("polar_score_data"));
		Assert.Contains("<Score value=\"120\" />", polarBoard);
		Assert.Contains("<Score value=\"95\" />", polarBoard);
		// 240 went to the bowling board only, never to the polar one.
		Assert.DoesNotContain("240", polarBoard);
		Assert.Contains("<Score value=\"240\" />", File.ReadAllText(BoardFile("bowling_score_data")));
	}

	[Fact]
	public void AnUnknownBoardSavesNothingAndNeverAnswers()
	{
		// An unknown board never calls the callback, and the Xmls folder is never created.
		Assert.Null(Answer(x => new AndroidGameCenterWrapper().ReportLeaderboardScore("other_board", 120, x)));
		Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "Xmls")));
	}

	[Fact]
	public void AndroidAchievementsOpenTheGamesOwnScreenOrLogWithoutAMenu()
	{
		new AndroidGameCenterWrapper().ShowAchievementsUI();
		// With no scene loaded, no menu manager carries the tag, so the call only logs. Once the
		// scene is loaded, it opens the game-center screen.
		Assert.Contains("Couldn't find menu manager object with tag: " + Definitions.MENU_CONTROLLER_TAG, Log);

		LoadScene();
		new AndroidGameCenterWrapper().ShowAchievementsUI();
		Assert.True(Object.FindObjectOfType<MenuManager>().screens[(int)MenuManager.Screens.GAME_CENTER_SCREEN].activeSelf);
	}

	[Fact]
	public void TheSocialWrappersSignInThenReportAndReset()
	{
		GameCenterWrapper[] wrappers = { new IPhoneGameCenterWrapper(), new AmazonGameCenterWrapper() };
		foreach (GameCenterWrapper wrapper in wrappers)
		{
			// Restart(true) also creates a new signed-out local user, so the name is set after it.
			// Before sign-in, the alias is null.
			EngineLoop.Restart(true);
			Social.localUser.userName = "Bowler";
			Assert.Null(wrapper.GetPlayerAlias());

			// Sign-in succeeds because the device is reachable by default.
			Assert.True(Answer(x => wrapper.AuthenticatePlayer(x)));
			Assert.Equal("Bowler", wrapper.GetPlayerAlias());
			Assert.True(Answer(x => wrapper.RegisterAchievementProgressToServer("strike", 100, x)));
			Assert.True(Answer(x => wrapper.ReportLeaderboardScore("board", 180, x)));
			Assert.True(Answer(x => wrapper.ResetOnlineAchievements(x)));
		}
	}

	[Fact]
	public void SignedOutTheSocialWrappersAnswerFalse()
	{
		IPhoneGameCenterWrapper wrapper = new IPhoneGameCenterWrapper();
		bool? progress = null;
		wrapper.RegisterAchievementProgressToServer("strike", 100, x => progress = x);

		// Signed out, the progress report answers false at once, before any frame runs.
		Assert.False(progress);
		Assert.False(Answer(x => wrapper.ReportLeaderboardScore("board", 180, x)));
		// Offline, Authenticate leaves the user signed out and answers false.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(Answer(x => wrapper.AuthenticatePlayer(x)));
		Assert.False(Answer(x => new DefaultGameCenterWrapper().ReportLeaderboardScore("board", 180, x)));
	}

	[Fact]
	public void ThePlayersNameIsTheTrimmedAliasOrTheLocalizedDefault()
	{
		// With no signed-in player, the name is the localized default "Player 1".
		Assert.Equal("Player 1", PlayerAliasHelper.GetTrimmedPlayerAlias());

		EngineLoop.Restart(true);
		BuildDefinitions.CurrentTargetPlatform = BuildDefinitions.TargetPlatform.iOS;
		Assert.Equal("Player 1", PlayerAliasHelper.GetTrimmedPlayerAlias());
		Social.localUser.userName = "TheLongestBowler";
		Answer(x => GameCenterWrapperFactory.GetInstanceForCurrentDevice().AuthenticatePlayer(x));
		// The 16-letter name keeps its first 10 letters and gets "..." appended:
		// "TheLongestBowler" becomes "TheLongest...".
		Assert.Equal("TheLongest...", PlayerAliasHelper.GetTrimmedPlayerAlias());
	}

	[Fact]
	public void TheAchievementReporterGivesTheIdOnSuccessAndAMessageOnFailure()
	{
		string succeeded = null;
		string failed = null;
		new iPhoneAchievementReporter("strike", 50, x => succeeded = x, x => failed = x).ReportAchievementToServer();
		Frames(1);
		// Not signed in, the service answers false, and the failure callback gets a message naming
		// the id.
		Assert.Equal("Couldn't report achievement with id: strike to server", failed);

		// After sign-in, the success callback gets the achievement's id.
		Answer(x => Social.localUser.Authenticate(x));
		new iPhoneAchievementReporter("spare", 50, x => succeeded = x, x => failed = x).ReportAchievementToServer();
		Frames(1);
		Assert.Equal("spare", succeeded);
	}

	[Fact]
	public void AnAchievementRowShowsItsTextsAndImage()
	{
		// The title text and icon sit on the row's own object and the other texts on separate
		// objects. Each setter writes to its component, and the getters read the value back.
		SingleAchievement row = new GameObject("Achievement").AddComponent<SingleAchievement>();
		row.titleText = row.gameObject.AddComponent<BELVONIAText>();
		row.descriptionText = new GameObject("Description").AddComponent<BELVONIAText>();
		row.pointsText = new GameObject("Points").AddComponent<BELVONIAText>();
		row.progressText = new GameObject("Progress").AddComponent<BELVONIAText>();
		row.iconSprite = row.gameObject.AddComponent<BELVONIAAnimatedSprite>();

		row.TitleText = "Strike";
		row.DescriptionText = "Knock all pins down";
		row.PointsText = "10";
		row.ProgressText = "1/1";
		row.SetImage("strike_icon");

		Assert.Equal("Strike", row.titleText.Text);
		Assert.Equal("Knock all pins down", row.DescriptionText);
		Assert.Equal("10", row.PointsText);
		Assert.Equal("1/1", row.ProgressText);
		Assert.Equal("strike_icon", row.IconSprite.CurrentAnimation);
	}

	[Fact]
	public void GameCircleStartsOnAmazonDevicesOnly()
	{
		// The platform is set before the scene loads, so the scene starts GameCircle and holds a
		// PBGameCircleManager.
		BuildDefinitions.CurrentTargetPlatform = BuildDefinitions.TargetPlatform.Amazon;
		ExampleScene.Load();

		Assert.Contains("GameCircle started", Log);
		Assert.NotNull(Object.FindObjectOfType<PBGameCircleManager>());
	}
}
