// Part of the Unity engine stand-in: UnityEngine.Purchasing (Unity IAP, the pre-4.8 API that PurchaseManager implements),
// as a billing stand-in that ANSWERS UNPAID. Initialising succeeds on the next frame with the configured products
// (available, no receipt); every purchase fails on the next frame with PurchaseFailureReason.UserCancelled; restoring
// calls back false and finds nothing. Only a test's own call may make one purchase succeed:
// UnityPurchasing.StandIn_NextPurchaseSucceeds = true (reset after one use; nothing else sets it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }
    public enum AppStore { NotSpecified = 0, GooglePlay = 1, AmazonAppStore = 2, CloudMoolah = 3, SamsungApps = 4, XiaomiMiPay = 5, MacAppStore = 6, AppleAppStore = 7, WinRT = 8, TizenStore = 9, FacebookStore = 10, fake = 11 }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IAppleExtensions : IStoreExtension
    {
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
        string GetTransactionReceiptForProduct(Product product);
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void SetApplicationUsername(string applicationUsername);
        void SimulateAskToBuy(bool enable);
        bool simulateAskToBuy { get; set; }
    }

    public interface IPurchasingModule { }
    public interface IPurchasingBinder { }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule s_Instance;
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return s_Instance ?? (s_Instance = new StandardPurchasingModule()); }
        /// <summary>
        /// The androidStore argument is ignored in this stub and the one shared module is returned,
        /// unlike Unity, which uses it to choose the Android store.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore androidStore) { return Instance(); }
        /// <summary>
        /// Always NotSpecified here, unlike Unity, which reports the store the app is running
        /// against.
        /// </summary>
        public AppStore appStore { get { return AppStore.NotSpecified; } }
        public bool useFakeStoreAlways { get; set; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_Dic[s] = id; }
        public void Add(string id, params object[] stores) { foreach (var s in stores) m_Dic[s.ToString()] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Dic.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_Dic.GetEnumerator(); }
        /// <summary>
        /// Only the "AppleAppStore" entry is consulted in this stub, whatever the platform; unlike
        /// Unity, IDs for other stores are never picked.
        /// </summary>
        internal string SpecificId(string fallback)
        {
            string v;
            return m_Dic.TryGetValue("AppleAppStore", out v) ? v : fallback;
        }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> m_Products = new HashSet<ProductDefinition>();
        ConfigurationBuilder(IPurchasingModule module) { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(first); }
        public HashSet<ProductDefinition> products { get { return m_Products; } }
        public bool useCatalogProvider { get; set; }
        /// <summary>
        /// Always null in this stub, unlike Unity, which returns the store's configuration
        /// extension.
        /// </summary>
        public T Configure<T>() where T : class { return null; }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var def = new ProductDefinition(id, storeIDs == null ? id : storeIDs.SpecificId(id), type);
            m_Products.RemoveWhere(p => p.id == id);
            m_Products.Add(def);
            return this;
        }
        /// <summary>
        /// The store-specific IDs and enabled flag of the given definitions are dropped here, as
        /// each is re-added by id and type only.
        /// </summary>
        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products) { foreach (var p in products) AddProduct(p.id, p.type); return this; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; enabled = true; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }
        public override bool Equals(object obj) { var o = obj as ProductDefinition; return o != null && o.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public ProductMetadata() : this("", "", "", "", 0m) { }
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = true;
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        readonly Product[] m_Products;
        internal ProductCollection(Product[] products) { m_Products = products; }
        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
        public Product WithStoreSpecificID(string id) { return m_Products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
        public Product[] all { get { return m_Products; } }
        public HashSet<Product> set { get { return new HashSet<Product>(m_Products); } }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        // The test hook: when a test sets it, the next InitiatePurchase succeeds (ProcessPurchase with a stand-in receipt);
        // it resets after that one use. Nothing in the engine or the game sets it.
        public static bool StandIn_NextPurchaseSucceeds;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            var products = builder.products.Where(p => p.enabled)
                .Select(p => new Product(p, new ProductMetadata("¥0.00", p.id, "", "CNY", 0m))).ToArray();
            var store = new StandInStore(listener, new ProductCollection(products));
            MediaClock.NextFrame(() =>
            {
                if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }

        public static void ClearTransactionLog() { }
    }

    // The store: one controller and its extensions.
    sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener m_Listener;
        readonly ProductCollection m_Products;
        Action<Product> m_Deferred;
        bool m_Busy;
        int m_Transactions;

        internal StandInStore(IStoreListener listener, ProductCollection products) { m_Listener = listener; m_Products = products; }

        public ProductCollection products { get { return m_Products; } }
        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        public void InitiatePurchase(Product product) { InitiatePurchase(product, ""); }
        public void InitiatePurchase(string productId) { InitiatePurchase(productId, ""); }
        public void InitiatePurchase(string productId, string payload)
        {
            var p = m_Products.WithID(productId);
            if (p == null)
            {
                Debug.Log("Unable to purchase unknown product with id: " + productId);
                MediaClock.NextFrame(() => m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId ?? "", ProductType.Consumable), new ProductMetadata()) { availableToPurchase = false }, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            InitiatePurchase(p, payload);
        }
        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null) { Debug.Log("Trying to purchase null Product"); return; }
            if (m_Busy)
            {
                MediaClock.NextFrame(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            bool succeed = UnityPurchasing.StandIn_NextPurchaseSucceeds;
            UnityPurchasing.StandIn_NextPurchaseSucceeds = false;
            m_Busy = true;
            MediaClock.NextFrame(() =>
            {
                m_Busy = false;
                if (!succeed) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
                product.transactionID = "standin-" + (++m_Transactions);
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where this completes a purchase left Pending.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }
        public void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            MediaClock.NextFrame(() => { if (failCallback != null) failCallback(InitializationFailureReason.NoProductsAvailable); });
        }

        // Apple extensions: nothing to restore, no app receipt.
        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) { MediaClock.NextFrame(() => { if (errorCallback != null) errorCallback(); }); }
        public string GetTransactionReceiptForProduct(Product product) { return product != null && product.hasReceipt ? product.receipt : ""; }
        public void RestoreTransactions(Action<bool> callback) { MediaClock.NextFrame(() => { if (callback != null) callback(false); }); }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { m_Deferred = callback; }
        public void SetApplicationUsername(string applicationUsername) { }
        public void SimulateAskToBuy(bool enable) { simulateAskToBuy = enable; }
        public bool simulateAskToBuy { get; set; }
    }
}
