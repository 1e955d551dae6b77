/*
 * Localization keys for purchase messages; the completed key matches Google Play's popup text.
 */
using UnityEngine;

public class PurchasesText
{
	public const string PURCHASE_FAILED = "PurchaseFailedText";
	public const string PURCHASE_COMPLETE = "PurchaseCompletedText";
	public const string PURCHASE_CANCELLED = "PurchaseCancelledText";
	public const string WAITING = "WaitingText";
}
