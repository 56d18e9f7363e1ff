// Stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached. The products, prices and
// payouts come from the catalog Resources/IAPProductCatalog.json; initialising reports them to the
// listener; every purchase is answered unpaid (OnPurchaseFailed, UserCancelled) and a restore finds
// nothing. Only code under tests/ can switch purchases to paid (UnityPurchasing.PaysPurchases).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PayoutType
    {
        Other,
        Currency,
        Resource,
    }

    public enum PurchaseFailureReason
    {
        UserCancelled,
        DuplicateTransaction,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
    }

    public class PayoutDefinition
    {
        public PayoutType type { get; }
        public double quantity { get; }

        internal PayoutDefinition(PayoutType type, double quantity)
        {
            this.type = type;
            this.quantity = quantity;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public PayoutDefinition payout { get; }

        internal ProductDefinition(string id, ProductType type, PayoutDefinition payout)
        {
            this.id = id;
            this.type = type;
            this.payout = payout;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }

        internal ProductMetadata(string localizedPriceString, decimal localizedPrice)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    /// <summary>The product list as the catalog file gives it: ids, types, prices and payouts.</summary>
    public class ProductCatalog
    {
        internal readonly List<Product> products = new List<Product>();

        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            using JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>("IAPProductCatalog").text);
            foreach (JsonElement item in doc.RootElement.GetProperty("products").EnumerateArray())
            {
                JsonElement p = item.GetProperty("payout");
                var payout = new PayoutDefinition(Enum.Parse<PayoutType>(p.GetProperty("type").GetString()),
                                                  p.GetProperty("quantity").GetDouble());
                var definition = new ProductDefinition(item.GetProperty("id").GetString(),
                                                       Enum.Parse<ProductType>(item.GetProperty("type").GetString()),
                                                       payout);
                var metadata = new ProductMetadata(item.GetProperty("priceString").GetString(),
                                                   item.GetProperty("price").GetDecimal());
                catalog.products.Add(new Product(definition, metadata));
            }
            return catalog;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
    }

    public static class IAPConfigurationHelper
    {
        public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
        {
            builder.products.AddRange(catalog.products);
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Off: every purchase fails unpaid. Only tests may turn it on.</summary>
        internal static bool PaysPurchases;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products.ToList()));
            // Unlike Unity IAP, which reports NoProductsAvailable through an
            // initialisation-failure callback when no products can be fetched, this stub always
            // calls OnInitialized on the next posted step, even for an empty product list.
            Engine.Post(() =>
            {
                Console.WriteLine($"[store] initialized with {builder.products.Count} products");
                listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                Engine.Post(() =>
                {
                    if (PaysPurchases)
                    {
                        product.transactionID = Guid.NewGuid().ToString("N");
                        Console.WriteLine($"[store] purchase of {productId} paid, transaction {product.transactionID}");
                        // The PurchaseProcessingResult returned here is discarded. In Unity IAP,
                        // Pending keeps the transaction open until ConfirmPendingPurchase, and
                        // Complete closes it. This stub ends every paid purchase in the same way,
                        // whatever the listener returns.
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        Console.WriteLine($"[store] purchase of {productId} not paid");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    }
                });
            }

            /// <summary>
            /// Unlike Unity IAP, confirming here only logs: no store transaction is closed, and
            /// nothing checks that the product was pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product)
            {
                Console.WriteLine($"[store] purchase of {product.definition.id} confirmed");
            }

            public T GetExtension<T>() => (T)(object)this;

            // No purchase is ever deferred here.
            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.Post(() =>
                {
                    Console.WriteLine("[store] restore found no purchases");
                    callback(true);
                });
            }
        }
    }
}
