/*
 * Handles in-app purchases: it loads product metadata from the backend, queries the platform store
 * for products, starts a purchase and settles the result. PurchaseItemAsync connects to billing,
 * buys the product's androidId and passes the purchase to HandlePurchase. HandlePurchase verifies
 * the receipt with the backend through VerifyPurchase before consuming it and resyncing the
 * wedding store. Failures are logged through the log service and reported as false or empty
 * results. The log and store services are resolved through DependencyService on first use.
 */
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.Services.PurchaseService))]
namespace ValviRa.Services
{
    // Validation and Purchase handling
    public class PurchaseService : IPurchaseService
    {
        private DataStore.Abstractions.ILogService logService;
        private DataStore.Abstractions.ILogService LogService => logService ?? (logService = DependencyService.Get<DataStore.Abstractions.ILogService>());

        private DataStore.Abstractions.IStoreManager storeManager;
        private DataStore.Abstractions.IStoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<DataStore.Abstractions.IStoreManager>());

        public string InAppPurchaseManagerOneUserProductId => "premiumoneinvite";
        public string InAppPurchaseManagerFiveUserProductId => "premiumfiveinvites";

        /// <summary>
        /// The cache that GetWhProductInfoAsync returns, keyed by ProductInfo.id. Callers receive
        /// this same dictionary, so a later fetch changes what earlier callers hold.
        /// </summary>
        private readonly Dictionary<string, ProductInfo> productsById = new Dictionary<string, ProductInfo>();

        public async Task<Dictionary<string, ProductInfo>> GetWhProductInfoAsync()
        {
            var parameters = new Dictionary<string, string>();

            try
            {
                // If the backend call throws, Clear never runs and the previously cached products
                // are returned unchanged.
                var productInfo = await MobileService.MobileServiceClient.InvokeApiAsync<ProductInfoResponse>("productinfo", HttpMethod.Get, parameters);

                productsById.Clear();
                if (productInfo?.products != null)
                {
                    foreach(var product in productInfo.products)
                    {
                        // A duplicate id keeps the last product. A null id throws inside the try,
                        // so after the earlier Clear only the products added before it remain.
                        productsById[product.id] = product;
                    }
                }
            }
            catch
            {
                await LogService.LogSystemEventAsync($"failed to get wh product info, null", null);
            }
            return productsById;
        }

        // Verify Receipt
        public async Task<bool> VerifyPurchase(string signedData, string productId = null, string transactionId = null)
        {
            // The platform is always sent as "google", and the signed purchase JSON goes in
            // receiptData.
            VerifyReceiptRequest request = new VerifyReceiptRequest()
            {
                weddingId = Helpers.Settings.WeddingId,
                deviceId = Helpers.Settings.DeviceId,
                transactionId = transactionId,
                receiptData = signedData,
                productId = productId,
                platform = "google"
            };

            try
            {
                // Success only means the call did not throw, since the response content is never
                // inspected. Any exception yields false.
                await MobileService.MobileServiceClient.InvokeApiAsync<VerifyReceiptRequest, VerifyReceiptResponse>("verifyreceipt", request);
                await LogService.LogSystemEventAsync($"successfully verified receipt", null);
                return true;
            }
            catch
            {
                await LogService.LogSystemEventAsync($"failed to verify receipt, null", null);
            }

            return false;
        }

        // Get available products from service
        public async Task<IEnumerable<InAppBillingProduct>> GetAppStoreProducts(string[] productIds)
        {
            IEnumerable<InAppBillingProduct> result = null;
            try
            {
                // Connects only when not already connected, and a failed connection leaves result
                // null.
                var connected = CrossInAppBilling.Current.IsConnected;

                if (!connected)
                    connected = await CrossInAppBilling.Current.ConnectAsync();

                if (connected)
                {
                    result = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, productIds);
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                await LogService.LogSystemEventAsync($"Failed to get products {ex}", null);
            }
            catch(Exception ex)
            {
                await LogService.LogSystemEventAsync($"Failed to connect to get products {ex}", null);
            }
            // Callers get an empty list instead of null when billing is not connected or either
            // exception was caught.
            return result ?? new List<InAppBillingProduct>();
        }

