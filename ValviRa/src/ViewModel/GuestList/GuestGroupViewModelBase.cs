/*
 * Shared base for view models that edit one guest group. SaveGuestGroupCommand runs a fixed
 * sequence: ShouldSaveGuestGroup gates the save, SaveTheGuestGroup persists the group, a
 * "GuestGroup_list_changed" message is broadcast, NavigateOnGuestGroupSaveAsync runs, and
 * StoreManager.PushAsync runs last. Subclasses override these hooks. By default a save always
 * proceeds, only updates an existing group, and does not navigate.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestGroupViewModelBase : ViewModelBase
    {
        protected IGuestGroupStore GuestGroupStore => StoreManager.GuestGroupStore;

        protected GuestGroupViewModelBase(INavigation navigation = null) : base(navigation)
        {
        }

        private GuestGroup guestGroup;
        public GuestGroup GuestGroup
        {
            get { return guestGroup; }
            set { SetProperty(ref guestGroup, value); }
        }

        private bool isNewGuestGroup;
        public bool IsNewGuestGroup
        {
            get { return isNewGuestGroup; }
            set { SetProperty(ref isNewGuestGroup, value); }
        }

        private ICommand saveGuestGroupCommand;
        public ICommand SaveGuestGroupCommand
        {
            get { return saveGuestGroupCommand ?? (saveGuestGroupCommand = new Command(async () => { await SaveGuestGroupAsync(); })); }
        }

        private async Task SaveGuestGroupAsync()
        {
            // Ignores the command while a save is already running. IsBusy is set inside
            // SaveTheGuestGroup.
            if (IsBusy)
            {
                return;
            }

            if (ShouldSaveGuestGroup())
            {
                await SaveTheGuestGroup();

                // The change message is sent even when SaveTheGuestGroup skipped the update
                // because GuestGroup was null.
                MessagingService.Current.SendMessage("GuestGroup_list_changed");

                await NavigateOnGuestGroupSaveAsync();
                // The store push happens after navigation, so the page can leave before syncing
                // finishes.
                await StoreManager.PushAsync();
            }
        }

        protected virtual async Task SaveTheGuestGroup()
        {
            IsBusy = true;

            try
            {
                // A null GuestGroup makes the save a no-op.
                if (guestGroup != null)
                {
                    await GuestGroupStore.UpdateAsync(guestGroup);
                }
            }
            finally
            {
                // Resetting IsBusy in finally keeps a failed update from blocking later saves. The
                // exception still reaches the caller.
                IsBusy = false;
            }
        }

        protected async Task DismissPage()
        {
            await NavigationService.TryPopAsync(Navigation);
        }

        protected virtual Task NavigateOnGuestGroupSaveAsync()
        {
            // An already completed task, so by default a save does not navigate.
            return Task.FromResult(0);
        }

        protected virtual bool ShouldSaveGuestGroup()
        {
            return true;
        }
    }
}
