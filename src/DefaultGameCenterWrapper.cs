/*
 * Fallback game center that supports nothing. It logs the lack of support, reports no player and
 * no authentication, and passes false to every callback it is given.
 */
using UnityEngine;

public class DefaultGameCenterWrapper : GameCenterWrapper {
	public string GetPlayerAlias() {
		Debug.Log("Device achievements and leaderboards online service is not supported. Returning null for the player alias.");
		return null;
	}

	public void AuthenticatePlayer(System.Action<bool> callback) {
		Debug.Log("Device does not support authenticating players. Player will not be authenticated.");
		callback(false);
	}

	public void ShowAchievementsUI() {
		Debug.Log("Device does not have support for showing achievements UI");
	}
	
	public bool IsPlayerAuthenticated() {		
		Debug.Log("Device does not support authenticating players");
		return false;
	}
	
	public bool IsInternetConnectionRequired()
	{
		return false;
	}

	public void RegisterAchievementProgressToServer(string achievementID, int progress, System.Action<bool> callback) {
		callback(false);
	}

	public void ReportLeaderboardScore(string leaderboardId, long score) {
		Debug.Log("Device does not support online leaderbords");
	}
	
	/// <summary>
	/// Unlike the two-argument overload, this one invokes the callback without a null check, so
	/// callers must pass one.
	/// </summary>
	public void ReportLeaderboardScore(string leaderboardId, long score, System.Action<bool> callback) {
		Debug.Log("Device does not support online leaderbords");
		callback(false);
	}

	public void ResetOnlineAchievements(System.Action<bool> callback) {
		Debug.Log("Device does not support online achievements");
		callback(false);
	}
}
