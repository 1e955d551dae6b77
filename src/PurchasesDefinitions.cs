/*
 * Reports whether crate purchases are enabled, reading the build configuration on first access and
 * caching the result.
 */
using UnityEngine;

public class PurchasesDefinitions 
{
	private const string PURCHASES_ID = "Purchases";

	// BONUS CRATE
	private const string CRATE_PURCHASES_KEY = "CratePurchasesActive";

	private static bool _didReadConfiguration = false;
	private static bool _cratePurchasesAvailable = false;
	
	public static bool CratePurchasesAvailable
	{
		get
		{
			if (!_didReadConfiguration) { ReadConfiguration(); }
			return _cratePurchasesAvailable;
		}
	}

	private static void ReadConfiguration()
	{
		_cratePurchasesAvailable = BuildConfigurationReader.Instance.ReadBoolConfiguration(PURCHASES_ID, CRATE_PURCHASES_KEY);
		Debug.Log("Got crate definitions. Allow purchases: " + _cratePurchasesAvailable);

		// Set last, so the read runs once; later reads return the cached value.
		_didReadConfiguration = true;
	}
}
