// Stand-in for the game's config server client: there is no config server here, so every config
// answers null on a later frame, and the game uses its bundled config.
using System;
using UnityEngine;

public class SecureConfigHelper
{
	public static void GetConfig(string pName, Action<string> pCallback)
	{
		Debug.Log("SecureConfigHelper: no config server for " + pName);
		EngineLoop.Later(() => pCallback(null));
	}
}
