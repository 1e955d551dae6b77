using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persists the inventory to a string.
/// 
/// The inventory is stored in PlayerPrefs as an XML representation.
/// </summary>
public class InventoryManagerPersistence 
{
	/// <summary>
	/// Changing this key makes existing saves unreadable, and every player starts with an empty
	/// inventory.
	/// </summary>
	private const string INVENTORY_PREF_KEY = "INVENTORY_PREFERENCES_KEY_10_PIN";

	private const string INVENTORY_ROOT_ELEMENT_TAG = "Inventory";
	private const string INVENTORY_ELEMENT_TAG = "InventoryElement";
	private const string ID_ATTRIBUTE = "Id";
	private const string AMOUNT_ATTRIBUTE = "Amount";


	/// <summary>
	/// Reads the inventory.
	/// </summary>
	/// <returns>The dictionary where Key is the id of the inventory, Value is the amount of items of this id.</returns>
	public static Dictionary<string, int> ReadInventory()
	{
		// A missing pref, root element or element list yields an empty inventory rather than an
		// error.
		Dictionary<string, int> inventory = new Dictionary<string, int>();

		// Read external XML
		if (PlayerPrefs.HasKey(INVENTORY_PREF_KEY))
		{
			FPLXML xmlReader = new FPLXML();
			
			xmlReader.LoadFromPreferences(INVENTORY_PREF_KEY);

			// Search the Inventory element
			if (xmlReader.Children.ContainsKey(INVENTORY_ROOT_ELEMENT_TAG))
			{
				BELVONIATag inventoryRootElement = xmlReader.Children[INVENTORY_ROOT_ELEMENT_TAG];
				
				// Search for inventory elements
				if (inventoryRootElement.ChildrenList.ContainsKey(INVENTORY_ELEMENT_TAG))
				{
					List<BELVONIATag> inventoryElements = inventoryRootElement.ChildrenList[INVENTORY_ELEMENT_TAG];

					foreach (BELVONIATag inventoryElement in inventoryElements)
					{
						string itemId = inventoryElement.GetStringAttribute(ID_ATTRIBUTE);
						int itemAmount = inventoryElement.GetIntAttribute(AMOUNT_ATTRIBUTE);

						// Dictionary.Add throws if the saved XML repeats an Id.
						inventory.Add(itemId, itemAmount);
					}
				}
			}
		}

		return inventory;
	}

	/// <summary>
	/// Writes the inventory.
	/// </summary>
	/// <param name="pInventory">The Dictionary where Key is the id of the inventory, Value is the amount of items of this id.</param>
	public static void WriteInventory(Dictionary<string, int> pInventory)
	{
		FPLXML xmlWriter = new FPLXML();
		
		// Inventory tag
		BELVONIATag inventoryTag = new BELVONIATag(INVENTORY_ROOT_ELEMENT_TAG);

		List<BELVONIATag> inventoryElements = new List<BELVONIATag>();

		// Create the inventory elemnets
		foreach(KeyValuePair<string, int> item in pInventory)
		{
			BELVONIATag inventoryElement = new BELVONIATag(INVENTORY_ELEMENT_TAG);

			inventoryElement.SetStringAttribute(ID_ATTRIBUTE, item.Key);
			inventoryElement.SetIntAttribute(AMOUNT_ATTRIBUTE, item.Value);

			inventoryElements.Add(inventoryElement);
		}

		// The element list is always set, even when empty, so an empty inventory still saves with
		// its root tag.
		inventoryTag.ChildrenList[INVENTORY_ELEMENT_TAG] = inventoryElements;
		xmlWriter.AddChild(inventoryTag);
		
		// Each call replaces the whole saved inventory.
		xmlWriter.SavePreferences(INVENTORY_PREF_KEY);
	}
}
