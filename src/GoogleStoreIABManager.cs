/*
 * Adapts the billing interface to Google Play billing through GoogleIAB calls, using one shared
 * instance that GetInstance creates on first use. No call returns a result here; outcomes arrive
 * later as GoogleIABManager events, which IABEventListener handles.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GoogleStoreIABManager : InterfaceIAB
{
    private AndroidJavaObject _plugin;
    static public Dictionary<string, GooglePurchase> NeedConsume = new Dictionary<string, GooglePurchase>();
    private static GoogleStoreIABManager _instance;

    public static InterfaceIAB GetInstance() {
        if (_instance == null) {
            _instance = new GoogleStoreIABManager();
        }
        return _instance;
    }

    public void InGameAfterInit() {
    }

    public void ReSendVerify()
    {
    }

    public void RestoreProduct() {
        // A restore is a fresh inventory query for the SKUs IABManager lists, and owned items come
        // back through the inventory-succeeded event.
        GoogleIAB.queryInventory(IABManager.skuName);
    }

    public string getShopItemName(uint dwIndex)
    {
        return string.Empty;
    }

    public void init(string publicKey, string iapKey = "") {
        // Only the public key is passed on; iapKey is ignored.
        GoogleIAB.init(publicKey);
    }

    public void purchaseProduct(string sku, int price=0, uint shopID = 0) {
        Debug.Log("Try Purchase google-" +sku);
        // Every purchase sends the same fixed developer payload, and price and shopID are not
        // used.
        GoogleIAB.purchaseProduct(sku, "payload");
    }

    public void completePurchase(string sku, long acc, string uniuqe) {
        Debug.Log("Consume Purchase google-" + sku);
        // Consumes by SKU alone; the account and unique arguments are not used.
        GoogleIAB.consumeProduct(sku);
    }

    public void consumeProduct(string sku, string unique) {
        GoogleIAB.consumeProduct(sku);
    }

    public void consumeProducts(string[] skus) {
        GoogleIAB.consumeProducts(skus);
    }

    public void queryInventory(string[] skus) {
        GoogleIAB.queryInventory(skus);
    }
}
