// Stand-in for the engine's in-app purchasing plug-in (billing).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseProcessingResult { Complete, Pending }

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

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    /// <summary>
    /// The products to sell and the stores' settings.
    /// </summary>
    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();
        internal string publicKey;

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type }, availableToPurchase = true });
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }
        public void SetPublicKey(string key) { publicKey = key; }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    /// <summary>
    /// The store's texts for a product; the stand-in's store has none.
    /// </summary>
    /// <summary>
    /// The store configures no prices here, so the price string is empty.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> all;

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    /// <summary>
    /// The billing stand-in: initialises at once with the configured products. A purchase is answered
    /// at the next frame: declined (PaymentDeclined) unless ApprovePurchase approved it, in which case
    /// the listener processes it. Apple's restore answers false.
    /// </summary>
    public static class UnityPurchasing
    {
        static readonly List<string> approved = new List<string>();

        static UnityPurchasing() { Engine.reset += approved.Clear; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// Stand-in only: the next purchase of the product succeeds.
        /// </summary>
        public static void ApprovePurchase(string productId) { approved.Add(productId); }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;

            public ProductCollection products { get; set; }

            /// <summary>
            /// This stub starts a purchase without checking availableToPurchase or whether another
            /// purchase is still open; Unity reports ExistingPurchasePending for a second purchase
            /// in flight.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                var go = new GameObject("Billing");
                Object.DontDestroyOnLoad(go);
                go.AddComponent<Answer>().answer = () =>
                {
                    // This stub ignores the PurchaseProcessingResult, so Pending finishes the
                    // purchase like Complete; in Unity, Pending keeps the transaction open until
                    // it is confirmed.
                    if (approved.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    Object.Destroy(go);
                };
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }

        class Answer : Behaviour, Engine.ITicked
        {
            public Action answer;

            void Engine.ITicked.Tick(float deltaTime) { answer(); }
        }
    }
}
