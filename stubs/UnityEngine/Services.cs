// Stand-in for Unity's services: Purchasing (a store that answers unpaid), Advertisements (an ad that is
// always ready and watched to the end) and Analytics (events logged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IExtensionProvider { }

    public interface IGooglePlayConfiguration {
        void SetPublicKey(string key);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>> {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) { byStore[store] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class Product {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub; in Unity it depends on the store's data for the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection {
        public Product[] all { get; internal set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    // the stand-in store is Google Play's
    public class ConfigurationBuilder : IGooglePlayConfiguration {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() { return (T)(object)this; }
        public void SetPublicKey(string key) { }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            string storeId = storeIDs.byStore.TryGetValue(GooglePlay.Name, out string s) ? s : id;
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
            return this;
        }
    }

    public static class UnityPurchasing {
        static bool paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            // The listener is told at once and never of a failure, whereas Unity initializes
            // asynchronously and can call OnInitializeFailed.
            listener.OnInitialized(store, store);
        }

        // no one pays here: only a test's own call lets the next purchase through
        public static void PayNextPurchase() { paid = true; }

        class Store : IStoreController, IExtensionProvider {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product) {
                if (paid) {
                    paid = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                } else {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        /// <summary>
        /// Always true here, unlike Unity, where a placement is ready only once an ad has loaded.
        /// </summary>
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options) {
            Console.WriteLine("[ad] " + placementId + " watched to the end");
            // The callback runs at once with Finished; Unity calls it after the ad closes and can
            // report Skipped or Failed.
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics {
    public enum AnalyticsResult { Ok, TooManyRequests, InvalidData }

    public static class Analytics {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Console.WriteLine("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
