using UnityEngine;

/// <summary>
/// A platform's achievements and leaderboards service. GameCenterWrapperFactory gives the one for the
/// current build.
/// </summary>
public interface GameCenterWrapper {
	string GetPlayerAlias();

	void AuthenticatePlayer(System.Action<bool> callback);

	void ShowAchievementsUI();

	bool IsPlayerAuthenticated();

	bool IsInternetConnectionRequired();

	void RegisterAchievementProgressToServer(string achievementID, int progress, System.Action<bool> callback);

	void ReportLeaderboardScore(string leaderboardId, long score);

	void ReportLeaderboardScore(string leaderboardId, long score, System.Action<bool> callback);

	void ResetOnlineAchievements(System.Action<bool> callback);
}
