/*
 * Adds no overrides; purchase calls reach the empty base methods.
 */
using UnityEngine;

public class IphoneInAppPurchasesManager : PurchasesManager {

	public GameObject waitingPopUpPrefab;
}
