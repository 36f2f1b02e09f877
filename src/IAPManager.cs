/*
 * Sets up store purchasing for two non-consumable products and turns completed purchases into
 * PlayerPrefs flags. InitializePurchasing passes this object to UnityPurchasing.Initialize, whose
 * OnInitialized callback stores the controller and extension provider in static fields. The buy
 * methods then go through BuyProductID, which needs those fields to be set, and the store reports
 * the result to ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// These ids must match the product ids in the store catalog for WithID and ProcessPurchase to
    /// match them.
    /// </summary>
    public static string NO_ADS = "noads";
    public static string UNLOCK_ALL_LEVELS = "unlock_all_levels";

    /// <summary>
    /// Static, so the controller stays after this object is replaced, and a later Start skips
    /// initializing again.
    /// </summary>
    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static IAPManager Instance { get; set; }

    void Awake()
    {
        // The most recent Awake sets the shared Instance.
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(UNLOCK_ALL_LEVELS, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized, so any buy attempt before that callback
        // fails here.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy100GoldsFunc()
    {
    }

    public void NoAdsFunc()
    {
        BuyProductID(NO_ADS);
    }

    public void UnlockAllLevelsFunc()
    {
        BuyProductID(UNLOCK_ALL_LEVELS);
    }

    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {

            Product product = m_StoreController.products.WithID(productId);

            // WithID returns null for an id not in the catalog; availableToPurchase can still be
            // false for a listed product.
            if (product != null && product.availableToPurchase)
            {

                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // IStoreListener methods
    #region Abstract Class Implementation
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison needs an exact, case-sensitive id match.
        if (string.Equals(args.purchasedProduct.definition.id, NO_ADS, System.StringComparison.Ordinal))
        {
            print("No Ads");
            // A no-ads purchase is recorded as ShowAds = 1 in PlayerPrefs.
            PlayerPrefs.SetInt("ShowAds", 1);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, UNLOCK_ALL_LEVELS, System.StringComparison.Ordinal))
        {
            print("UnLockedAllLevels");
            // The unlock purchase is stored under the key UnLockedAllRockets.
            PlayerPrefs.SetInt("UnLockedAllRockets", 1);
        }
       
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for recognized and unrecognized products alike, so the store keeps
        // no purchase pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
