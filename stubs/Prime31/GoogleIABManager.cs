// Stand-in for the Prime31 Google In-App Billing plugin's GoogleIABManager: the static events through
// which the store answers. GoogleIAB raises them (synchronously) through the internal Raise methods.
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// A plain class that raises its events inside the GoogleIAB call, so a subscriber's exception
	/// reaches that caller; in the Prime31 plugin the manager is a MonoBehaviour that raises them
	/// when the native answer arrives.
	/// </summary>
	public class GoogleIABManager
	{
		public static event System.Action billingSupportedEvent;
		public static event System.Action<string> billingNotSupportedEvent;
		public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event System.Action<string> queryInventoryFailedEvent;
		public static event System.Action<GooglePurchase> purchaseSucceededEvent;
		public static event System.Action<string, int> purchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void RaiseBillingNotSupported(string error)
		{
			if (billingNotSupportedEvent != null)
				billingNotSupportedEvent(error);
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		internal static void RaiseQueryInventoryFailed(string error)
		{
			if (queryInventoryFailedEvent != null)
				queryInventoryFailedEvent(error);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}
	}
}
