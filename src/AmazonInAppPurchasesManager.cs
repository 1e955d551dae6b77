/*
 * A PurchasesManager that adds nothing of its own; only its type differs.
 */
using UnityEngine;

public class AmazonInAppPurchasesManager : PurchasesManager {
}
