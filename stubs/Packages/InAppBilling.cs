// Stand-in for Plugin.InAppBilling: a store with no way to pay. It connects and answers product
// queries with the ids asked (no price), but a purchase fails as when billing is unavailable, unless
// a test sets InAppBillingImplementation.AllowTestPurchases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using Newtonsoft.Json;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Failed,
        PaymentPending
    }

    public enum ConsumptionState
    {
        NoYetConsumed,
        Consumed
    }

    public enum PurchaseError
    {
        BillingUnavailable,
        DeveloperError,
        ItemUnavailable,
        GeneralError,
        UserCancelled,
        AlreadyOwned,
        NotOwned,
        FeatureNotSupported,
        ServiceUnavailable,
        ServiceDisconnected,
        ServiceTimeout
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public string OriginalJson { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error, string message) : base(message)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        /// <summary>
        /// Only a test sets this, to let its own purchases go through; false by default.
        /// </summary>
        public static bool AllowTestPurchases { get; set; }

        /// <summary>
        /// Called with purchase updates that arrive outside a purchase call; this store has none.
        /// </summary>
        public static Action<BillingResult, List<InAppBillingPurchase>> OnAndroidPurchasesUpdated { get; set; }

        /// <summary>
        /// Held in memory only, so a new instance starts with nothing owned; the store keeps
        /// purchases across app runs.
        /// </summary>
        readonly List<InAppBillingPurchase> owned = new List<InAppBillingPurchase>();

        public bool IsConnected { get; private set; }

        public Task<bool> ConnectAsync(bool enablePendingPurchases = true)
        {
            // Always succeeds without reaching any billing service, whatever
            // enablePendingPurchases says.
            IsConnected = true;
            return Task.FromResult(true);
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            // Every id asked comes back, known or not, with LocalizedPrice left null; a real store
            // query leaves out products it doesn't know.
            return Task.FromResult(productIds.Select(id => new InAppBillingProduct { ProductId = id }));
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null)
        {
            if (!AllowTestPurchases)
            {
                return Task.FromException<InAppBillingPurchase>(
                    new InAppBillingPurchaseException(PurchaseError.BillingUnavailable, "Billing is unavailable on this device"));
            }
            var token = Guid.NewGuid().ToString("N");
            var purchase = new InAppBillingPurchase
            {
                Id = "TEST." + token,
                ProductId = productId,
                PurchaseToken = token,
                State = PurchaseState.Purchased,
                ConsumptionState = ConsumptionState.NoYetConsumed
            };
            purchase.OriginalJson = JsonConvert.SerializeObject(new { orderId = purchase.Id, productId, purchaseToken = token });
            lock (owned)
            {
                owned.Add(purchase);
            }
            return Task.FromResult(purchase);
        }

        /// <summary>
        /// The purchases made and not yet consumed.
        /// </summary>
        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (owned)
            {
                // itemType is ignored, and the copy returned does not change with later purchases
                // or consumptions.
                return Task.FromResult<IEnumerable<InAppBillingPurchase>>(owned.ToList());
            }
        }

        /// <summary>
        /// False when no purchase of that product and token is owned.
        /// </summary>
        public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
        {
            lock (owned)
            {
                var purchase = owned.FirstOrDefault(p => p.ProductId == productId && p.PurchaseToken == purchaseToken);
                if (purchase == null)
                {
                    return Task.FromResult(false);
                }
                owned.Remove(purchase);
                purchase.ConsumptionState = ConsumptionState.Consumed;
                return Task.FromResult(true);
            }
        }
    }
}
