// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB), written for this project: not Prime31's code.
// The store owns nothing and answers unpaid; only a test's own SellForTest(true) makes it sell.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        const string Unpaid = "unpaid: the store stand-in sells nothing";
        static bool selling;
        static readonly List<string> owned = new List<string>();

        // Test-only hook, called by no start or setting. On: a purchase succeeds and its product is owned
        // from then on (a later inventory query lists it). Off: the store sells nothing and owns nothing again.
        public static void SellForTest(bool on)
        {
            selling = on;
            if (!on)
            {
                owned.Clear();
            }
        }

        public static void init(string publicKey)
        {
            Console.WriteLine("Billing: init, billing supported");
            GoogleIABManager.AnswerBillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            foreach (string sku in owned)
            {
                if (Array.IndexOf(skus, sku) >= 0)
                {
                    purchases.Add(new GooglePurchase(sku));
                }
            }
            Console.WriteLine("Billing: inventory of " + string.Join(", ", skus) + ": "
                + (purchases.Count == 0 ? "none owned" : "owned " + string.Join(", ", purchases.ConvertAll(p => p.productId))));
            GoogleIABManager.AnswerInventory(purchases);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!selling)
            {
                Console.WriteLine("Billing: purchase " + sku + " failed: unpaid");
                GoogleIABManager.AnswerPurchaseFailed(Unpaid);
                return;
            }
            if (!owned.Contains(sku))
            {
                owned.Add(sku);
            }
            Console.WriteLine("Billing: purchase " + sku + " succeeded (sold for a test)");
            GoogleIABManager.AnswerPurchaseSucceeded(new GooglePurchase(sku));
        }

        public static void consumeProduct(string sku)
        {
            Console.WriteLine("Billing: consume " + sku + " failed: unpaid");
            GoogleIABManager.AnswerConsumeFailed("unpaid: the store stand-in consumes nothing (" + sku + ")");
        }

        public static void consumeProducts(string[] skus)
        {
            Console.WriteLine("Billing: consume " + string.Join(", ", skus) + " failed: unpaid");
            foreach (string sku in skus)
            {
                GoogleIABManager.AnswerConsumeFailed("unpaid: the store stand-in consumes nothing (" + sku + ")");
            }
        }
    }
}
