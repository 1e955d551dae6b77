/*
 * Android game center implementation that keeps leaderboards on the device. Scores for the two
 * known leaderboard ids go to lazily created LocalLeaderBoardManager instances, each with its own
 * save file. Authentication and achievement calls report success without contacting any server.
 * The achievements UI is the in-game screen reached through the tagged menu controller.
 */
using UnityEngine;

public class AndroidGameCenterWrapper : GameCenterWrapper 
{
	protected const string POLAR_SCORE_SAVE_FILE = "Xmls/polar_score_data";
	protected const string BOWLING_SCORE_SAVE_FILE = "Xmls/bowling_score_data";
	protected const string LEADERBOARDS_ROOT_NODE = "LeaderBoardData";
	
	#region attributes
	protected LocalLeaderBoardManager _polarScoreLeaderBoardManager;
	protected LocalLeaderBoardManager _bowlingScoreLeaderBoardManager;
	#endregion
	
	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public LocalLeaderBoardManager PolarScoreLeaderBoardManager
	{
		get{
			if (_polarScoreLeaderBoardManager == null){
				_polarScoreLeaderBoardManager = new LocalLeaderBoardManager(POLAR_SCORE_SAVE_FILE, LEADERBOARDS_ROOT_NODE, Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID);
			}			
			return _polarScoreLeaderBoardManager;
		}
	}
	
	public LocalLeaderBoardManager BowlingScoreLeaderBoardManager
	{
		get{
			if (_bowlingScoreLeaderBoardManager == null){
				_bowlingScoreLeaderBoardManager = new LocalLeaderBoardManager(BOWLING_SCORE_SAVE_FILE, LEADERBOARDS_ROOT_NODE, Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID);
			}			
			return _bowlingScoreLeaderBoardManager;
		}
	}
	
	public string GetPlayerAlias() {
		return null;
	}

	public void AuthenticatePlayer(System.Action<bool> callback) {
		// Reports success at once, so callers treat the player as signed in.
		callback(true);
	}

	public void ShowAchievementsUI() {
		// Looks up the menu controller by tag on each call; a missing object or a missing
		// MenuManager only logs an error.
		GameObject menuControllerObject = GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
		if (menuControllerObject){
			MenuManager menuManager = menuControllerObject.GetComponent<MenuManager>();
			if (menuManager){
				menuManager.Goto(MenuManager.Screens.GAME_CENTER_SCREEN);
			}else{
				Debug.LogError("MenuManager game object didn't have menu manager script");	
			}
		}else{
			Debug.LogError("Couldn't find menu manager object with tag: " + Definitions.MENU_CONTROLLER_TAG);
		}
	}

	public bool IsPlayerAuthenticated() {
		return true;
	}
	
	public bool IsInternetConnectionRequired()
	{
		return false;
	}

	public void RegisterAchievementProgressToServer(string achievementID, int progress, System.Action<bool> callback) {
		callback(true);
	}

	public void ReportLeaderboardScore(string leaderboardId, long score) {
		ReportLeaderboardScore(leaderboardId, score, null);
	}
	
	/// <summary>
	/// Scores are cast to int, so values above int.MaxValue wrap. An unknown leaderboard id saves
	/// nothing and the callback is not called at all; for a known id, a non-null callback receives
	/// true.
	/// </summary>
	public void ReportLeaderboardScore(string leaderboardId, long score, System.Action<bool> callback) {
		bool isCallbackValid = true;
		if (leaderboardId == Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID)
		{
			PolarScoreLeaderBoardManager.SaveScore((int)score);
		}
		else if (leaderboardId == Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID)
		{
			BowlingScoreLeaderBoardManager.SaveScore((int)score);
		}
		else
		{
			isCallbackValid = false;
		}
		
		if (isCallbackValid && callback != null){
			callback(isCallbackValid);
		}
	}

	public void ResetOnlineAchievements(System.Action<bool> callback) {
		Debug.Log("Device does not support online achievements");
		callback(true);
	}
}
