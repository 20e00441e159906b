// Stand-in for Unity IAP billing: the store starts next frame with the configured products (placeholder price, currency from STORE_CURRENCY, default USD; STORE_UNAVAILABLE=1 fails); purchases answer unpaid unless a test's own call made the next one pay.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonApps"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) { foreach (string store in stores) byStore[store] = id; }

        internal string For(string store) { string id; return byStore.TryGetValue(store, out id) ? id : null; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the Google Play id becomes the store-specific id here, falling back to the
            // product id, whatever the platform; Unity IAP takes the id given for the store
            // actually in use.
            products.Add(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string isoCurrencyCode { get; private set; }

        internal ProductMetadata(string localizedPriceString, string isoCurrencyCode)
        {
            this.localizedPriceString = localizedPriceString;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here; in Unity IAP this follows what the store reported for the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all) { this.all = all; }

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public static class UnityPurchasing
    {
        static bool payNextPurchase;
        static int transactions;

        public static void PayNextPurchaseForTest() { payNextPurchase = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            bool unavailable = Environment.GetEnvironmentVariable("STORE_UNAVAILABLE") == "1";
            string currency = Environment.GetEnvironmentVariable("STORE_CURRENCY");
            if (string.IsNullOrEmpty(currency)) currency = "USD";
            var store = new Store(listener, builder.products.ConvertAll(d => new Product(d, new ProductMetadata(currency + " 0.99", currency))));
            Debug.Log("Store: starting with " + builder.products.Count + " products" + (unavailable ? ", billing unavailable" : ", currency " + currency));
            EngineHost.Post(() =>
            {
                if (unavailable) listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                else listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, List<Product> all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; private set; }

            public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

            /// <summary>
            /// Reports success without replaying anything; Unity IAP's Apple restore calls
            /// ProcessPurchase again for each restored transaction.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Store: nothing to restore");
                callback(true);
            }

            public void InitiatePurchase(Product product)
            {
                bool pay = payNextPurchase;
                payNextPurchase = false;
                Debug.Log("Store: purchase of " + product.definition.storeSpecificId + (pay ? " paid (test)" : " not paid"));
                EngineHost.Post(() =>
                {
                    if (!pay)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    transactions++;
                    // The receipt names Google Play on every platform; a Unity IAP receipt names
                    // the store that made the purchase.
                    product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"stand-in-" + transactions + "\",\"Payload\":\"unsigned stand-in receipt\"}";
                    // The value ProcessPurchase returns is ignored, so a Pending answer is never
                    // delivered again; Unity IAP keeps pending transactions and repeats them until
                    // they are confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}
