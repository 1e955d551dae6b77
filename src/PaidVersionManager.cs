/*
 * Counts as paid for Full builds or once remove-ads is stored as purchased.
 */
using UnityEngine;

public class PaidVersionManager
{
	public static bool IsPaidVersion
	{
		get
		{
			return BuildDefinitions.CurrentBuildType == BuildDefinitions.BuildType.Full || PlayerPrefs.GetString(Definitions.REMOVE_ADS, "false") == "true";
		}
	}
}
