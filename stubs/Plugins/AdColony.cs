// Stand-in for the AdColony video ad plug-in: no videos are served here. A configured zone has a video
// while online; ShowVideoAd gives OnVideoStarted, then OnVideoFinished(true), on later frames.
using System.Collections.Generic;
using UnityEngine;

public class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool pAdShown);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;

	private static List<string> _zoneIds = new List<string>();

	public static void Configure(string pAppVersion, string pAppId, params string[] pZoneIds)
	{
		_zoneIds = new List<string>(pZoneIds);
		Debug.Log("AdColony configured: app " + pAppId + " (" + pAppVersion + "), zones " + string.Join(", ", pZoneIds));
	}

	public static bool IsVideoAvailable(string pZoneId)
	{
		return _zoneIds.Contains(pZoneId) && Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void ShowVideoAd(string pZoneId)
	{
		Debug.Log("AdColony: video shown in zone " + pZoneId);
		EngineLoop.Later(() =>
		{
			if (OnVideoStarted != null)
			{
				OnVideoStarted();
			}
			EngineLoop.Later(() =>
			{
				if (OnVideoFinished != null)
				{
					OnVideoFinished(true);
				}
			});
		});
	}
}
