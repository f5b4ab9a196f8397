/*
 * Wraps Unity IAP for the dot packs and the ad-removal item. A single persistent instance
 * registers five consumable products and one non-consumable in Start. The store then calls
 * OnInitialized, which fills the two static store references that every purchase method checks
 * first. Buy methods only start a purchase, and the result arrives later: ProcessPurchase credits
 * dots to the saved stats, grants an achievement and refreshes the shop, while OnPurchaseFailed
 * only logs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so they are shared across scenes; both stay null until OnInitialized assigns them,
    /// and IsInitialized needs both set.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// ProcessPurchase matches incoming purchases against these IDs by exact ordinal comparison, so
    /// case and spelling must match the IDs configured in the store.
    /// </summary>
    public static string m_ProductID50Dots = "50dots";
    public static string m_ProductID100Dots = "100dots";
    public static string m_ProductID200Dots = "200dots";
    public static string m_ProductID500Dots = "500dots";
    public static string m_ProductID1000Dots = "1000dots";
    public static string m_ProductIDNoAds = "noads";

    /// <summary>
    /// Null until initialization succeeds, so outside callers must check it before use.
    /// </summary>
    public static IStoreController StoreController
    {
        get
        {
            return m_StoreController;
        }
    }

    static Purchaser m_Instance;
    public static Purchaser Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // A second copy, such as one from reloading the scene that holds this object, destroys
        // itself, leaving only the first instance to receive store callbacks.
        if (m_Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early only once OnInitialized has run; while an initialization request is still
        // pending, both references are null and this check passes.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(m_ProductID50Dots, ProductType.Consumable);
        builder.AddProduct(m_ProductID100Dots, ProductType.Consumable);
        builder.AddProduct(m_ProductID200Dots, ProductType.Consumable);
        builder.AddProduct(m_ProductID500Dots, ProductType.Consumable);
        builder.AddProduct(m_ProductID1000Dots, ProductType.Consumable);
        builder.AddProduct(m_ProductIDNoAds, ProductType.NonConsumable);
        // Asynchronous: completion is reported later through OnInitialized or OnInitializeFailed
        // on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only OnInitialized assigns these, and it sets both together.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // --- Buttons ---
    public void Buy50Dots()
    {
        // Parameterless wrappers let UI buttons bind directly to one product each.
        BuyProductID(m_ProductID50Dots);
    }

    public void Buy100Dots()
    {
        BuyProductID(m_ProductID100Dots);
    }

    public void Buy200Dots()
    {
        BuyProductID(m_ProductID200Dots);
    }

    public void Buy500Dots()
    {
        BuyProductID(m_ProductID500Dots);
    }

    public void Buy1000Dots()
    {
        BuyProductID(m_ProductID1000Dots);
    }

    public void BuyNoAds()
    {
        BuyProductID(m_ProductIDNoAds);
    }
    // ----------------

    public Product getProduct(string productID)
    {
        // A null result covers three cases: store not initialized, unknown ID, or product not
        // available for purchase.
        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(productID);
            if (product != null && product.availableToPurchase)
            {
                return product;
            }
        }

        return null;
    }

    void BuyProductID(string productId)
    {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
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

    // Restore purchases for the iOS that do not have deferred transactions
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on Apple player platforms; every other platform just logs and
        // returns.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only reports whether the restore request succeeded; restored items
            // themselves are delivered through ProcessPurchase.
            apple.RestoreTransactions((bool result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Called by Unity IAP after UnityPurchasing.Initialize succeeds; from here on,
        // IsInitialized returns true and purchases can start.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs, so the references stay null and every buy, restore and getProduct call keeps
        // failing until InitializePurchasing succeeds on a later call.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Each dot pack adds its amount to the saved DOTS total by read, add and write. For
        // example, 300 dots plus a 200 pack stores 500. Every recognized product, including NoAds,
        // also grants GOOD_GUY_GREG.
        if (string.Equals(args.purchasedProduct.definition.id, m_ProductID1000Dots, StringComparison.Ordinal))
        {
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 1000);
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, m_ProductID500Dots, StringComparison.Ordinal))
        {
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 500);
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, m_ProductID200Dots, StringComparison.Ordinal))
        {
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 200);
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, m_ProductID100Dots, StringComparison.Ordinal))
        {
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 100);
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, m_ProductID50Dots, StringComparison.Ordinal))
        {
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 50);
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, m_ProductIDNoAds, StringComparison.Ordinal))
        {
            // No reward is stored here; the NoAds purchase is detected from the product's receipt
            // instead, as mainMenuController.Update does.
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.GOOD_GUY_GREG);
        }
        else {
            // Unrecognized IDs still fall through to the shop refresh and the Complete result
            // below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Runs for every processed purchase, including restored ones, so the shop display reflects
        // the new totals.
        Shop_Manager.Instance.UpdateShop();

        // Complete tells Unity IAP the purchase is fully handled, so it is not delivered again on
        // a later launch.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Nothing is credited or changed on failure or cancellation; the event is only logged.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
