/// <summary>
/// Store actions: setup with keys, sending and restoring purchases, buying, finishing, consuming
/// and querying products, and shop item names by index.
/// </summary>
public interface InterfaceIAB
{
    void InGameAfterInit();

    void ReSendVerify();

    void RestoreProduct();

    string getShopItemName(uint dwIndex);

    void init(string publicKey, string iapKey = "");

    void purchaseProduct(string sku, int price = 0, uint shopID = 0);

    void completePurchase(string sku, long account, string unique);

    void consumeProduct(string sku, string unique);

    void consumeProducts(string[] skus);

    void queryInventory(string[] skus);
}
