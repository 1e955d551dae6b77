/*
 * Tracks the player's crate count by storing it in the shared inventory under one key and
 * notifying OnCrateAmountChange subscribers after each change. Purchases and refunds of unused
 * crates add to the count, using a crate removes one, and a first launch of a paid build grants a
 * one-time bonus guarded by a PlayerPrefs flag.
 */
using UnityEngine;

/// <summary>
/// Manages the player inventory of crates.
/// Usage: CrateInventoryManager.Instance.AmountOfPurchasedCrates();
/// 
/// In the paid version it will start with 5 crates instead of 0.
/// </summary>
public class CrateInventoryManager 
{
	public delegate void CrateAmountChanged(CrateInventoryManager pSender);
	public CrateAmountChanged OnCrateAmountChange;

	private const int AMOUNT_OF_FREE_CRATES_ON_START = 5;
	
	private const string DID_GIVE_FREE_CRATES_TO_PLAYER_KEY = "CRATE_INV_MANAGER_DID_GIVE_FREE_CRATES_TO_PLAYER";

	private static CrateInventoryManager _instance = null;

	public static CrateInventoryManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CrateInventoryManager();
			}
			
			return _instance;
		}
	}

	public bool HasPurchasedCrates()
	{
		return AmountOfPurchasedCrates() > 0;
	}

	public int AmountOfPurchasedCrates()
	{
		return InventoryManager.Instance.AmountOfInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY);
	}

	public void SingleCrateWasPurchased()
	{
		CratesWerePurchased(1);
		
		if (OnCrateAmountChange != null)
		{
			OnCrateAmountChange(this);
		}
	}

	public void CratesWerePurchased(int pAmount)
	{
		InventoryManager.Instance.AddInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY, pAmount);
		
		if (OnCrateAmountChange != null)
		{
			OnCrateAmountChange(this);
		}
	}


	public void CrateWasntUsed(int pAmount)
	{
		InventoryManager.Instance.AddInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY, pAmount);
		
		if (OnCrateAmountChange != null)
		{
			OnCrateAmountChange(this);
		}
	}

	public void CrateWasUsed()
	{
		// Removes one crate only if at least one is stored; at zero the count stays 0 but
		// listeners are still notified.
		InventoryManager.Instance.RetrieveInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY);
		
		if (OnCrateAmountChange != null)
		{
			OnCrateAmountChange(this);
		}
	}

	public void AppWasLaunchedForTheFirstTime()
	{
		GiveFreeCratesToPlayer();
	}

	private void GiveFreeCratesToPlayer()
	{
		if (PaidVersionManager.IsPaidVersion && !PlayerPrefs.HasKey(DID_GIVE_FREE_CRATES_TO_PLAYER_KEY))
		{
			Debug.Log ("Giving free crates to player...");
			
			// The flag is written before crediting, so later launches fail the HasKey check and
			// the bonus is granted only once per stored preferences.
			PlayerPrefs.SetInt(DID_GIVE_FREE_CRATES_TO_PLAYER_KEY, 1);
			CratesWerePurchased(AMOUNT_OF_FREE_CRATES_ON_START);
			
			if (OnCrateAmountChange != null)
			{
				OnCrateAmountChange(this);
			}
		}
	}
}
