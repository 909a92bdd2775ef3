// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo, Prime31.Utils). It answers unpaid: init reports billing supported, an inventory
// query finds no purchase and a purchase fails. Only a test's own call to
// GoogleIABManager.PurchaseSucceeded raises a successful purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string productId;
}

public static class GoogleIABManager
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

    internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void InventoryFound(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
    internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
    // for tests only: the store reports a completed purchase
    public static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
}

public static class GoogleIAB
{
    /// <summary>
    /// Reports support at once, ignoring the key; the Prime31 plug-in answers only after connecting
    /// to Google Play.
    /// </summary>
    public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }
    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
        foreach (string sku in skus) details.Add(new GoogleSkuInfo { productId = sku });
        // No owned purchase is found, and each SKU's info holds only its id.
        GoogleIABManager.InventoryFound(new List<GooglePurchase>(), details);
    }
    public static void purchaseProduct(string sku)
    {
        Debug.Log("Google billing: purchase of " + sku + " not completed");
        // Always fails, where the plug-in opens Google Play's purchase flow.
        GoogleIABManager.PurchaseFailed("purchase not completed", 1);
    }
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            System.Collections.IEnumerable items = obj as System.Collections.IEnumerable;
            int count = 0;
            if (items != null) foreach (object item in items) count++;
            Debug.Log(obj.GetType().Name + " with " + count + " item(s)");
        }
    }
}
