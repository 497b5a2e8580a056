/*
 * In-app purchase contract built on Plugin.InAppBilling: it fetches product info, queries store
 * products by id, buys a product, exposes two product ids, and processes purchase results together
 * with an optional PurchaseError.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.InAppBilling;

namespace ValviRa.Services {
    public interface IPurchaseService {
		Task<Dictionary<string, ProductInfo>> GetWhProductInfoAsync ();

        Task<IEnumerable<InAppBillingProduct>> GetAppStoreProducts(string[] productIds) ;

        Task<bool> PurchaseItemAsync (ProductInfo product);
        string InAppPurchaseManagerOneUserProductId { get; }
        string InAppPurchaseManagerFiveUserProductId { get; }

        Task HandlePurchases(List<InAppBillingPurchase> purchases, PurchaseError? error);
    }
}
