// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it. The store lists the products
// that the ConfigurationBuilder names, each with a title ending in a 16-character store suffix (as Google
// Play's titles do), a price and a currency. It answers unpaid: a purchase ends in OnPurchaseFailed. Only a
// test's own call (Store.Pays) makes it pay, which calls ProcessPurchase and gives the product a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The type is dropped, unlike Unity IAP, whose ProductDefinition keeps it.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition { id = id, storeSpecificId = id });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (ProductDefinition d in builder.m_Products)
            {
                store.products.m_Products.Add(store.Listed(d));
            }
            Debug.Log("[store] connected with " + store.products.m_Products.Count + " products");
            // Calls OnInitialized at once and never OnInitializeFailed, whereas Unity IAP
            // initializes asynchronously and may report failure.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store's side: its listings, and the purchases it answers.
    /// </summary>
    public class Store : IStoreController, IExtensionProvider
    {
        public const string TitleSuffix = " (Scheiben Game)";

        static readonly Dictionary<string, (string title, decimal price, string currency)> s_Listings = new Dictionary<string, (string, decimal, string)>();

        /// <summary>
        /// Whether purchases are paid: false but for a test that sets it.
        /// </summary>
        public static bool Pays;

        readonly IStoreListener m_Listener;

        internal Store(IStoreListener listener)
        {
            m_Listener = listener;
        }

        /// <summary>
        /// What the store's console lists for a product.
        /// </summary>
        public static void List(string id, string title, decimal price, string currency)
        {
            s_Listings[id] = (title, price, currency);
        }

        internal static void Reset()
        {
            s_Listings.Clear();
            Pays = false;
        }

        internal Product Listed(ProductDefinition d)
        {
            bool listed = s_Listings.TryGetValue(d.id, out var l);
            return new Product
            {
                definition = d,
                availableToPurchase = listed,
                metadata = new ProductMetadata { localizedTitle = l.title + TitleSuffix, localizedPrice = l.price, isoCurrencyCode = l.currency }
            };
        }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            Debug.Log("[store] purchase of " + product.definition.id + (Pays ? " paid" : " declined"));
            if (!Pays)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = "{\"Store\":\"GooglePlay\",\"ProductId\":\"" + product.definition.id + "\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
            m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return default(T);
        }
    }
}
