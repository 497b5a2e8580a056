/*
 * Base view model for pages that show or edit one guest party. SaveGuestPartyCommand runs
 * ShouldSaveGuestParty, then SaveTheGuestParty, then NavigateOnGuestPartySaveAsync, then
 * StoreManager.PushAsync. The default steps update the party in the store, send
 * "GuestParty_list_changed" and pop the page, and subclasses can replace any of them.
 * LoadPageAsync fills DisplayAddress from the primary person, and ShowAddressEditCommand opens the
 * address editor for that same person.
 */
using System;
using System.Windows.Input;
using FormsToolkit;
using Xamarin.Forms;
using MvvmHelpers;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using System.Threading.Tasks;
using ValviRa.Pages.Vendors;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestPartyViewModelBase : ViewModelBase
    {
        protected GuestParty guestParty;
        private bool isNewGuestParty;
        private string displayAddress;
        private ObservableRangeCollection<GuestEvent> guestEvents;

        protected IGuestPartyStore GuestPartyStore
        {
            get { return StoreManager.GuestPartyStore; }
        }

        protected GuestPartyViewModelBase(INavigation navigation = null) : base(navigation)
        {
        }

        public GuestParty GuestParty
        {
            get => guestParty;
            set
            {
                SetProperty(ref guestParty, value);
            }
        }

        public bool IsNewGuestParty
        {
            get { return this.isNewGuestParty; }
            set
            {
                SetProperty(ref this.isNewGuestParty, value);
                // Also raises a change notice for IsGroupSelectionVisible, so anything bound to
                // that name reads it again whenever this flag changes.
                OnPropertyChanged("IsGroupSelectionVisible");
            }
        }

        public string DisplayAddress
        {
            get { return this.displayAddress; }
            set { SetProperty(ref this.displayAddress, value); }
        }

        public ObservableRangeCollection<GuestEvent> GuestEvents
        {
            get { return this.guestEvents; }
            set { SetProperty(ref this.guestEvents, value); }
        }

        private ICommand saveGuestPartyCommand;
        public ICommand SaveGuestPartyCommand
        {
            get
            {
                return this.saveGuestPartyCommand ??
                    (this.saveGuestPartyCommand = new Command(async () => await this.SaveGuestPartyAsync()));
            }
        }

        private async Task SaveGuestPartyAsync()
        {
            // Returns at once while busy; the default save sets IsBusy only around its own store
            // update.
            if (IsBusy)
                return;

            if (this.ShouldSaveGuestParty())
            {
                // save changes to model.
                await SaveTheGuestParty();

                // navigate after saving
                await NavigateOnGuestPartySaveAsync();
                // The remote push runs last, after the page has already navigated away.
                await this.StoreManager.PushAsync();
            }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // GuestParty must be set before loading, and a party with no primary person keeps its
            // previous DisplayAddress. The address is computed only here, so it changes only when
            // the page loads again.
            if (this.GuestParty.PrimaryGuestPerson != null)
            {
                DisplayAddress = AddressFormatter.FormatAddress(this.GuestParty.PrimaryGuestPerson);
            }
        }

        protected virtual async Task SaveTheGuestParty()
        {
            // IsBusy is cleared in finally even when the update throws; a null party skips both
            // the update and the message.
            IsBusy = true;

            try
            {
                if (this.guestParty != null)
                {
                    await GuestPartyStore.UpdateAsync(guestParty);

                    // send a message on save so the guest list can be refreshed without leaving the page
                    MessagingService.Current.SendMessage("GuestParty_list_changed");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual async Task NavigateOnGuestPartySaveAsync()
        {
            // navigate to the previous page
            await NavigationService.TryPopAsync(this.Navigation);
        }

        /// <summary>
        /// By default every save proceeds; the names editor overrides this to require at least one
        /// name.
        /// </summary>
        protected virtual bool ShouldSaveGuestParty()
        {
            return true;
        }

        private ICommand showAddressEditCommand;
        public ICommand ShowAddressEditCommand
        {
            get
            {
                return this.showAddressEditCommand ??
                       (this.showAddressEditCommand = new Command(async () => await this.ShowAddressEditAsync()));
            }
        }

        private async Task ShowAddressEditAsync()
        {
            // Opens the address editor on the primary person of the current party.
            var page = new AddressEditPage { Addressable = this.GuestParty.PrimaryGuestPerson };
            await NavigationService.PushAsync(this.Navigation, page);
        }
    }
}
