// Stand-in for the billing SDK (UnityEngine.Purchasing). Initialize answers OnInitialized with the
// built products available; every purchase answers OnPurchaseFailed (unpaid); the Apple extension
// restores nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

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
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        /// <summary>
        /// The store-specific id is always the plain id here, whereas Unity IAP can map a product
        /// to a different id for each store.
        /// </summary>
        public string storeSpecificId { get { return id; } }
    }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition { id = id }; }
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Every product is reported available here; in Unity IAP the value comes from the store's
        /// product data.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = builder.products };
            // OnInitialized is called before Initialize returns here, whereas Unity IAP reports
            // initialization later, once the store answers.
            listener.OnInitialized(store, store);
        }
    }
}
