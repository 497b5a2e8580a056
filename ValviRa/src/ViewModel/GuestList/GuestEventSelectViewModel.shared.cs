/*
 * Lets the user pick which events a guest party belongs to: either adding an existing party to
 * more events or creating a new party. Loading fills the inherited GuestEvents list once and
 * copies it, ordered by start date, into GuestEventsSorted, which the view binds to. The select
 * command toggles each event's IsSelectedInList flag, and the save command reads those flags from
 * GuestEventsSorted. Saving then either calls AddGuestPartyAsync for each selected event, or
 * writes the persons, one party record per event and the linking rows, before closing the page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using MvvmHelpers;

using FormsToolkit;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Helpers;
using ValviRa.Pages.GuestList;
using ValviRa.DataStore.Abstractions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestEventSelectViewModel : GuestPartyViewModelBase
    {
        #region Constructors
        public GuestEventSelectViewModel(INavigation navigation) : base(navigation)
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds the bound list from GuestEvents in ascending StartDate order; the save path
        /// reads selections only from this sorted copy.
        /// </summary>
        void SortGuestEvents()
        {
            var sorted = GuestEvents.OrderBy(x => x.StartDate);
            GuestEventsSorted.ReplaceRange(sorted);
        }
        #endregion

        #region Fields
        bool isAddingPartyToOtherEvents;
        #endregion

        #region Properties
        public ObservableRangeCollection<GuestEvent> GuestEventsSorted { get; } = new ObservableRangeCollection<GuestEvent>();

        /// <summary>
        /// Chooses the save branch and the header wording, so it has to be set before LoadPageAsync
        /// runs.
        /// </summary>
        public bool IsAddingPartyToOtherEvents { get { return isAddingPartyToOtherEvents; } set { SetProperty(ref isAddingPartyToOtherEvents, value); } }

        string headerText;
        public string HeaderText { get { return headerText; } set { SetProperty(ref headerText, value); } }

        /// <summary>
        /// isInitialized limits the busy indicator to the first load; isLoading stops a second load
        /// from starting while one is still running.
        /// </summary>
        bool isInitialized;
        bool isLoading;
        #endregion

        #region Overrides of ViewModelBase
        public override async Task LoadPageAsync(bool sync = false)
        {
            if (isLoading)
                return;
            
            try
            {
                isLoading = true;
                // Later reloads leave IsBusy alone here.
                if (!isInitialized) IsBusy = true;

                HeaderText = IsAddingPartyToOtherEvents ? $"Which events would you like to add {GuestParty.Name} to?" : "Which events are they invited to?";

                // The store is queried only while the list is empty, so once events are loaded the
                // sync flag has no effect on later calls.
                if (!GuestEvents.Any())
                    GuestEvents.ReplaceRange(await StoreManager.GuestEventStore.GetItemsAsync(sync));

                SortGuestEvents();

                // An empty result shows the "No Events Found" message instead of an empty list.
                if (GuestEvents.Count == 0)
                {
                    NoGuestEventsFoundMessage = "No Events Found";
                    NoGuestEventsFound = true;
                }
                else
                {
                    NoGuestEventsFound = false;
                }

                isInitialized = true;
            }
            catch (Exception ex)
            {
                // Failures are reported through the "error" message rather than thrown, and the
                // finally block still clears the loading flag.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = true;
                IsBusy = false;

                isLoading = false;
            }
        }
        #endregion

        #region Bindings
        bool noGuestEventsFound;
        public bool NoGuestEventsFound { get { return noGuestEventsFound; } set { SetProperty(ref noGuestEventsFound, value); } }

        string noGuestEventsFoundMessage;
        public string NoGuestEventsFoundMessage { get { return noGuestEventsFoundMessage; } set { SetProperty(ref noGuestEventsFoundMessage, value); } }

        ICommand saveSelectGuestEventCommand;
        public ICommand SaveSelectedGuestEventCommand => saveSelectGuestEventCommand ?? (saveSelectGuestEventCommand = new Command(async () => await SaveSelectedGuestEventAsync()));

        /// <summary>
        /// Returns while busy, then requires at least one selected event before taking one of two
        /// paths; when the party is neither being added elsewhere nor new, or GuestParty is null,
        /// nothing is saved.
        /// </summary>
        async Task SaveSelectedGuestEventAsync()
        {
            if (IsBusy)
                return;

            // Snapshot of the events whose IsSelectedInList flag is on at the moment of saving.
            var selectedGuestEvents = GuestEventsSorted.Where(x => x.IsSelectedInList).ToList();

            if (!selectedGuestEvents.Any())
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = "Please select one or more events.",
                    Cancel = "OK"
                });
                return;
            }

            // Existing party: each selected event adds it through AddGuestPartyAsync, listeners
            // are told the party list changed, the page pops, and the push to the backend runs
            // only after navigation.
            if (IsAddingPartyToOtherEvents)
            {
                IsBusy = true;

                try
                {
                    foreach (var e in selectedGuestEvents)
                    {
                        await e.AddGuestPartyAsync(GuestParty);
                    }

                    MessagingService.Current.SendMessage("GuestParty_list_changed");

                    await NavigationService.TryPopAsync(Navigation);

                    // Sync with Azure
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
            else if(IsNewGuestParty && GuestParty != null)
            {
                IsBusy = true;

                // Orders the persons as primary guest first, then the plus-one if present, then
                // the additional guests; each person is stored once however many events are
                // chosen.
                var persons = new List<GuestPerson> (GuestParty.AdditionalGuestPersons);
                if (GuestParty.PlusOnePerson != null)
                    persons.Insert(0, GuestParty.PlusOnePerson);
                persons.Insert(0, GuestParty.PrimaryGuestPerson);
                
                foreach (var person in persons)
                {
                    await StoreManager.GuestPersonStore.InsertAsync(person);
                }

                foreach (var e in selectedGuestEvents)
                {
                    // Each selected event gets its own party record with a fresh upper-case GUID
                    // id, and every person is linked to that id. Example: two events and a party
                    // of primary, plus-one and one additional guest give three person inserts, two
                    // party inserts and six GuestPartyPerson inserts.
                    GuestParty.Id = Guid.NewGuid().ToString().ToUpper();
                    GuestParty.GuestEventId = e.Id;
                    await GuestPartyStore.InsertAsync(GuestParty);

                    foreach (var person in persons)
                    {

                        var gpp = new GuestPartyPerson
                        {
                            GuestPersonId = person.Id,
                            GuestPartyId = GuestParty.Id
                        };
                        await StoreManager.GuestPartyPersonStore.InsertAsync(gpp);
                    }
                }

                IsBusy = false;
                // The new-party flow is left with a modal pop rather than a normal one.
                await NavigationService.TryPopModalAsync(Navigation);
            }
        }

        ICommand selectGuestEventCommand;
        public ICommand SelectGuestEventCommand => selectGuestEventCommand ?? (selectGuestEventCommand = new Command<GuestEvent>(SelectGuestEvent));

        /**
         * SelectGuestEvent
         * 
         *  Purpose: Toggles selected state of the selected GuestEvent
         */
        void SelectGuestEvent(GuestEvent guestEvent)
        {
            // Only flips the flag; nothing is stored until the save command runs.
            guestEvent.IsSelectedInList = !guestEvent.IsSelectedInList;
        }
        #endregion
    }
}
