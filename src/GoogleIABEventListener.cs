/*
 * Connects Google Play billing events from the Prime31 plugin to the game's Prime31Manager.
 * Handlers are attached in OnEnable and removed in OnDisable, so they only run while this
 * component is enabled. When billing is reported as supported, the listener queries the inventory
 * for every item ID. A successful query stores the SKU details and existing purchases. A
 * successful purchase is handed to DeliverItemIOS, and a failed purchase shows a prompt and
 * reports the failure. The other events are only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
		// Listen to all billing-related events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;

		
	}

	void OnDisable()
	{
		// Remove all billing-related event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;

	}
	
	void billingSupportedEvent()
	{
		Core.Debug.Log( "billingSupportedEvent" );
		
		// query our inventory
		GoogleIAB.queryInventory(Prime31Manager.Instance.allItemsIDS);
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Core.Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        // The SKUs are saved before the purchases are assigned, and both lists are replaced on
        // every successful query.
        Prime31Manager.Instance.SaveProducts(skus);
        Prime31Manager.Instance.AndroidPurchases = purchases;

        Core.Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Core.Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
        Prime31Manager.Instance.DeliverItemIOS(purchase);

		Core.Debug.Log( "purchaseSucceededEvent: " + purchase );
	}
	
	
	void purchaseFailedEvent( string error, int response )
	{
		// The prompt is shown with an empty message for 2 seconds. PurchasedFailed always receives
		// 0, whatever response code arrived.
		PromptMsg.Instance.ShowPromptMessage(true,string.Empty,2f);
        Prime31Manager.Instance.PurchasedFailed(0);
		
		Core.Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
	}

}
