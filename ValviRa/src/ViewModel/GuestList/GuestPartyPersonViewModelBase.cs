/*
 * Base view model for a page that edits one link record between a guest party and a guest person.
 * SaveGuestPartyPersonCommand runs a fixed sequence: ShouldSaveGuestPartyPerson,
 * SaveTheGuestPartyPerson, a "GuestPartyPerson_list_changed" message,
 * NavigateOnGuestPartyPersonSaveAsync and finally StoreManager.PushAsync. Subclasses change the
 * behaviour by overriding those virtual steps.
 */
using System;
using System.Windows.Input;
using FormsToolkit;
using Xamarin.Forms;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestPartyPersonViewModelBase : ViewModelBase
    {
        protected GuestPartyPerson guestPartyPerson;
        private ICommand saveGuestPartyPersonCommand;

        protected IGuestPartyPersonStore GuestPartyPersonStore
        {
            get { return StoreManager.GuestPartyPersonStore; }
        }

        public GuestPartyPersonViewModelBase(INavigation navigation = null) : base(navigation)
        {
        }

        public GuestPartyPerson GuestPartyPerson
        {
            get => guestPartyPerson;
            set
            {
                SetProperty(ref guestPartyPerson, value);
            }
        }

        public ICommand SaveGuestPartyPersonCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command.
                return this.saveGuestPartyPersonCommand ??
                    (this.saveGuestPartyPersonCommand = new Command(async () => await this.SaveGuestPartyPersonAsync()));
            }
        }

        private async Task SaveGuestPartyPersonAsync()
        {
            // Returns at once while busy; IsBusy itself is set inside SaveTheGuestPartyPerson.
            if (IsBusy)
                return;

            if (this.ShouldSaveGuestPartyPerson())
            {
                // save changes to model.
                await SaveTheGuestPartyPerson();

                // sending a message so the list can be refreshed
                MessagingService.Current.SendMessage("GuestPartyPerson_list_changed");

                // navigate after saving
                await this.NavigateOnGuestPartyPersonSaveAsync();
                // The push to the remote store runs only after the save, the list message and the
                // navigation have completed.
                await StoreManager.PushAsync();
            }
        }

        protected virtual async Task SaveTheGuestPartyPerson()
        {
            // IsBusy stays set for the length of the update and is cleared in finally, even if the
            // store throws; a null record skips the update.
            IsBusy = true;

            try
            {
                if (this.guestPartyPerson != null)
                {
                    await GuestPartyPersonStore.UpdateAsync(guestPartyPerson);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual async Task DismissPage()
        {
            // navigate to the previous page
            await NavigationService.TryPopAsync(this.Navigation);
        }

        /// <summary>
        /// By default nothing happens after a save.
        /// </summary>
        protected virtual Task NavigateOnGuestPartyPersonSaveAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// By default every save proceeds.
        /// </summary>
        protected virtual bool ShouldSaveGuestPartyPerson()
        {
            return true;
        }
    }
}
