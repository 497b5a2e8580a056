/*
 * Shared base for food option pages, supplying the save sequence that GuestFoodOptionEditViewModel
 * customises. SaveGuestFoodOptionAsync returns while busy, asks ShouldSaveGuestFoodOption, then
 * calls SaveTheGuestFoodOption. It then sends "GuestFoodOption_list_changed", runs
 * NavigateOnGuestFoodOptionSaveAsync and pushes local changes last.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using FormsToolkit;

using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Pages.GuestList;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestFoodOptionViewModelBase : ViewModelBase
    {
        #region Constructors

        public GuestFoodOptionViewModelBase(INavigation navigation = null) : base(navigation)
        {

        }
        #endregion

        #region Data Store
        protected IGuestFoodOptionStore GuestFoodOptionStore => StoreManager.GuestFoodOptionStore;
        #endregion

        #region Fields
        protected GuestFoodOption guestFoodOption;
        bool isNewGuestFoodOption;
        #endregion

        #region Properties
        public GuestFoodOption GuestFoodOption { get { return guestFoodOption; } set { SetProperty(ref guestFoodOption, value); } }
        public bool IsNewGuestFoodOption { get { return isNewGuestFoodOption; } set { SetProperty(ref isNewGuestFoodOption, value); } }
        #endregion

        #region Bindings

        #region Save Command
        ICommand saveGuestFoodOptionCommand;
        public ICommand SaveGuestFoodOptionCommand => saveGuestFoodOptionCommand ?? (saveGuestFoodOptionCommand = new Command(async () => await SaveGuestFoodOptionAsync()));

        async Task SaveGuestFoodOptionAsync()
        {
            if (IsBusy)
                return;

            if (ShouldSaveGuestFoodOption())
            {
                await SaveTheGuestFoodOption();
                MessagingService.Current.SendMessage("GuestFoodOption_list_changed");

                await NavigateOnGuestFoodOptionSaveAsync();
                // Sync with Azure
                await StoreManager.PushAsync();
            }
        }

        /// <summary>
        /// The default write only updates and skips a null option; IsBusy is cleared in finally
        /// even when the update throws.
        /// </summary>
        protected virtual async Task SaveTheGuestFoodOption()
        {
            IsBusy = true;
            try
            {
                if (guestFoodOption != null)
                    await GuestFoodOptionStore.UpdateAsync(guestFoodOption);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual async Task DismissPage()
        {
            await NavigationService.TryPopAsync(Navigation);
        }

        /// <summary>
        /// The default completes at once without navigating, so a subclass that does not override
        /// it stays on the page after saving.
        /// </summary>
        protected virtual Task NavigateOnGuestFoodOptionSaveAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Validation hook; the base accepts every food option.
        /// </summary>
        protected virtual bool ShouldSaveGuestFoodOption()
        {
            return true;
        }
        #endregion
        #endregion
    }
}
