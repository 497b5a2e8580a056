/*
 * Edit screen logic for one food option, built on GuestFoodOptionViewModelBase's save sequence.
 * IsNewGuestFoodOption drives most choices: insert versus update, the page title and icon, and
 * whether leaving is a modal pop or a normal pop. Saving is refused when the name is blank.
 * Removal asks for confirmation through a "question" message and keeps IsBusy set until the answer
 * arrives. It then deletes the option, notifies listeners, pops the page and pushes changes.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;

using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Pages.GuestList;
using ValviRa.Controls;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestFoodOptionEditViewModel : GuestFoodOptionViewModelBase
    {
        #region Constructors

        public GuestFoodOptionEditViewModel(INavigation navigation) : base(navigation)
        {
        }
        #endregion

        #region Fields
        string navigationIcon;

        string pageTitle = "";
        string saveOrNextButtonLabelText = "";
        string removeButtonText = "";
        #endregion

        #region Properties
        public string NavigationIcon { get { return navigationIcon; } set { SetProperty(ref navigationIcon, value); } }
        #endregion

        #region Overrides of GuestFoodOptionViewModelBase

        /**
         *    Inserts a new Guest Food Option, updates an existing one
         * */
        protected override async Task SaveTheGuestFoodOption()
        {
            // Adds its own busy guard on top of the one in the base save method; new options are
            // inserted, existing ones updated, and a null option writes nothing.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (IsNewGuestFoodOption && GuestFoodOption != null)
                {
                    await GuestFoodOptionStore.InsertAsync(GuestFoodOption);
                }
                else if (GuestFoodOption != null)
                    await GuestFoodOptionStore.UpdateAsync(GuestFoodOption);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /**
         *    Needs to handle dismissing to previous page if it was an existing Guest Food Option 
         * */
        protected override async Task NavigateOnGuestFoodOptionSaveAsync()
        {
            // New options close with a modal pop; existing ones are popped from the normal stack
            // through DismissPage.
            if (IsNewGuestFoodOption)
            {
                await NavigationService.TryPopModalAsync(Navigation);
            }
            else
            {
                await DismissPage();
            }
        }

        #endregion

        #region Bindings

        #region SaveOrNextButtonLabelText
        public string PageTitle { get { return pageTitle; } set { SetProperty(ref pageTitle, value); } }
        public string SaveOrNextButtonLabelText { get { return saveOrNextButtonLabelText; } set { SetProperty(ref saveOrNextButtonLabelText, value); } }
        public string RemoveButtonText { get { return removeButtonText; } set { SetProperty(ref removeButtonText, value); } }
        #endregion

        #region CancelCommand
        /// <summary>
        /// A fresh Command is built on every read, unlike the cached commands in the base classes.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await CancelAsync());

        /// <summary>
        /// Cancel reuses the save navigation, so the page closes the same way without anything
        /// being written.
        /// </summary>
        async Task CancelAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await NavigateOnGuestFoodOptionSaveAsync();
        }
        #endregion

        #region Overrides of GuestFoodOptionViewModelBase
        protected override bool ShouldSaveGuestFoodOption()
        {
            // A null, empty or whitespace-only name shows an alert and blocks the save; otherwise
            // the base rule applies.
            if(String.IsNullOrWhiteSpace(GuestFoodOption.Name))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please enter the name of the food option.",
                    Cancel = "OK"
                });

                return false;
            }
            return base.ShouldSaveGuestFoodOption();
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            SaveOrNextButtonLabelText = "Done";

            // The add flow gets its own title and a cancel icon.
            if (IsNewGuestFoodOption)
            {
                PageTitle = "Add Food Option";
                NavigationIcon = "cancel_button.png";
            }
            else
            {
                PageTitle = "Food Option";
                
                // The event is looked up only to name it on the remove button; if the lookup
                // returns null, the button text stays empty.
                var guestEvent = await StoreManager.GuestEventStore.GetItemAsync(GuestFoodOption.GuestEventId);
                if (guestEvent != null)
                {
                    RemoveButtonText = $"Remove from {guestEvent.Name}";
                }
                
            }
        }
        #endregion

        #region RemoveGuestFoodOptionCommand
        public ICommand RemoveGuestFoodOptionCommand => new Command(ShowDeleteConfirmation);

        void ShowDeleteConfirmation()
        {
            // Ignored while busy or when no option is loaded.
            if (IsBusy || GuestFoodOption == null)
                return;
            
            // IsBusy stays set while the question is open and is cleared in OnCompleted, whichever
            // answer is given.
            IsBusy = true;
            var question = $"Are you sure you want to delete {GuestFoodOption.Name}?";

            MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = question,
                Positive = "Delete this Food Option",
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result)
                    {
                        await DeleteGuestFoodOptionAndPopAsync();
                    }

                    IsBusy = false;
                }
            });
        }

        async Task DeleteGuestFoodOptionAndPopAsync() // Deletes Food Option from GuestEvent, not the Guest Event itself
        {
            // The option is removed and listeners notified before the page closes, and the push to
            // the backend runs last.
            await StoreManager.GuestFoodOptionStore.RemoveAsync(GuestFoodOption);
            MessagingService.Current.SendMessage("GuestFoodOption_list_changed");

            await NavigationService.TryPopAsync(Navigation);

            // Sync with Azure
            await StoreManager.PushAsync();
        }
        #endregion
        #endregion
    }
}
