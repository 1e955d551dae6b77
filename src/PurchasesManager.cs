/*
 * Base for store managers: virtual methods default to no-ops, and subclasses raise
 * PurchaseCompleted when a purchase flow ends.
 */
using UnityEngine;

public abstract class PurchasesManager : MonoBehaviour
{
	public OnPurchaseCompleted PurchaseCompleted;
	public delegate void OnPurchaseCompleted(PurchasesManager pSender);
	
	public virtual bool AdRemoved {	get; set;	}

	public virtual void RemoveAd() { }

	public virtual void PurchaseCrates(int pAmount) { }
	
	public virtual void RestorePurchases() { }
}