        public async Task HandlePurchases(List<InAppBillingPurchase> purchases, PurchaseError? error)
        {
            // A purchase can only be made if the user is connected to the App Store/Google Play.
            // This is typically handled by the 'CrossInAppBilling.Current' property.
            // If the purchase cannot be completed, then an exception is thrown.

            try
            {
                // A reported error is logged, but any returned purchases are still handled.
                if (error != null)
                {
                    await LogService.LogSystemEventAsync($"Failed to Purchase with error {error}", null);
                }

                if (purchases != null && purchases.Count > 0)
                {
                    foreach (var purchase in purchases)
                        await HandlePurchase(purchase);
                    return; // success
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                // Only billing exceptions are caught here, so other exception types propagate to
                // the caller.
                await LogService.LogSystemEventAsync($"Failed to handle purchases {ex}", null);
            }
        }

        private async Task<bool> HandlePurchase(InAppBillingPurchase purchase)
        {
            var billing = CrossInAppBilling.Current;
            // Null, canceled and failed purchases are logged and rejected before verification. The
            // null check must come first, because reading State on null would throw.
            if(purchase == null || purchase.State == PurchaseState.Canceled || purchase.State == PurchaseState.Failed)
            {
                await LogService.LogSystemEventAsync("Failed to Purchase " + purchase?.ProductId, null);
                return false;
            }

            if (purchase.State == PurchaseState.Purchased)
            {
                await LogService.LogSystemEventAsync("Verifying Purchase " + purchase.ProductId, null);
                // Attempt to verify receipt 
                var verified = await VerifyPurchase(purchase.OriginalJson, purchase.ProductId, purchase.Id);

                // An unverified purchase is returned as false without being consumed.
                if (!verified)
                    return false; // Cannot consume

                
                await LogService.LogSystemEventAsync("Consuming Purchase " + purchase.ProductId, null);

                // Ios consumes automatically, and consume fails with exception
                if (Device.RuntimePlatform == Device.iOS)
                    return true;

                else if (await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken))
                {
                    // The wedding store resync runs only when Android consumption reports success.
                    // A false consume result skips it but still returns true below.
                    await StoreManager.WeddingStore.SyncAsync(true);
                    await LogService.LogSystemEventAsync("Consumed Purchase " + purchase.ProductId, null);
                    return true;
                }
                return true;
            }else if(purchase.State == PurchaseState.PaymentPending)
            {
                // A pending payment is logged and returns false, like any other state not handled
                // above.
                await LogService.LogSystemEventAsync("Pending Purchase " + purchase.ProductId, null);
            }

            return false;
        }

        // Buy a product
        public async Task<bool> PurchaseItemAsync(ProductInfo product)
        {
            var billing = CrossInAppBilling.Current;

            // Only the Android product id is used. A null product gives a null id, which returns
            // false after the connection check.
            string productId = product?.androidId;
            try
            {
                var connected = CrossInAppBilling.Current.IsConnected;

                if (!connected)
                    connected = await billing.ConnectAsync();

                if (!connected || productId == null)
                    return false;

                await LogService.LogSystemEventAsync("Attempt to Purchase " + productId, null);

                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, null, null);

                // Unlike the base library, we return the status information and handle the various cases
                return await HandlePurchase(purchase);
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // The exception's Data is serialized under requestBody, so LogEventAsync keeps it
                // in the entry's attributes if it fits within the size limit.
                var extras = new Dictionary<string, string>()
                {
                    { "requestBody", JsonConvert.SerializeObject(purchaseEx.Data)}
                };
                await LogService.LogEventAsync(purchaseEx.ToString(), $"Purchase Error {purchaseEx.PurchaseError}", extras);

                // After a billing error, the first purchased but unconsumed item is consumed and
                // that consume result is returned, with no receipt verification or wedding resync.
                // If there is none, execution falls through to false, and an exception thrown here
                // is not caught.
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                foreach(var previous in purchases)
                {
                    if(previous.ConsumptionState == ConsumptionState.NoYetConsumed && previous.State == PurchaseState.Purchased)
                    {
                        return await billing.ConsumePurchaseAsync(previous.ProductId, previous.PurchaseToken);
                    }
                }

            }
            catch (Exception ex)
            {
                
                var extras = new Dictionary<string, string>()
                {
                    { "requestBody", JsonConvert.SerializeObject(ex.Data)}
                };
                // Other failures are logged with the same requestBody extras and return false.
                await LogService.LogEventAsync(ex.ToString(), "Purchase Error", extras);
            }

            return false;
        }
    }
}
