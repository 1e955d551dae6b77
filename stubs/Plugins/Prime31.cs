// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager) and the store behind
// it. Its events come on a later frame. The store keeps what the player owns; a purchase fails unless a
// test's own call has set PlayerPays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

	public class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
	}

	public class GoogleIAB
	{
		public static bool PlayerPays = false;
		private static List<string> _owned = new List<string>();

		public static void init(string pPublicKey)
		{
			Debug.Log("GoogleIAB: init");
			EngineLoop.Later(() =>
			{
				if (GoogleIABManager.billingSupportedEvent != null)
				{
					GoogleIABManager.billingSupportedEvent();
				}
			});
		}

		/// <summary>
		/// Answers with the player's owned purchases and a sku for each asked id.
		/// </summary>
		public static void queryInventory(string[] pSkus)
		{
			Debug.Log("GoogleIAB: queryInventory " + string.Join(", ", pSkus));
			List<GooglePurchase> purchases = _owned.ConvertAll(x => new GooglePurchase { productId = x, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			List<GoogleSkuInfo> skus = new List<string>(pSkus).ConvertAll(x => new GoogleSkuInfo { productId = x });
			EngineLoop.Later(() =>
			{
				if (GoogleIABManager.queryInventorySucceededEvent != null)
				{
					GoogleIABManager.queryInventorySucceededEvent(purchases, skus);
				}
			});
		}

		public static void purchaseProduct(string pSku)
		{
			bool paid = PlayerPays;
			Debug.Log("GoogleIAB: purchaseProduct " + pSku + (paid ? ", paid" : ", not paid"));
			if (paid && !_owned.Contains(pSku))
			{
				_owned.Add(pSku);
			}
			EngineLoop.Later(() =>
			{
				if (paid && GoogleIABManager.purchaseSucceededEvent != null)
				{
					GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = pSku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
				}
				else if (!paid && GoogleIABManager.purchaseFailedEvent != null)
				{
					GoogleIABManager.purchaseFailedEvent("Payment declined", 1);
				}
			});
		}

		public static void consumeProduct(string pSku)
		{
			Debug.Log("GoogleIAB: consumeProduct " + pSku);
			_owned.Remove(pSku);
		}

		public static void consumeProducts(string[] pSkus)
		{
			foreach (string sku in pSkus)
			{
				consumeProduct(sku);
			}
		}
	}
}
