using UnityEngine;

/// <summary>
/// Int arrays kept in PlayerPrefs as their values separated by commas.
/// </summary>
public class IntegerArraySaver
{
	/// <summary>
	/// Null when nothing is stored under the key.
	/// </summary>
	public static int[] RetrieveArrayFromPlayerPrefsKey(string pKey)
	{
		if (!PlayerPrefs.HasKey(pKey))
		{
			return null;
		}
		string[] values = PlayerPrefs.GetString(pKey).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		return System.Array.ConvertAll(values, int.Parse);
	}
}
