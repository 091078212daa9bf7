using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Persistent singleton that Unity Purchasing calls back through IStoreListener: OnInitialized,
/// OnInitializeFailed, ProcessPurchase and OnPurchaseFailed.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour,IStoreListener
{
    public static InAppPurchaseManager _instace;
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    public static string nonConsum_removeAds = "com.renratro.real.bike.rider.removeads";
    public static string _10000CoinPack = "com.renratro.real.bike.rider.10_000coin";
    public static string _20000CoinPack = "com.renratro.real.bike.rider.20_000coin";
    public static string _40000CoinPack = "com.renratro.real.bike.rider.40_000coin";
    public static string _60000CoinPack = "com.renratro.real.bike.rider.60_000coin";
    public static string _100000CoinPack = "com.renratro.real.bike.rider.100_000coin";
    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "";
    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "";
    /// <summary>
    /// Static, so every instance shares one store connection; Start skips initialization once it is
    /// set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Per-instance flag, set only in OnInitialized; the public Buy methods ignore calls until
    /// then.
    /// </summary>
    private bool isInitialize = false;

    private void Awake()
    {
        if (_instace == null)
        {
            _instace = this;
            // Kept across scene loads so purchase callbacks that arrive after a scene change still
            // have a listener.
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject stays.
            Destroy(this);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(nonConsum_removeAds, ProductType.NonConsumable);
        // These IDs must match ProcessPurchase's ordinal comparisons exactly, or a delivered
        // purchase falls through to the unrecognized branch.
        builder.AddProduct(_10000CoinPack, ProductType.Consumable);
        builder.AddProduct(_20000CoinPack, ProductType.Consumable);
        builder.AddProduct(_40000CoinPack, ProductType.Consumable);
        builder.AddProduct(_60000CoinPack, ProductType.Consumable);
        builder.AddProduct(_100000CoinPack, ProductType.Consumable);
        // Initialization is asynchronous; the outcome arrives in OnInitialized or
        // OnInitializeFailed, so the next log marks only that the request was sent.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("Initialize Success");
    }
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyIAP_10_000Coin()
    {
        if (isInitialize)
        {
            BuyProductID(_10000CoinPack);
        }
    }
    public void BuyIAP_20_000Coin()
    {
        if (isInitialize)
        {
            BuyProductID(_20000CoinPack);
        }
    }
    public void BuyIAP_40_000Coin()
    {
        if (isInitialize)
        {
            BuyProductID(_40000CoinPack);
        }
    }
    public void BuyIAP_60_000Coin()
    {
        if (isInitialize)
        {
            BuyProductID(_60000CoinPack);
        }
    }
    public void BuyIAP_100_000Coin()
    {
        if (isInitialize)
        {
            BuyProductID(_100000CoinPack);
        }
    }
    public void BuyRemoveAds()
    {
        if (isInitialize)
        {
            BuyProductID(nonConsum_removeAds);
        }
    }
    /// <summary>
    /// Routes through BuyRemoveAds, so this starts the purchase flow rather than RestorePurchases.
    /// </summary>
    public void RestoreAds()
    {
        if (isInitialize)
        {
            BuyRemoveAds();
        }
    }
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID gives null for an ID not added to the builder; availableToPurchase is false
            // when the store does not offer it.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result comes later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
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
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (result == true)
                {
                    BuyProductID(nonConsum_removeAds);
                }
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Set after both references are stored, so IsInitialized and this flag agree once
        // purchases are allowed.
        isInitialize = true;
    }


    /// <summary>
    /// The flag stays false, so the Buy methods do nothing; nothing here retries initialization.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        isInitialize = false;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Called for each delivered purchase. Returning Complete tells the store the purchase is
    /// finished, so the reward has to be granted before returning.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, _10000CoinPack, StringComparison.Ordinal))
        {
            // Invoke looks the method up by name, so renaming DisableLoading breaks this call.
            Invoke("DisableLoading", 2);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Adds the pack's size to the Currency key, e.g. 5000 plus the 10000 pack gives 15000.
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 10000);
            // Runs after the currency update; IAP_Methods.instance has to be set whenever a
            // purchase is delivered.
            IAP_Methods.instance.coinPurchasedGo.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, _20000CoinPack, StringComparison.Ordinal))
        {
            Invoke("DisableLoading", 2);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 20000);
            IAP_Methods.instance.coinPurchasedGo.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, _40000CoinPack, StringComparison.Ordinal))
        {
            Invoke("DisableLoading", 2);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 40000);
            IAP_Methods.instance.coinPurchasedGo.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, _60000CoinPack, StringComparison.Ordinal))
        {
            Invoke("DisableLoading", 2);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 60000);
            IAP_Methods.instance.coinPurchasedGo.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, _100000CoinPack, StringComparison.Ordinal))
        {
            Invoke("DisableLoading", 2);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 100000);
            IAP_Methods.instance.coinPurchasedGo.SetActive(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, nonConsum_removeAds, StringComparison.Ordinal))
        {
            // A value of 1 marks ads as removed. Unlike the coin packs, this branch schedules no
            // DisableLoading.
            PlayerPrefs.SetInt("AdsAvailable", 1);
            IAP_Methods.instance.removeAdsGo.SetActive(true);
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Returned for unrecognized products too, so the store treats those as finished as well.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    /// <summary>
    /// Target of the delayed Invoke calls in ProcessPurchase; its body is empty.
    /// </summary>
    public void DisableLoading()
    {
    }
}
