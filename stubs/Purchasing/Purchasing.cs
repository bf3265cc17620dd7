// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no billing behind it; purchases go through only when a test approves them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

// It initialises with the products the game registers (metadata from a fixed price table), answers every purchase
// unpaid (OnPurchaseFailed, UserCancelled) and lets a purchase through only after a test's own call to
// StoreTestHook.approveNextPurchase(); then it issues a receipt that only its validator accepts (Security.cs).
// No purchase is kept between runs: hasReceipt is true only for what went through this run.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ProductUnavailable, ExistingPurchasePending, UserCancelled }

    public enum PurchaseProcessingResult { Complete, Pending }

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

    public interface IAmazonExtensions : IStoreExtension
    {
        string amazonUserId { get; }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            if (module == null) throw new ArgumentNullException("module");
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        internal ProductMetadata(decimal price, string title, string description)
        {
            localizedPrice = price;
            isoCurrencyCode = "USD";
            localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
            localizedTitle = title;
            localizedDescription = description;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return (Product[])products.Clone(); } }

        public Product WithID(string id)
        {
            foreach (Product p in products)
                if (p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    // Test-only: the one way to make a purchase go through. It lets only the next purchase through.
    public static class StoreTestHook
    {
        public static void approveNextPurchase() { StandInStore.approveNext = true; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            List<ProductDefinition> definitions = new List<ProductDefinition>(builder.definitions);
            StandInStore.later(() =>
            {
                if (definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                StandInStore store = new StandInStore(listener, definitions);
                listener.OnInitialized(store, store);
            });
        }
    }

    // The store behind the controller: products, purchases in flight and the receipts it issued.
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IAmazonExtensions
    {
        internal static bool approveNext;

        // Receipts issued this run, by transaction id. The validator accepts only these.
        internal class Issued { public string receipt; public string productId; public DateTime date; public string bundleId; }
        internal static readonly Dictionary<string, Issued> issued = new Dictionary<string, Issued>();

        // The store console's price list: (product id part, price in USD, title).
        static readonly string[][] priceTable =
        {
            new[] { "package_of_coins_0000", "0.99", "Handful of coins" },
            new[] { "package_of_coins_0001", "4.99", "Pouch of coins" },
            new[] { "package_of_coins_0002", "9.99", "Bag of coins" },
            new[] { "package_of_coins_0003", "19.99", "Chest of coins" },
            new[] { "package_of_coins_0004", "49.99", "Vault of coins" },
            new[] { "remove_ads_0000_0000", "2.99", "Remove ads" },
            new[] { "remove_ads_0000_0001", "2.69", "Remove ads" },
            new[] { "remove_ads_0000_0002", "2.39", "Remove ads" },
            new[] { "remove_ads_0000_0003", "2.09", "Remove ads" },
            new[] { "remove_ads_0000_0004", "1.79", "Remove ads" },
            new[] { "remove_ads_0000_0005", "1.49", "Remove ads" },
            new[] { "remove_ads_0000_0006", "1.19", "Remove ads" },
            new[] { "remove_ads_0000_0007", "0.89", "Remove ads" },
        };

        readonly IStoreListener listener;
        readonly ProductCollection collection;
        Product pending;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            List<Product> list = new List<Product>();
            foreach (ProductDefinition d in definitions) list.Add(new Product(d, metadataFor(d)));
            collection = new ProductCollection(list.ToArray());
        }

        internal static void later(Action action) { Engine.after(Engine.FRAME_TIME, action); }

        static ProductMetadata metadataFor(ProductDefinition d)
        {
            foreach (string[] row in priceTable)
                if (d.id.Contains(row[0]))
                    return new ProductMetadata(decimal.Parse(row[1], CultureInfo.InvariantCulture), row[2], row[2] + " (" + d.id + ")");
            decimal price = d.type == ProductType.Consumable ? 0.99m : 1.99m;
            return new ProductMetadata(price, d.id, d.id);
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(Product product)
        {
            if (product == null || collection.WithID(product.definition.id) != product)
            {
                later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (pending != null)
            {
                later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            bool approved = approveNext;
            approveNext = false;
            pending = product;
            later(() =>
            {
                pending = null;
                if (!approved)
                {
                    Debug.Log("[store] purchase of " + product.definition.id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                issueReceipt(product);
                Debug.Log("[store] purchase of " + product.definition.id + " paid, transaction " + product.transactionID);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        static void issueReceipt(Product product)
        {
            string transactionId = "STANDIN." + Guid.NewGuid().ToString("N");
            byte[] token = new byte[24];
            RandomNumberGenerator.Fill(token);
            DateTime date = DateTime.UtcNow;
            JObject receipt = new JObject
            {
                ["Store"] = "StandInStore",
                ["TransactionID"] = transactionId,
                ["ProductID"] = product.definition.id,
                ["BundleID"] = Application.identifier,
                ["PurchaseDate"] = date.ToString("o", CultureInfo.InvariantCulture),
                ["Token"] = Convert.ToBase64String(token),
            };
            string text = receipt.ToString(Newtonsoft.Json.Formatting.None);
            issued[transactionId] = new Issued { receipt = text, productId = product.definition.id, date = date, bundleId = Application.identifier };
            product.receipt = text;
            product.transactionID = transactionId;
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension) return extension;
            return default(T);
        }

        // Nothing to restore: the stand-in keeps no purchases between runs, and this run's went through ProcessPurchase.
        public void RestoreTransactions(Action<bool> callback)
        {
            later(() => { if (callback != null) callback(true); });
        }

        // Not an Amazon store: no Amazon user.
        public string amazonUserId { get { return string.Empty; } }
    }
}
