// Stand-in for Prime31's GooglePurchase (a billing plug-in purchase), written for this project: not Prime31's code.
namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased }

        public string productId { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        internal GooglePurchase(string sku)
        {
            productId = sku;
            purchaseState = GooglePurchaseState.Purchased;
        }

        public override string ToString()
        {
            return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
        }
    }
}
