using UnityEngine;

public class Definitions
{
	// Tags
	public const string AD_SYSTEM_MANAGER = "AdSystemManager";
	public const string BRAND_BOOST_MANAGER = "BrandBoostManager";
	public const string MENU_CONTROLLER_TAG = "MenuController";

	// PlayerPrefs keys
	public const string REMOVE_ADS = "REMOVE_ADS";
	public const string SHOW_ADS_BEFORE_FRAMES_SAVE_KEY = "SHOW_ADS_BEFORE_FRAMES";

	/// <summary>
	/// Saved as the first of the frames for ads when no ad should be shown; no round has this number.
	/// </summary>
	public const int NO_ADS_SHOULD_BE_SHOWN = -1;

	// Leaderboards kept on Android devices
	public const string ANDROID_POLAR_SCORE_LEADERBOARD_ID = "android_score_leaderboard";
	public const string ANDROID_BOWLING_SCORE_LEADERBOARD_ID = "android_bowling_leaderboard";

	public const int PLAYER_NAME_MAX_CHARS = 10;
}
