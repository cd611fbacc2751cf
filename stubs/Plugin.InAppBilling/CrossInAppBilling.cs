// Stand-in for the store's billing service (Plugin.InAppBilling). The store holds no products
// and no purchase is ever paid: PurchaseAsync answers null (the buyer did not pay). Only a test's
// own call to AddProduct and LetPurchaseThrough puts a product in the store or lets one purchase
// of it through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();

        /// <summary>Test hook: puts a product in the store.</summary>
        public static void AddProduct(ItemType type, InAppBillingProduct product) => Current.AddProduct(type, product);

        /// <summary>Test hook: the next purchase of this product is paid, with the given purchase token (a new one if null).</summary>
        public static void LetPurchaseThrough(string productId, string purchaseToken = null) => Current.LetPurchaseThrough(productId, purchaseToken);

        /// <summary>Test hook: empties the store and the purchases.</summary>
        public static void Reset() => Current.Reset();
    }

    public class InAppBillingImplementation
    {
        readonly object gate = new object();
        readonly List<(ItemType Type, InAppBillingProduct Product)> products = new List<(ItemType, InAppBillingProduct)>();
        readonly List<(ItemType Type, InAppBillingPurchase Purchase)> purchases = new List<(ItemType, InAppBillingPurchase)>();
        readonly Dictionary<string, string> paidNext = new Dictionary<string, string>();

        internal void AddProduct(ItemType type, InAppBillingProduct product)
        {
            lock (gate)
                products.Add((type, product));
        }

        internal void LetPurchaseThrough(string productId, string purchaseToken)
        {
            lock (gate)
                paidNext[productId] = purchaseToken ?? Guid.NewGuid().ToString("N");
        }

        internal void Reset()
        {
            lock (gate)
            {
                products.Clear();
                purchases.Clear();
                paidNext.Clear();
            }
        }

        // The stand-in store is in this process: connecting always succeeds.
        public Task<bool> ConnectAsync(bool enablePendingPurchases) => Task.FromResult(true);

        /// <summary>
        /// Nothing is released here, while the real plugin ends its connection to the store's
        /// billing client.
        /// </summary>
        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            lock (gate)
            {
                IEnumerable<InAppBillingProduct> found = products
                    .Where(p => p.Type == itemType && productIds.Contains(p.Product.ProductId))
                    .Select(p => p.Product).ToList();
                return Task.FromResult(found);
            }
        }

        /// <summary>
        /// The real plugin asks the store for the account's owned items. Here only purchases made
        /// through this class are listed, if they have not been consumed and Reset has not run
        /// since, and they are kept in memory only.
        /// </summary>
        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (gate)
            {
                IEnumerable<InAppBillingPurchase> owned = purchases.Where(p => p.Type == itemType).Select(p => p.Purchase).ToList();
                return Task.FromResult(owned);
            }
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId, string obfuscatedProfileId, string subOfferToken)
        {
            lock (gate)
            {
                if (!products.Any(p => p.Type == itemType && p.Product.ProductId == productId) || !paidNext.Remove(productId, out string purchaseToken))
                    return Task.FromResult<InAppBillingPurchase>(null);

                var purchase = new InAppBillingPurchase
                {
                    Id = "GPA." + Guid.NewGuid().ToString("N"),
                    ProductId = productId,
                    PurchaseToken = purchaseToken,
                    TransactionDateUtc = DateTime.UtcNow,
                    State = PurchaseState.Purchased,
                    ConsumptionState = ConsumptionState.NoYetConsumed,
                    IsAcknowledged = false,
                    Payload = obfuscatedAccountId,
                };
                purchases.Add((itemType, purchase));
                return Task.FromResult(purchase);
            }
        }

        /// <summary>Uses up a bought item: it is no longer among the purchases.</summary>
        public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
        {
            lock (gate)
            {
                int removed = purchases.RemoveAll(p => p.Purchase.ProductId == productId && p.Purchase.PurchaseToken == purchaseToken);
                return Task.FromResult(removed > 0);
            }
        }

        /// <summary>Acknowledges a purchase.</summary>
        public Task<bool> FinalizePurchaseAsync(string purchaseToken)
        {
            lock (gate)
            {
                var found = purchases.Select(p => p.Purchase).FirstOrDefault(p => p.PurchaseToken == purchaseToken);
                if (found == null)
                    return Task.FromResult(false);
                found.IsAcknowledged = true;
                return Task.FromResult(true);
            }
        }
    }

    public enum ItemType
    {
        InAppPurchase,
        Subscription,
    }

    public enum PurchaseState
    {
        /// <summary>
        /// Only Purchased exists here, but the real plugin's enum also has other states, such as
        /// Canceled and Pending.
        /// </summary>
        Purchased,
    }

    public enum ConsumptionState
    {
        /// <summary>
        /// The real plugin's enum also has a Consumed value.
        /// </summary>
        NoYetConsumed,
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LocalizedPrice { get; set; }
        public long MicrosPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public string Payload { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
        public bool? IsAcknowledged { get; set; }
    }

    /// <summary>
    /// Here the exception carries only a message, while the real plugin's exception also carries a
    /// PurchaseError.
    /// </summary>
    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(string message) : base(message) { }
    }
}
