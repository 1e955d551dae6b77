/*
 * Key under which the crate count is stored in the inventory.
 */
using UnityEngine;

public class InventoryKeys
{
	public const string PURCHASED_CRATES_KEY = "PURCHASED_CRATES";
}
