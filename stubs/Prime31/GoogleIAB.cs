// Stand-in for the Prime31 Google In-App Billing plugin's GoogleIAB: the calls the game makes to the
// Play store. A plain in-memory store: the host says what is on sale (PutOnSale), nothing is ever
// paid, so a purchase fails, unless a test pays for the next one (PayNextPurchase). Paid products are
// remembered as owned. Every answer comes at once, through GoogleIABManager's events.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIAB
	{
		// Google Play billing response codes used in the answers.
		const int ResponseUserCanceled = 1;
		const int ResponseError = 6;

		static bool started;
		static readonly Dictionary<string, string> onSale = new Dictionary<string, string>();	// product id -> price text
		static readonly List<string> owned = new List<string>();
		static bool payNext;

		/// <summary> Starts billing; a key is required. Answers billingSupported or billingNotSupported. </summary>
		public static void init(string publicKey)
		{
			if (string.IsNullOrEmpty(publicKey))
			{
				GoogleIABManager.RaiseBillingNotSupported("no public key");
				return;
			}
			started = true;
			Debug.Log("GoogleIAB: billing started");
			GoogleIABManager.RaiseBillingSupported();
		}

		/// <summary>
		/// Answers, of the asked product ids, those on sale (id and price) and those owned, in the
		/// asked order.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			if (!started || skus == null)
			{
				GoogleIABManager.RaiseQueryInventoryFailed(started ? "no product ids" : "billing not started");
				return;
			}

			List<GooglePurchase> purchases = new List<GooglePurchase>();
			List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				string price;
				if (sku != null && onSale.TryGetValue(sku, out price))
					skuInfos.Add(new GoogleSkuInfo(sku, price));
				if (sku != null && owned.Contains(sku))
					purchases.Add(new GooglePurchase(sku));
			}
			GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
		}

		/// <summary>
		/// Buys a product. Nobody pays here, so it fails, unless a test has called PayNextPurchase:
		/// then this purchase succeeds and the product is owned from now on.
		/// </summary>
		public static void purchaseProduct(string sku)
		{
			if (!started)
			{
				GoogleIABManager.RaisePurchaseFailed("billing not started", ResponseError);
				return;
			}
			if (!payNext)
			{
				Debug.Log("GoogleIAB: " + sku + " not paid");
				GoogleIABManager.RaisePurchaseFailed("payment not made for " + sku, ResponseUserCanceled);
				return;
			}

			payNext = false;
			if (!owned.Contains(sku))
				owned.Add(sku);
			Debug.Log("GoogleIAB: " + sku + " paid");
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku));
		}

		/// <summary> Stand-in only (the host's store configuration): puts a product on sale at a price text. </summary>
		public static void PutOnSale(string productId, string price)
		{
			onSale[productId] = price;
		}

		/// <summary> Stand-in only (tests): the next purchase is paid and succeeds. </summary>
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		/// <summary>
		/// Stand-in only (tests): a fresh store: not started, nothing on sale, nothing owned, nothing
		/// paid. The events keep their subscribers (the listeners unsubscribe themselves in OnDisable).
		/// </summary>
		public static void Reset()
		{
			started = false;
			onSale.Clear();
			owned.Clear();
			payNext = false;
		}
	}
}
