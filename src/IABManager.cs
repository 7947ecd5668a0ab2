/*
 * Connects the game's single product to Google billing: on Start it routes purchase and restore
 * events to ad removal and initializes billing, and the buy and restore buttons call through the
 * billing object it keeps.
 */
using Prime31;
using UnityEngine;

public class IABManager : MonoBehaviour {
    private InterfaceIAB _Billing;
    public static string[] skuName = new string[] { 
        "no_ads"
    };

    void Start() {
        IABEventListener.SuccessPurchase += RemoveAds;
        IABEventListener.RestoreFinished += RemoveAds;
        Init();
        Debug.Log("Init IAB");
    }

    static void RemoveAds(string sku) {
        // Only the first SKU turns ads off; any other product ID is ignored.
        if (sku == skuName[0]) {
            ISingleton<GameManager>.Instance.SetRemoveAds();
        }
    }

    public void Init() {
        string key = string.Empty;
        _Billing = GoogleStoreIABManager.GetInstance();
        key = @"YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        _Billing.init(key, string.Empty);
    }

    public InterfaceIAB Get()
    {
        return _Billing;
    }

	public void OnClickBuy()
	{
        Get().purchaseProduct(skuName[0]);
	}

    public void OnClickRestoreProduct()
    {
        Get().RestoreProduct();
    }
}
