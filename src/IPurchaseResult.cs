/// <summary>
/// Gives the SKU, unique purchase id, shop id and account of one purchase.
/// </summary>
public interface IPurchaseResult
{
    string getSKU();

    string getUnique();

    uint getShopID();

    long getAccount();
}
