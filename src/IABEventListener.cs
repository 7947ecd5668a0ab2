/*
 * Bridges Google billing events to the game: while enabled it subscribes to GoogleIABManager
 * events and re-raises purchase and restore outcomes through its own static events, keyed by
 * product ID. Enabling queries inventory for IABManager.skuName at once, and the query runs again
 * when billing reports it is supported. Every owned or newly bought product is consumed right
 * away, so it can be bought again. Nothing is stored for later, so subscribers must attach before
 * results arrive.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class IABEventListener : MonoBehaviour {
    /// <summary>
    /// Static, so subscribers stay attached across listener instances; raised with the product ID
    /// of a bought item.
    /// </summary>
    static public event Action<string> SuccessPurchase;
    static public event Action<string> FailPurchase;
    static public event Action<string> RestoreFinished;
    /// <summary>
    /// Raised with the error text, or with "nothing owned" when a successful query returns no
    /// purchases.
    /// </summary>
    static public event Action<string> RestoreFailed;

    /// <summary>
    /// Products still waiting to be consumed; a consume success removes the finished one and starts
    /// the next.
    /// </summary>
    Dictionary<string, GooglePurchase> m_needClean = new Dictionary<string, GooglePurchase>();

	void OnEnable() {
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        Debug.Log("IAB Query inventory");
        // Inventory is queried here and again on billingSupported, so if both run, the same owned
        // products can be reported as restored twice.
        QueryInventory();
	}

	void OnDisable() {
        // Removes exactly the handlers added in OnEnable, so a disabled listener gets no store
        // callbacks and re-enabling does not subscribe twice.
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
    
    public void QueryInventory()
    {
        GoogleIAB.queryInventory(IABManager.skuName);
        Debug.Log("GoogleIAB.queryInventory");
    }

    void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent");
        QueryInventory();
    }

    void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );
        // Each owned product is sent for consumption and reported as restored at once, without
        // waiting for the consume result; one owned no_ads purchase fires
        // RestoreFinished("no_ads") once.
        foreach (GooglePurchase var in purchases) {
            Debug.Log("state-" + var.purchaseState);
            GoogleIAB.consumeProduct(var.productId);
            if (RestoreFinished != null) {
                RestoreFinished(var.productId);
            }
        }
        // RestoreFailed fires here only for an empty list, never for a non-empty one.
        if (purchases.Count == 0 && RestoreFailed != null) {
            RestoreFailed("nothing owned");
        }
    }


    void queryInventoryFailedEvent( string error ) {
        Debug.Log( "queryInventoryFailedEvent: " + error );
        if (RestoreFailed != null) {
            RestoreFailed(error);
        }
    }
    
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature){
        // Only logs; the purchase data and signature are not checked or passed on.
        Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
    }
    
    void purchaseSucceededEvent(GooglePurchase purchase){
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // The consume request goes out before SuccessPurchase is raised, and success is reported
        // without waiting for the consume to finish.
        GoogleIAB.consumeProduct(purchase.productId);
        if (SuccessPurchase != null) {
            SuccessPurchase(purchase.productId);
        }
    }

    /// <summary>
    /// iError is not forwarded; subscribers get only the message.
    /// </summary>
    void purchaseFailedEvent(string error,int iError){
        Debug.Log("purchaseFailedEvent: " + error);
        if (FailPurchase != null)
        {
            FailPurchase(error);
        }
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase){
        Debug.Log("consumePurchaseSucceededEvent: " + purchase );
        GooglePurchase tmp;
        // Drops the consumed product from the pending set, then consumes one remaining entry,
        // since the loop breaks after the first. With A and B pending, consuming A requests B, and
        // B's success empties the set.
        if (m_needClean.TryGetValue(purchase.productId, out tmp)) {
            m_needClean.Remove(tmp.productId);
        }

        foreach( KeyValuePair<string, GooglePurchase> item in m_needClean )
        {
            GoogleIAB.consumeProduct(item.Value.productId);
            break;
        }
    }

    void consumePurchaseFailedEvent(string error) {
        // Only logs: a failed consume is not retried, and pending entries wait for the next
        // consume success.
        Debug.Log( "consumePurchaseFailedEvent: " + error );
    }
}
