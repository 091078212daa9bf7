// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be reached here.
// The store connects on the next frame and answers unpaid: a purchase ends in OnPurchaseFailed.
// Only a test's own call sets StoreController.approvePurchases, and then a purchase reaches
// ProcessPurchase. Apple's restore reports success with nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// Every product here is available to buy, while in Unity IAP the store sets this from its
        /// own product data.
        /// </summary>
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        public List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        public ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Unlike Unity IAP, which accepts any IStoreListener, this stub needs the listener to
            // be a MonoBehaviour, because it connects one frame later through the listener's
            // coroutine.
            StoreController store = new StoreController { listener = listener, products = builder.products };
            ((MonoBehaviour)listener).StartCoroutine(Connect(store));
        }
        static IEnumerator Connect(StoreController store)
        {
            yield return null;
            store.listener.OnInitialized(store, store);
        }
    }

    public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static bool approvePurchases;
        public IStoreListener listener;
        public ProductCollection products { get; set; }

        public void InitiatePurchase(Product product)
        {
            if (approvePurchases)
            {
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
