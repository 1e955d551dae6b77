// Stand-in for Unity's Social API and the platform's game service behind it (Game Center on iOS,
// GameCircle on Amazon): a local user that Authenticate signs in while online; reports answer true while
// signed in. Answers come on a later frame.
using System;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		// The player's name on the service; a host or a test may change it.
		public string userName = "Player";

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> pCallback)
		{
			EngineLoop.Later(() =>
			{
				authenticated = Application.internetReachability != NetworkReachability.NotReachable;
				pCallback(authenticated);
			});
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements shown");
		}

		public static void ReportProgress(string pAchievementId, double pProgress, Action<bool> pCallback)
		{
			Debug.Log("Social: progress " + pProgress + " on " + pAchievementId);
			Answer(pCallback);
		}

		public static void ReportScore(long pScore, string pBoardId, Action<bool> pCallback)
		{
			Debug.Log("Social: score " + pScore + " on " + pBoardId);
			Answer(pCallback);
		}

		internal static void Answer(Action<bool> pCallback)
		{
			bool signedIn = localUser.authenticated;
			if (pCallback != null)
			{
				EngineLoop.Later(() => pCallback(signedIn));
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> pCallback)
		{
			Debug.Log("GameCenter: achievements reset");
			Social.Answer(pCallback);
		}
	}
}
