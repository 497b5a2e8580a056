/*
 * Shared logic for premium purchase screens: it works out which products the left button, right
 * button and one-invite offer stand for, labels the buttons with store prices and runs purchases.
 * LoadProductInfo reads one map keyed both by button slot and by product id; a slot entry points
 * to its product through productId. It then asks the app store for prices and rewrites the labels.
 * The purchase commands pass the resolved product to PurchaseItemAsync, so nothing can be bought
 * until LoadProductInfo has filled those fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Toasts;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class PremiumViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Button fields come in pairs: the Meta field holds the slot entry with its label and
        /// productId, and the Product field holds the entry that productId points to.
        /// </summary>
        protected ProductInfo leftButtonProduct;
        private ProductInfo leftButtonMeta;
        protected ProductInfo rightButtonProduct;
        private ProductInfo rightButtonMeta;
        protected ProductInfo oneUserProduct;
        
        /// <summary>
        /// Once set, later loads of this screen return at the top of LoadProductInfo; each screen
        /// fills its own button fields and labels once.
        /// </summary>
        private bool productInfoLoaded;

        string whPremiumButtonLabel;
        public string WhPremiumButtonLabel {
            get { return whPremiumButtonLabel; }
            set { SetProperty(ref whPremiumButtonLabel, value); }
        }

        string leftButtonLabel;
        public string LeftButtonLabel {
            get { return leftButtonLabel; }
            set { SetProperty(ref leftButtonLabel, value); }
        }
        
        string rightButtonLabel;
        public string RightButtonLabel {
            get { return rightButtonLabel; }
            set { SetProperty(ref rightButtonLabel, value); }
        }

        protected readonly IPurchaseService PurchaseService = DependencyService.Get<IPurchaseService>(DependencyFetchTarget.GlobalInstance);

        protected PremiumViewModelBase(INavigation navigation) : base(navigation)
        {
        }

        protected async Task LoadProductInfo()
        {
            if (productInfoLoaded)
                return;
            
            // The map is fetched again only while either button slot is missing from it.
            if (productsById == null || !productsById.ContainsKey("leftButton") || !productsById.ContainsKey("rightButton"))
            {
                productsById = await PurchaseService.GetWhProductInfoAsync();
            }

            if (productsById.ContainsKey("leftButton"))
            {
                leftButtonMeta = productsById["leftButton"];
                // A slot with no productId leaves its label and product unset. A productId that is
                // not a key in the map makes the indexer throw KeyNotFoundException.
                if (leftButtonMeta?.productId != null)
                {
                    LeftButtonLabel = leftButtonMeta.label;
                    leftButtonProduct = productsById[leftButtonMeta.productId];
                }
            }
            
            if (productsById.ContainsKey("rightButton"))
            {
                rightButtonMeta = productsById["rightButton"];
                if (rightButtonMeta?.productId != null)
                {
                    RightButtonLabel = rightButtonMeta.label;
                    rightButtonProduct = productsById[rightButtonMeta.productId];
                }
            }

            if (productsById.ContainsKey("premiumoneinvite"))
            {
                oneUserProduct = productsById["premiumoneinvite"];
            }

            // Only androidId values are sent to the store lookup; a product without one keeps the
            // plain label from the map.
            var appStoreProductIds = new List<string>();
            if (leftButtonProduct?.androidId != null)
            {
                appStoreProductIds.Add(leftButtonProduct.androidId);
            }

            if (rightButtonProduct?.androidId != null)
            {
                appStoreProductIds.Add(rightButtonProduct.androidId);
            }
            
            // productInfoLoaded is set only inside this branch, so when neither button has a store
            // id, every later load repeats the whole lookup.
            if (appStoreProductIds.Any())
            {
                // Paint the appStore data
                var appStoreProducts = await PurchaseService.GetAppStoreProducts(appStoreProductIds.ToArray());

                foreach (var appStoreProduct in appStoreProducts)
                {
                    if (Equals(appStoreProduct.ProductId, leftButtonProduct?.androidId))
                    {
                        // The localized price goes on the first line and the slot label on the
                        // second, for example "$4.99" above the label text.
                        LeftButtonLabel = $"{appStoreProduct.LocalizedPrice}\n{leftButtonMeta.label}";
                    }
                    else if(Equals(appStoreProduct.ProductId, rightButtonProduct?.androidId))
                    {
                        RightButtonLabel = $"{appStoreProduct.LocalizedPrice}\n{rightButtonMeta.label}";
                    }

                    // This is checked apart from the button branches, so one store product can set
                    // both a button label and the premium label.
                    if (Equals(appStoreProduct.ProductId, oneUserProduct?.androidId))
                    {
                        WhPremiumButtonLabel = $"{appStoreProduct.LocalizedPrice}\nValviRa Premium";
                    }
                }

                productInfoLoaded = true;
            }
        }

        /// <summary>
        /// Static, so every premium screen shares this map; it starts empty, which makes the first
        /// load always fetch.
        /// </summary>
        protected static Dictionary<string, ProductInfo> productsById = new Dictionary<string, ProductInfo>();

        ICommand leftPurchaseButtonCommand;
        public ICommand LeftPurchaseButtonCommand =>
            leftPurchaseButtonCommand ?? (leftPurchaseButtonCommand = new Command(async () => await PurchaseItemAsync(leftButtonProduct)));
        
        ICommand rightPurchaseButtonCommand;
        public ICommand RightPurchaseButtonCommand =>
            rightPurchaseButtonCommand ?? (rightPurchaseButtonCommand = new Command(async () => await PurchaseItemAsync(rightButtonProduct)));

        protected async Task<bool> PurchaseItemAsync(ProductInfo product)
        {
            // Returns false without purchasing when there is no network or when the product never
            // resolved.
            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required") ||
                product == null)
            {
                return false;
            }

            LogService.LogUserAction($"Attempting to purchase {product.label}");
            // Only a successful purchase shows the "Thank you!" toast; a failure just returns
            // false from here.
            var success = await PurchaseService.PurchaseItemAsync(product);
            if (success)
            {
                LogService.LogUserAction($"Success purchasing {product.label}");
                var svcNotification = DependencyService.Get<IToastNotificator>();
                var options = new NotificationOptions
                {
                    Title = "ValviRa",
                    Description = "Thank you!"
                };
                await svcNotification.Notify(options);
            }

            return success;
        }
    }
}
