/*
 * Serves the multiplier list for the current game mode, picking the arcade array when MenuManager
 * reports arcade play and the regular array otherwise. Singleton finds a named scene object on
 * first access and caches its component.
 */
using UnityEngine;

public class MultiplierManager : MonoBehaviour
{
	public Multiplier[] ArcadeGameMultipliers;
	public Multiplier[] RegularGameMultipliers;
	
	private static MultiplierManager _multiplierManager;
	
	public static MultiplierManager Singleton
	{
		get
		{
			if (_multiplierManager == null)
			{
				_multiplierManager = GameObject.Find("pb_multiplier_manager_pf").GetComponent<MultiplierManager>();
			}
			return _multiplierManager;
		}
	}
	
	public Multiplier GetMultiplierByIndex(int index)
	{
		Multiplier[] multiplierArray = RegularGameMultipliers;
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
		{
			multiplierArray = ArcadeGameMultipliers;
		}
		
		// An index past the end is logged, and the indexing below then throws
		// IndexOutOfRangeException.
		if (index >= multiplierArray.Length)
		{
			Debug.LogError("Received out of bounds index parameter in GetMultiplierByIndex in MultiplierManager");
		}
		
		return multiplierArray[index];
	}
	
	public int GetAmountOfMultipliers()
	{
		int length = RegularGameMultipliers.Length;
		if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
		{
			length = ArcadeGameMultipliers.Length;
		}
		
		return length;
	}
}
