/*
 * Base page that hands a guest food option and a new-or-existing flag to its view model through
 * write-only setters, dropping both when the view model is not a GuestFoodOptionViewModelBase.
 */
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public class GuestFoodOptionPageBase : WHModelPage
    {
        protected GuestFoodOptionPageBase()
        {
            // Every derived page inherits this same key, since it is fixed here.
            RefreshPageMessageKey = "GuestFoodOption_list_changed";
        }

        #region Public Properties

        public GuestFoodOption GuestFoodOption
        {
            set
            {
                // ViewModel must be set before this setter runs, or the value is lost.
                var vm = ViewModel as GuestFoodOptionViewModelBase;
                if (vm != null)
                {
                    vm.GuestFoodOption = value;
                }
            }
        }

        public bool IsNewGuestFoodOption
        {
            set
            {
                var vm = ViewModel as GuestFoodOptionViewModelBase;
                if (vm != null)
                {
                    vm.IsNewGuestFoodOption = value;
                }
            }
        }

        #endregion
    }
}
