// Stand-in for Unity IAP (UnityEngine.Purchasing; not Unity's code). Billing answers unpaid: the store answers an
// initialisation a second of game time later with the products it was configured with, each titled by its id and with no
// price (so the game keeps its bundles' own), and every purchase fails as declined unless a test's own call
// (StoreStandIn.PayNext) set the next one paid; a paid purchase's receipt is its transaction id.
// Each Initialize opens its own connection to the store at once, and the answer to a paid purchase goes to every open
// connection, as after a repeated initialisation of the store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class AmazonApps { public const string Name = "AmazonApps"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable
    {
        // The stand-in's store takes every product by its own id.
        public void Add(string id, params string[] stores)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new string[0].GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)this;
        }

        public void SetPublicKey(string key)
        {
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var connection = new GameObject("UnityPurchasing").AddComponent<StoreConnection>();
            connection.listener = listener;
            connection.products = new ProductCollection
            {
                all = builder.products.Select(d => new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    metadata = new ProductMetadata { localizedTitle = d.id }
                }).ToArray()
            };
        }
    }

    /// <summary>The stand-in's only addition: what a test calls to have the store pay the next purchase.</summary>
    public static class StoreStandIn
    {
        internal static bool paidNext;

        public static void PayNext()
        {
            paidNext = true;
        }
    }

    // One connection to the store, open from its start: answers its initialisation after a second, takes purchases.
    internal class StoreConnection : MonoBehaviour, IStoreController, IExtensionProvider, IAppleExtensions
    {
        static readonly List<StoreConnection> open = new List<StoreConnection>();

        internal IStoreListener listener;

        public ProductCollection products { get; internal set; }

        void Awake()
        {
            open.RemoveAll(c => !c);
            open.Add(this);
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);
            listener.OnInitialized(this, this);
        }

        public void InitiatePurchase(Product product)
        {
            if (!StoreStandIn.paidNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            StoreStandIn.paidNext = false;
            var receipt = Guid.NewGuid().ToString("N");
            foreach (var connection in open.Where(c => c).ToArray())
            {
                var bought = connection.products.all.FirstOrDefault(p => p.definition.id == product.definition.id);
                if (bought != null)
                {
                    bought.receipt = receipt;
                    connection.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = bought });
                }
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }
    }
}
