/*
 * Game Center implementation that forwards to Unity's Social API. The alias, achievement progress
 * and achievement reset calls first check Social.localUser.authenticated. When the player is not
 * signed in, they return null or pass false instead of calling the service. Leaderboard scores are
 * sent without that check.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class IPhoneGameCenterWrapper : GameCenterWrapper {
	private string _achievementIdBeingReported;

	public string GetPlayerAlias() {
		string playerAlias = null;
		if (IsPlayerAuthenticated()) {
			playerAlias = Social.localUser.userName;
		}

		return playerAlias;
	}
	
	public void AuthenticatePlayer(System.Action<bool> callback) {
		Debug.Log("TEST!  starting authenticate player");
		Social.localUser.Authenticate(callback);
	}
	
	public void ShowAchievementsUI() {
		Social.ShowAchievementsUI();
	}
	
	public bool IsPlayerAuthenticated() {
		return Social.localUser.authenticated;
	}
	
	public bool IsInternetConnectionRequired()
	{
		return true;
	}
	
	public void RegisterAchievementProgressToServer(string achievementID, int progress, System.Action<bool> callback) {
		if (IsPlayerAuthenticated()) {
			// Unity's Social API treats progress as a percentage, so 100 marks the achievement
			// complete.
			Social.ReportProgress(achievementID, progress, callback);
		}
		else
		{
			if (callback != null)
			{
				callback(false);				
			}
			else
			{
				PolarBowlerUtils.PrintError("The callback for register achievement to server is null");	
			}
		}
	}

	public void ReportLeaderboardScore(string leaderboardId, long score, System.Action<bool> callback) {
		Social.ReportScore(score, leaderboardId, callback);
	}
	
	public void ReportLeaderboardScore(string leaderboardId, long score) {
		// With no caller callback, ReportLeaderboardScoreFinished only logs the result.
		Social.ReportScore(score, leaderboardId, ReportLeaderboardScoreFinished);
	}
	
	private void ReportLeaderboardScoreFinished(bool success){
		if (!success){
			Debug.Log("Error reporting score to leaderboard");
		}else{
			Debug.Log("Leaderboard score reported succesfully");
		}
	}
	
	public void ResetOnlineAchievements(System.Action<bool> callback) {
		if (IsPlayerAuthenticated()) {
			GameCenterPlatform.ResetAllAchievements(callback);
		} else if (callback != null) {
			callback(false);
		}
	}
}
