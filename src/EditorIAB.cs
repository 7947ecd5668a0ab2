/*
 * Implements the billing interface with no store behind it, so every call is accepted and does
 * nothing beyond logging, no store events are ever raised, and no purchase ever completes.
 */
using Prime31;
using UnityEngine;

public class EditorIAB : InterfaceIAB
{
    public void RestoreProduct() {
    }

    public void init(string publicKey, string iapKey = "") { }

    public void InGameAfterInit(){ }

    public string getShopItemName(uint dwIndex)
    {
        // Every index gives an empty name.
        return string.Empty;
    }

    public void purchaseProduct(string sku, int price = 0, uint shopID = 0) {
        // Only logs, so nothing waiting on a purchase result is ever triggered.
        Debug.Log("Editor!");
    }

    public void completePurchase(string sku, long account, string unique) {

    }

    public void consumeProduct(string sku, string unique) {

    }

    public void consumeProducts(string[] skus) {

    }

    public void queryInventory(string[] skus) {

    }

    public void ReSendVerify()
    {
        Debug.Log("editor ReSendVerify");
    }

    /// <summary>
    /// A fixed purchase result: the SKU, unique ID and string form are always "test" and the
    /// account is always 0, and only the shop ID, set through the public field, varies.
    /// </summary>
    public class EditorStoreResult : IPurchaseResult
    {
        public uint m_dwShopID;
        public string getSKU() { return "test"; }
        public override string ToString() { return "test"; }
        public string getUnique() { return "test"; }
        public uint getShopID() { return m_dwShopID; }
        public long getAccount() { return 0; }
    }
}
