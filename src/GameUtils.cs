/*
 * Two helpers: a check that is true on any network reachability, and an error logger.
 */
using UnityEngine;

public class PolarBowlerUtils
{
	public static bool InternetConnectionAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void PrintError(string pMessage)
	{
		Debug.LogError(pMessage);
	}
}
