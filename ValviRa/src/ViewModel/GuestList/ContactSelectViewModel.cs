/*
 * Lets the user pick one contact as the primary guest of a guest party. LoadPageAsync fetches
 * contacts from the registered IContactService into Contacts, then copies them into
 * ContactsSorted, ordered by last name, for display. SelectContactCommand moves the
 * IsSelectedInList flag to the tapped contact. DoneButtonCommand writes that contact onto
 * GuestParty and opens the party names editor. Loading and cancelling both return early while
 * IsBusy is set.
 */
using FormsToolkit;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using Xamarin.Essentials;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class ContactSelectViewModel : GuestPartyViewModelBase
    {
        private GuestPerson selectedContact = null;
        public GuestPerson SelectedContact { get => selectedContact; set => SetProperty(ref selectedContact, value); }

        /// <summary>
        /// Unsorted source list that only SortContacts reads; ContactsSorted is the public copy
        /// that gets rebuilt from it.
        /// </summary>
        private MvvmHelpers.ObservableRangeCollection<GuestPerson> Contacts { get; } = new MvvmHelpers.ObservableRangeCollection<GuestPerson>();
        public MvvmHelpers.ObservableRangeCollection<GuestPerson> ContactsSorted { get; } = new MvvmHelpers.ObservableRangeCollection<GuestPerson>();

        public ContactSelectViewModel(INavigation navigation) : base(navigation) { }

        private void SortContacts()
        {
            // ReplaceRange swaps the whole contents in one call. Contacts with equal LastName keep
            // their fetched order because OrderBy is stable.
            this.ContactsSorted.ReplaceRange(Contacts.OrderBy(x => x.LastName));
        }

        private ICommand selectContactCommand;
        public ICommand SelectContactCommand
        {
            get
            {
                return selectContactCommand ?? (selectContactCommand = new Command<GuestPerson>(SelectContact));
            }
        }

        private void SelectContact(GuestPerson guestPerson)
        {
            // Clears the flag on the previous pick first, so this command leaves at most one
            // contact flagged. The field is assigned directly, so no change notification for
            // SelectedContact is raised here.
            if (selectedContact != null)
                selectedContact.IsSelectedInList = false;
            selectedContact = guestPerson;
            selectedContact.IsSelectedInList = true;
        }

        ICommand doneButtonCommand;
        public ICommand DoneButtonCommand => doneButtonCommand ?? (doneButtonCommand = new Command(async () => await UseSelectedContact()));
        async Task UseSelectedContact()
        {
            // Without a selection, the Done tap does nothing.
            if (SelectedContact != null)
            {
                IsBusy = true;
                GuestParty.PrimaryGuestPerson = SelectedContact;
                // Sets both the contact object and its Id on GuestParty before the editor page
                // receives that same GuestParty instance.
                GuestParty.PrimaryGuestPersonId = SelectedContact.Id;

                await Navigation.PushAsync(new GuestPartyNamesEditPage
                {
                    GuestParty = GuestParty,
                    IsNewGuestParty = true,
                    ShowPartySizeOptions = true,
                    GuestEvents = GuestEvents
                });

                // After the push the new page is on top, so Count - 2 is the page beneath it. With
                // stack [root, picker, editor] (count 3), index 1 is removed and Back from the
                // editor skips it. With two or fewer pages nothing is removed.
                if (Navigation.NavigationStack.Count > 2)
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);

                IsBusy = false;
            }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Returns before the base load when a load or cancel already holds IsBusy.
            if (IsBusy)
                return;

            await base.LoadPageAsync(sync);
            try
            {
                IsBusy = true;
                var contacts = await DependencyService.Get<Services.IContactService>().GetContactListAsync(null);
                Contacts.ReplaceRange(contacts);
                SortContacts();
            }
            catch (Exception ex)
            {
                // Failures are sent as an "error" message rather than rethrown, and the finally
                // block still clears IsBusy.
                MessagingService.Current.SendMessage<Exception>("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand CancelCommand => new Command(async () => await CancelAsync());
        async Task CancelAsync()
        {
            // Ignores repeated cancel taps. IsBusy is not reset afterwards.
            if (IsBusy)
                return;

            IsBusy = true;
            await NavigationService.TryPopModalAsync(Navigation, true);
        }
    }
}
