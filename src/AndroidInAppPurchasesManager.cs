/*
 * A PurchasesManager with no members of its own; only its type differs.
 */
using UnityEngine;

public class AndroidInAppPurchasesManager : PurchasesManager {
}
