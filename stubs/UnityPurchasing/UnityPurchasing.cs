// Stands in for Unity IAP's UnityPurchasing and the store behind it: products load, every payment is declined.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // Off: the store declines every payment. Only a test's own call turns it on.
        public static bool TestPaymentsSucceed { get; set; }

        private static int transactionCount;
        private static StoreController store;

        // A test's own call: the store hands over a purchase this account already holds (restored or left unfinished).
        public static void TestDeliverPurchase(string productId)
        {
            // Unlike anything in Unity, this is a test hook; it needs Initialize to have run and
            // an id that was added to the builder.
            Product product = store.products.WithID(productId);
            product.receipt = GooglePlayReceipt(product);
            Debug.Log("UnityPurchasing: delivered " + productId);
            store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// Calls OnInitialized before returning, with every product marked available, whereas Unity
        /// reports initialization later, once the store answers.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                Product product = new Product(definition);
                product.availableToPurchase = true;
                products.Add(product);
            }

            Debug.Log("UnityPurchasing: initialized with " + products.Count + " products");
            store = new StoreController(listener, new ProductCollection(products));
            listener.OnInitialized(store, new ExtensionProvider());
        }

        /// <summary>
        /// Only logs, whereas Unity clears its record of processed transactions.
        /// </summary>
        public static void ClearTransactionLog()
        {
            Debug.Log("UnityPurchasing: transaction log cleared");
        }

        /// <summary>
        /// Has the shape of Unity's Google Play receipt, but the signature is empty and the order
        /// and token are counters: for the first receipt, TEST.1 and test-token-1.
        /// </summary>
        private static string GooglePlayReceipt(Product product)
        {
            transactionCount++;
            string token = "test-token-" + transactionCount;
            JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

            string purchase = JsonSerializer.Serialize(new Dictionary<string, object> {
                { "orderId", "TEST." + transactionCount },
                { "productId", product.definition.id },
                { "purchaseState", 0 },
                { "purchaseToken", token }
            }, options);
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> {
                { "json", purchase },
                { "signature", "" }
            }, options);
            return JsonSerializer.Serialize(new Dictionary<string, string> {
                { "Store", GooglePlay.Name },
                { "TransactionID", token },
                { "Payload", payload }
            }, options);
        }

        private class StoreController : IStoreController
        {
            internal readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                {
                    Debug.Log("UnityPurchasing: unknown product");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }

                if (!TestPaymentsSucceed)
                {
                    Debug.Log("UnityPurchasing: payment declined for " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                product.receipt = GooglePlayReceipt(product);
                Debug.Log("UnityPurchasing: purchased " + product.definition.id);
                // The returned result is ignored, whereas in Unity a Pending result keeps the
                // purchase open.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
            private readonly List<IStoreExtension> extensions = new List<IStoreExtension> { new AppleExtensions() };

            public T GetExtension<T>() where T : IStoreExtension
            {
                foreach (IStoreExtension extension in extensions)
                {
                    if (extension is T found)
                        return found;
                }
                throw new ArgumentException("No store extension of type " + typeof(T).Name);
            }
        }

        private class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("UnityPurchasing: no App Store here, nothing restored");
                callback(false);
            }
        }
    }
}
