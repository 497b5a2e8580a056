/*
 * Edit screen logic for one guest group, built on GuestGroupViewModelBase's save sequence.
 * IsNewGuestGroup selects insert versus update, the page title and cancel icon, and a modal pop
 * versus a normal pop when leaving. This matches how GuestEventViewModelBase opens the page. A
 * blank name blocks saving with an alert. Deleting asks for confirmation through a "question"
 * message and holds IsBusy until the answer. It then removes the group, notifies listeners, pops
 * the page and pushes changes.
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
    public class GuestGroupEditViewModel : GuestGroupViewModelBase
    {
        #region Constructors

        public GuestGroupEditViewModel(INavigation navigation) : base(navigation)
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

        #region Overrides of ViewModelBase
        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            SaveOrNextButtonLabelText = "Done";

            if (IsNewGuestGroup)
            {
                PageTitle = "Add Group";
                NavigationIcon = "cancel_button.png";
            }
            else
            {
                PageTitle = "Group";

                // The event is looked up only to label the remove button; a missing event leaves
                // the text empty.
                var guestEvent = await StoreManager.GuestEventStore.GetItemAsync(GuestGroup.GuestEventId);
                if (guestEvent != null)
                {
                    RemoveButtonText = $"Remove from {guestEvent.Name}";
                }
            }
        }
        #endregion


        #region Overrides of GuestGroupViewModelBase

        /**
         * 
         * Inserts a new Guest Group, updates an existing one
         * */
        protected override async Task SaveTheGuestGroup()
        {
            // Busy guard on top of the base save check; new groups are inserted, existing ones
            // updated, and a null group writes nothing.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (IsNewGuestGroup && GuestGroup != null)
                {
                    await GuestGroupStore.InsertAsync(GuestGroup);
                }
                else if (GuestGroup != null)
                    await GuestGroupStore.UpdateAsync(GuestGroup);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /**
         * Needs to handle dismissing to previous page if it was an existing Guest Group 
         * 
        * */
        protected override async Task NavigateOnGuestGroupSaveAsync()
        {
            // New groups close with a modal pop; existing ones leave the normal stack through
            // DismissPage.
            if (IsNewGuestGroup)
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
        /// Builds a new Command on each read.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await CancelAsync());

        /// <summary>
        /// Cancelling runs the same navigation as a save, so the page closes the same way with
        /// nothing written.
        /// </summary>
        async Task CancelAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await NavigateOnGuestGroupSaveAsync();
        }
        #endregion


        #region Overrides of GuestGroupViewModelBase
        protected override bool ShouldSaveGuestGroup()
        {
            // Null, empty or whitespace-only names are rejected with an alert; valid names fall
            // through to the base rule.
            if(String.IsNullOrWhiteSpace(GuestGroup.Name))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please enter the name of the group.",
                    Cancel = "OK"
                });

                return false;
            }
            return base.ShouldSaveGuestGroup();
        }
        #endregion

        #region RemoveGuestGroupCommand
        /// <summary>
        /// Like CancelCommand, a new Command is created on each access.
        /// </summary>
        public ICommand RemoveGuestGroupCommand => new Command(ShowDeleteConfirmation);

        void ShowDeleteConfirmation()
        {
            if (IsBusy || GuestGroup == null)
                return;
            
            // IsBusy is held from here until OnCompleted runs, so guarded commands do nothing
            // until the user answers, whether the answer confirms or cancels.
            IsBusy = true;
            var question = $"Are you sure you want to delete {GuestGroup.Name}?";

            MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = question,
                Positive = "Delete this Group",
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result)
                    {
                        await DeleteGuestGroupAndPopAsync();
                    }

                    IsBusy = false;
                }
            });
        }

        async Task DeleteGuestGroupAndPopAsync() // Deletes Group from GuestEvent, not the Guest Event itself
        {
            // Removes only the group record, tells listeners the group list changed, closes the
            // page, and pushes to the backend last.
            await StoreManager.GuestGroupStore.RemoveAsync(GuestGroup);
            MessagingService.Current.SendMessage("GuestGroup_list_changed");

            await NavigationService.TryPopAsync(Navigation);

            // Sync with Azure
            await StoreManager.PushAsync();
        }
        #endregion

        #endregion
    }
}
