//Stand-In for the App Store's Billing: every purchase answers unpaid, and nothing is restored
using UnityEngine;

public class MasterCenter_StoreKit {
    public static readonly MasterCenter_StoreKit Instance = new MasterCenter_StoreKit();

    //No Ads Bought; only a Test's own Call sets it
    public static bool sku_e_disable = false;

    public void Billing_Buy_DisableAds() {
        Debug.Log("StoreKit: no-ads purchase asked for, unpaid");
    }

    public void RestorePurchases() {
        Debug.Log("StoreKit: restore asked for, nothing to restore");
    }
}
