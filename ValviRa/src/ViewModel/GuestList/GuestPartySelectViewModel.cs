/*
 * Shows the guest parties that GuestEvent does not yet contain, sorted by name, and adds the ones
 * the user ticks to that event. LoadPageAsync fetches the missing parties into GuestParties and
 * mirrors them into GuestPartiesSorted, which is the list the page binds to and the one the
 * selection is read from. Tapping a party toggles its IsSelectedInList flag on the model. Saving
 * adds each selected party, broadcasts "GuestParty_list_changed", closes the modal page and pushes
 * to the remote store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using FormsToolkit;
using MvvmHelpers;

using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestPartySelectViewModel : GuestEventViewModelBase
    {
        private string headerText;
        private bool isInitialized;
        private bool isLoading;
        private bool noGuestPartiesFound;
        private string noGuestPartiesFoundMessage;

        public GuestPartySelectViewModel(INavigation navigation) : base(navigation)
        {
            this.NavigationIcon = "cancel_button.png";
        }

        public string HeaderText
        {
            get { return this.headerText; }
            set { SetProperty(ref this.headerText, value); }
        }

        /// <summary>
        /// Holds the unsorted load result; only GuestPartiesSorted is exposed to the page.
        /// </summary>
        private ObservableRangeCollection<GuestParty> GuestParties { get; } = new ObservableRangeCollection<GuestParty>();
        public ObservableRangeCollection<GuestParty> GuestPartiesSorted { get; } = new ObservableRangeCollection<GuestParty>();

        private void SortGuestParties()
        {
            // OrderBy keeps the load order for parties with equal names, and ReplaceRange swaps
            // the whole sorted list in one step.
            var sortedParties = GuestParties.OrderBy(x => x.Name);
            this.GuestPartiesSorted.ReplaceRange(sortedParties);
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Guards against overlapping loads. IsBusy is set only by loads that run before the
            // first successful one, so later reloads refresh without it.
            if (isLoading)
                return;

            try
            {
                isLoading = true;

                if (!isInitialized)
                    IsBusy = true;

                // GuestEvent must be set before the page loads, because its name is read here.
                this.HeaderText = "Which guests would you like to add to the " + this.GuestEvent.Name + " event?";

                var guestParties = await this.GuestEvent.GetMissingGuestPartiesAsync();
                this.GuestParties.ReplaceRange(guestParties);
                this.SortGuestParties();

                // A count of zero shows the empty-state message; any other count hides it.
                if (this.GuestParties.Count == 0)
                {
                    this.NoGuestPartiesFoundMessage = "No Guests Found";
                    this.NoGuestPartiesFound = true;
                }
                else
                {
                    this.NoGuestPartiesFound = false;
                }

                this.isInitialized = true;
            }
            catch (Exception ex)
            {
                // Any failure is sent as an "error" message instead of being thrown, and
                // isInitialized stays false.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                // Ends with IsBusy false whichever path was taken, and releases the loading guard.
                IsBusy = true;
                IsBusy = false;
                isLoading = false;
            }

        }

        public bool NoGuestPartiesFound
        {
            get { return this.noGuestPartiesFound; }
            set { SetProperty(ref this.noGuestPartiesFound, value); }
        }

        public string NoGuestPartiesFoundMessage
        {
            get { return this.noGuestPartiesFoundMessage; }
            set { SetProperty(ref this.noGuestPartiesFoundMessage, value); }
        }

        private ICommand saveSelectGuestPartiesCommand;
        public ICommand SaveSelectedGuestPartiesCommand
        {
            get
            {
                return this.saveSelectGuestPartiesCommand ?? (this.saveSelectGuestPartiesCommand = new Command(async () => await this.SaveSelectedGuestPartiesAsync()));
            }
        }

        private async Task SaveSelectedGuestPartiesAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The selection is read from the sorted list, which holds the same party objects
                // as GuestParties.
                var selectedGuestParties = this.GuestPartiesSorted.Where(x => x.IsSelectedInList).ToList();

                // Parties are added one at a time. If one throws, the parties before it stay
                // added, the rest are skipped and the error is reported below.
                foreach (var guestParty in selectedGuestParties)
                {
                    await this.GuestEvent.AddGuestPartyAsync(guestParty);
                }

                // sending a message to load the list
                MessagingService.Current.SendMessage("GuestParty_list_changed");

                // The modal page closes before the remote push, so the push runs after navigation.
                await NavigationService.TryPopModalAsync(this.Navigation);

                await StoreManager.PushAsync();
            }
            catch (Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private ICommand selectGuestPartyCommand;
        public ICommand SelectGuestPartyCommand
        {
            get { return selectGuestPartyCommand ?? (selectGuestPartyCommand = new Command<GuestParty>(this.SelectGuestParty)); }
        }

        private void SelectGuestParty(GuestParty guestParty)
        {
            // Only flips the flag on the party; nothing is saved until
            // SaveSelectedGuestPartiesCommand runs.
            guestParty.IsSelectedInList = !guestParty.IsSelectedInList;
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => await this.CancelAsync()); }
        }

        async Task CancelAsync()
        {
            if (IsBusy)
                return;

            // IsBusy stays set while the modal page is popped, so a second cancel or a save during
            // that time returns at once.
            IsBusy = true;
            await NavigationService.TryPopModalAsync(this.Navigation);
        }
    }
}
