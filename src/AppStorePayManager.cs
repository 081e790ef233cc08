/*
 * Drives iOS in-app purchases of three VIP subscription tiers through IOSInAppPurchaseManager. On
 * Start it registers the tier product IDs and the store event handlers, then loads the store. When
 * StoreKit reports it is initialised, that handler unsubscribes itself and restores earlier
 * purchases. PurchaseProduct shows RoundPopup before buying, and the bought and failure handlers
 * hide it again.
 */
using UnityEngine;
using Oblador.Template;

public  class AppStorePayManager : SingletonMonoBehaviour<AppStorePayManager>
{
	/// <summary>
	/// Static so it outlives any single instance: registration in iOSInit happens only on the first
	/// Start, while loadStore still runs on every Start.
	/// </summary>
	public static bool isFirstLoad = false;

    /// <summary>
    /// The enum values are the indices passed to iOSSystemManager.GetProductId, so reordering them
    /// changes which product each tier buys.
    /// </summary>
    public enum ProductType:int
    {
        VIPWeek = 0,
        VIPMonth = 1,
        VIPSeason = 2,
    }

	public static string  GetProductID(ProductType productType)
    {
        // Without the system manager every tier maps to an empty string, which iOSInit still
        // registers as a product ID.
        if (iOSSystemManager.instance == null)
        {
            return "";
        }
        else
        {
            return iOSSystemManager.instance.GetProductId((int)productType);
        }
    }

	void Start () 
	{
        iOSInit();
	}
    void Update()
    {
    }

    private void iOSInit() {
        Debug.Log("iOSInit");
        if (!isFirstLoad) {
            Debug.Log("add iap event");
            IOSInAppPurchaseManager.instance.addProductId (GetProductID (ProductType.VIPWeek));
			IOSInAppPurchaseManager.instance.addProductId (GetProductID (ProductType.VIPMonth));
			IOSInAppPurchaseManager.instance.addProductId (GetProductID (ProductType.VIPSeason));
            IOSInAppPurchaseManager.instance.addEventListener("product_bought", onProductBought);
            IOSInAppPurchaseManager.instance.addEventListener("transaction_failed", onTransactionFailed);
            IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_failed", onRestoreTransactionFailed);
            IOSInAppPurchaseManager.instance.addEventListener("verification_response", onVerificationResponce);
            // These registrations come before the loadStore call below, so the handlers are
            // already attached when the store starts reporting events.
            IOSInAppPurchaseManager.instance.addEventListener("store_kit_initialized", OnStoreKitInited);
            isFirstLoad = true;
        }
        IOSInAppPurchaseManager.instance.loadStore();
    }

    public void PurchaseProduct(ProductType productType)
    {
        string productName = GetProductID(productType);
        Debug.Log("purchase :" + productName);
        // The popup stays up until onProductBought, onTransactionFailed or
        // onRestoreTransactionFailed hides it.
        RoundPopup.Show();
        IOSInAppPurchaseManager.instance.buyProduct(productName);
    }

    public void RestorePurchases()
    {
        IOSInAppPurchaseManager.instance.restorePurchases();
    }

    void onProductBought(CEvent e)
    {
        // The payload is read as an IOSStoreKitResponse; the product ID and receipt are only
        // logged here, and no tier-specific action follows.
        IOSStoreKitResponse response = e.data as IOSStoreKitResponse;
        Debug.Log("STORE KIT GOT BUY: " + response.productIdentifier);
        Debug.Log("RECIPT: "+ response.receipt);
        string productId = response.productIdentifier;
        Debug.Log("&&&&&&&&&&&&&&&&&&" + productId);

        RoundPopup.Hide();
    }

    //event dispatched when restore trasaction is failed
    static void  onRestoreTransactionFailed() {
        RoundPopup.Hide();
    }
    //event dispatched when transaction is failed
    static void  onTransactionFailed( CEvent e) {
        string error = e.data as string;
        RoundPopup.Hide();
    }
    //event dispatched when service finished verification request from apple
    static void  onVerificationResponce( CEvent e) {
        string result = e.data as string;
    }
    /// <summary>
    ///     Event handler on store kit initialization
    ///     allows to do actionst when store is loaded and ready for transactions.
    /// </summary>
    private static void OnStoreKitInited()
    {
        // Unsubscribing makes the restore run only on the first initialisation event, even though
        // iOSInit calls loadStore on every Start.
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnStoreKitInited);
        // This handler is static, so it reaches the singleton through Instance, which may be null
        // by the time StoreKit reports back.
        if (AppStorePayManager.Instance != null)
        {
            AppStorePayManager.Instance.RestorePurchases();
        }
        
    }
}
