/*
 * Premium purchase screen with two priced buttons that closes itself when either button has no
 * product entry. LoadPageAsync loads product info through the base class and pops the page if the
 * "leftButton" or "rightButton" key is missing from the shared product map.
 */
using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class PremiumViewModel : PremiumViewModelBase
    {
        /// <summary>
        /// Null when AppConfig has not been loaded.
        /// </summary>
        public string PremiumDescription => ConfigService.AppConfig?.premiumDescription;
        
        public PremiumViewModel(INavigation navigation) : base(navigation)
        {
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            IsBusy = true;
            await base.LoadPageAsync(sync);

            await LoadProductInfo();

            if (!productsById.ContainsKey("leftButton") || !productsById.ContainsKey("rightButton"))
            {
                await NavigationService.TryPopAsync(Navigation);
                return;
            }

            IsBusy = false;
        }
    }
}
