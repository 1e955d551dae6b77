/*
 * Holds item counts by id in memory, loaded once from InventoryManagerPersistence when the lazily
 * created Instance is first used, and writes the whole dictionary back after every successful
 * change. Adding and retrieving accept only positive amounts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory manager. It is made so that items can be added/retrieved
/// from the inventory much easier anywhere in the game.
/// </summary>
public class InventoryManager
{
	private Dictionary<string, int> _inventory;

	private static InventoryManager _instance = null;

	public static InventoryManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new InventoryManager();
			}
			
			return _instance;
		}
	}
	
	public InventoryManager()
	{
		_inventory = InventoryManagerPersistence.ReadInventory();
	}

	/// <summary>
	/// Unknown ids read as 0 rather than throwing.
	/// </summary>
	public int AmountOfInventoryItem(string pItemId)
	{
		return _inventory.ContainsKey(pItemId) ? _inventory[pItemId] : 0;
	}

	public void AddInventoryItem(string pItemId, int pAmount)
	{
		// Zero or negative amounts are rejected with an error log and nothing is saved.
		if (pAmount > 0)
		{
			// If it exists
			if (_inventory.ContainsKey(pItemId))
			{
				_inventory[pItemId] += pAmount;
				InventoryManagerPersistence.WriteInventory(_inventory);
			}
			else
			{
				_inventory.Add(pItemId, pAmount);
				InventoryManagerPersistence.WriteInventory(_inventory);
			}
		}
		else
		{
			Debug.LogError("Invalid parameter sent to AddInventoryItem. Should be > 0. Received: " + pAmount);
		}
	}

	public void AddInventoryItem(string pItemId)
	{
		AddInventoryItem(pItemId, 1);
	}

	/// <summary>
	/// With 2 stored, retrieving 3 leaves 2 and logs nothing; retrieving 2 leaves 0 with the key
	/// kept.
	/// </summary>
	public void RetrieveInventoryItem(string pItemId, int pAmount)
	{
		if (pAmount > 0)
		{
			// If it exists
			if (_inventory.ContainsKey(pItemId))
			{
				// Don't let the player retrieve more than inventory
				if (_inventory[pItemId] >= pAmount)
				{
					_inventory[pItemId] -= pAmount;
					InventoryManagerPersistence.WriteInventory(_inventory);
				}
			}
			else
			{
				Debug.LogError("Tried to retrieve unexisting item id! " + pItemId + " amount: " + pAmount);
			}
		}
		else
		{
			Debug.LogError("Invalid parameter sent to RemoveInventoryItem. Should be > 0. Received: " + pAmount);
		}
	}

	/// <summary>
	/// Retrieves one; see the two-argument overload for the below-stock case.
	/// </summary>
	public void RetrieveInventoryItem(string pItemId)
	{
		RetrieveInventoryItem(pItemId, 1);

	}
}
