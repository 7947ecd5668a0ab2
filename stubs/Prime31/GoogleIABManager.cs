// Stand-in for Prime31's GoogleIABManager (the billing plug-in's events), written for this project: not Prime31's code.
// Answers reach the events on a later frame, as the real plug-in's messages do, through a hidden GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleIABManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        const int ItemUnavailable = 4;
        static GoogleIABManager instance;
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        internal static void AnswerBillingSupported()
        {
            Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
        }

        internal static void AnswerInventory(List<GooglePurchase> purchases)
        {
            // The SKU details list is always empty in this stub, while Prime31's plug-in passes
            // the details it got for the queried SKUs.
            Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>()); });
        }

        internal static void AnswerPurchaseSucceeded(GooglePurchase purchase)
        {
            Later(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
        }

        internal static void AnswerPurchaseFailed(string error)
        {
            // The response code is always 4 here, whatever failed, while the plug-in passes the
            // store's own response code.
            Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error, ItemUnavailable); });
        }

        internal static void AnswerConsumeFailed(string error)
        {
            Later(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); });
        }

        static void Later(Action answer)
        {
            if (instance == null)
            {
                instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
            }
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        void Update()
        {
            List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < Time.frameCount);
            pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> p in due)
            {
                p.Value();
            }
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                pending.Clear();
            }
        }
    }
}
