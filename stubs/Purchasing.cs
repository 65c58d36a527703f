// Stand-in for the in-app billing plug-in (UnityEngine.Purchasing): a local store with a fixed catalogue that answers unpaid unless a test sets StandInStore.Pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum AndroidStore { NotSpecified, GooglePlay }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : class; }
    public interface IAppleExtensions { void RegisterPurchaseDeferredListener(Action<Product> callback); }
    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }

    public class StandardPurchasingModule
    {
        public AndroidStore androidStore = AndroidStore.NotSpecified;
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> added = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : class { return this as T; }
        /// <summary>
        /// This stub ignores the key, while Unity IAP keeps it to check Google Play receipts.
        /// </summary>
        public void SetPublicKey(string key) { }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            added.Add(StandInStore.MakeProduct(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// This stub answers within the call, calling OnInitialized or OnInitializeFailed before
        /// Initialize returns; Unity IAP answers later, once the store has replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.added.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var store = new StandInStore(listener, builder.added.ToArray());
            listener.OnInitialized(store, store);
        }
    }

    public class ProductCollection { public Product[] all; }
    public class ProductDefinition { public string id; public ProductType type; }

    public class ProductMetadata
    {
        public string localizedTitle, localizedDescription, localizedPriceString, isoCurrencyCode;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public string transactionID, receipt;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    /// <summary>The local store: the catalogue, and the one switch a test may set to have purchases paid.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>False: every purchase is declined. Only a test sets it true.</summary>
        public static bool Pays = false;

        // id -> (cash in the pack, price in US dollars)
        static readonly Dictionary<string, (int cash, decimal price)> Catalogue = new Dictionary<string, (int, decimal)>
        {
            { "com.baseball.iap1", (1000, 0.99m) },
            { "com.baseball.iap2", (3000, 1.99m) },
            { "com.baseball.iap3", (7500, 3.99m) },
            { "com.baseball.iap4", (20000, 7.99m) },
            { "com.baseball.iap5", (50000, 14.99m) },
            { "com.baseball.iap6", (120000, 29.99m) },
        };

        readonly IStoreListener listener;
        readonly ProductCollection collection;
        int purchaseCount;

        internal StandInStore(IStoreListener listener, Product[] items)
        {
            this.listener = listener;
            collection = new ProductCollection { all = items };
        }

        internal static Product MakeProduct(string id, ProductType type)
        {
            bool known = Catalogue.TryGetValue(id, out var pack);
            return new Product
            {
                definition = new ProductDefinition { id = id, type = type },
                availableToPurchase = known,
                metadata = new ProductMetadata
                {
                    localizedTitle = (known ? pack.cash + " Cash" : id) + " (Cricket)",
                    localizedDescription = pack.cash.ToString(),
                    localizedPrice = pack.price,
                    localizedPriceString = "$" + pack.price.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    isoCurrencyCode = "USD",
                },
            };
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(Product product)
        {
            if (!Pays || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            purchaseCount++;
            product.transactionID = "standin-" + purchaseCount;
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
            // This stub reports the purchase before InitiatePurchase returns, whereas Unity IAP
            // reports it later, once the store has answered.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : class { return this as T; }
        /// <summary>
        /// This stub drops the callback, so no deferred purchase is ever reported, unlike Unity IAP
        /// on Apple stores.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public int purchaseState;
        public string purchaseToken;
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public string originalTransactionIdentifier;
        public DateTime subscriptionExpirationDate, cancellationDate;
        public int quantity;
    }

    /// <summary>No keys are held, so no receipt can be checked: Validate always throws.</summary>
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        public IPurchaseReceipt[] Validate(string receipt)
        {
            throw new IAPSecurityException("receipt validation is not available in the stand-in store");
        }
    }

    /// <summary>
    /// Both return an empty array in this stub, where Unity IAP's generated classes return the
    /// store key data.
    /// </summary>
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
}
