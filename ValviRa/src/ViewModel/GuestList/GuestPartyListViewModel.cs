/*
 * Loads guest parties, either for one event or for all events when no event is set, fills in each
 * party's event, group and primary person, and arranges them into grouped collections for the list
 * view according to the selected tab. LoadPageAsync drives the flow: it fetches the parties,
 * resolves missing details, calls SortGuestParties to fill GuestPartiesGrouped or
 * GuestPartyPersonsByRsvpStatusAndParty, and then sets the empty-list flag. Changing
 * SelectedSegment saves the choice in settings and executes LoadPageCommand. The static add-party
 * helpers show an action sheet through the messaging service and push modal edit or select pages;
 * they need only a navigation object and an optional event, and ShowAddPartyPrompt is public.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Controls;
using ValviRa.DataStore;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using Xamarin.Essentials;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    /// <summary>
    /// GuestEvent comes from the base class: when it is null the view model runs in all-events
    /// mode, otherwise it lists only that event's parties.
    /// </summary>
    public class GuestPartyListViewModel : GuestEventViewModelBase
    {
        private bool showFilterTabs;
        private GuestParty selectedGuestParty;

        /// <summary>
        /// Flat source list, never exposed; it only feeds the grouped collections built in
        /// SortGuestParties.
        /// </summary>
        private ObservableRangeCollection<GuestParty> GuestParties { get; } = new ObservableRangeCollection<GuestParty>();
        public ObservableRangeCollection<Grouping<string, GuestParty>> GuestPartiesGrouped { get; } = new ObservableRangeCollection<Grouping<string, GuestParty>>();
        /// <summary>
        /// Refilled only on the ByRsvpStatus tab, so it can hold stale data on other tabs;
        /// IsByRsvpStatus tells the view which collection is current.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, GuestPartyGrouping>> GuestPartyPersonsByRsvpStatusAndParty { get; } = new ObservableRangeCollection<Grouping<string, GuestPartyGrouping>>();

        private bool isByRsvpStatus;
        private bool isInitialized;
        private bool isLoading;
        /// <summary>
        /// Kept as the enum internally but exposed as an int through SelectedSegment for binding.
        /// </summary>
        GuestPartyListTabs selectedSegment;
        private bool noGuestPartiesFound;
        private string noGuestPartiesFoundMessage;
        private ICommand showRsvpGuestPartyDetailCommand;
        private ICommand showGuestPartyDetailCommand;
        private ICommand addGuestPartyCommand;
        private ICommand showGuestEventDetailCommand;

        public GuestPartyListViewModel(INavigation navigation) : base(navigation)
        {
            // Restores the last tab from settings by casting the stored integer; a value that
            // matches no tab falls to the default case in SortGuestParties, which gives an empty
            // list and the "No Guests Found" message.
            selectedSegment = (GuestPartyListTabs)Settings.GuestPartyListCookie;
        }

        /// <summary>
        /// When set before loading, forces the RSVP tab, hides the filter tabs and appends the
        /// status to the page title.
        /// </summary>
        public GuestPartyRsvpStatus? RsvpStatusFilter { get; set; }

        public bool ShowFilterTabs
        {
            get => showFilterTabs;
            set => SetProperty(ref showFilterTabs, value);
        }

        public GuestParty SelectedGuestParty
        {
            get => selectedGuestParty;
            set => SetProperty(ref selectedGuestParty, value);
        }

        public bool IsByRsvpStatus
        {
            get => isByRsvpStatus;
            set => SetProperty(ref isByRsvpStatus, value);
        }

        /// <summary>
        /// Without an event, parties are always grouped by event and selectedSegment is ignored. On
        /// the ByRsvpStatus tab sortedGuestParties stays null, so GuestPartiesGrouped keeps its
        /// previous contents and only the RSVP collection is replaced.
        /// </summary>
        private async Task SortGuestParties()
        {
            IEnumerable<Grouping<string, GuestParty>> sortedGuestParties = null;
            if (GuestEvent is null)
            {
                sortedGuestParties = GuestParties.GroupByEvent();
                GuestPartiesGrouped.ReplaceRange(sortedGuestParties);
            }
            else
            {
                switch (selectedSegment)
                {
                    case GuestPartyListTabs.ByName:
                        IsByRsvpStatus = false;
                        sortedGuestParties = GuestParties.OrderByName();
                        break;
                    case GuestPartyListTabs.ByGroup:
                        IsByRsvpStatus = false;
                        sortedGuestParties = GuestParties.GroupByGroup();
                        break;
                    case GuestPartyListTabs.ByRsvpStatus:
                        IsByRsvpStatus = true;
                        // The RSVP grouping is fetched from the event rather than built from
                        // GuestParties, and RsvpStatusFilter is passed on even when null.
                        var partiesGroupedByRsvpStatusList = await GuestEvent.GetPartiesByRsvpStatusAsync(RsvpStatusFilter);
                        GuestPartyPersonsByRsvpStatusAndParty.ReplaceRange(partiesGroupedByRsvpStatusList);
                        break;
                    default:
                        sortedGuestParties = new List<Grouping<string, GuestParty>>();
                        break;
                }

                if (sortedGuestParties is not null)
                {
                    GuestPartiesGrouped.ReplaceRange(sortedGuestParties);
                }
            }
        }

        /// <summary>
        /// A call made while another load is running returns at once instead of waiting. The busy
        /// indicator is raised only before the first successful load, so later refreshes update the
        /// list without it.
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
            if (isLoading)
            {
                return;
            }

            try
            {
                isLoading = true;
                if (!isInitialized)
                {
                    IsBusy = true;
                }

                if (GuestEvent is null)
                {
                    GuestParties.ReplaceRange(await StoreManager.GuestPartyStore.GetItemsAsync());
                    PageTitle = "All Guests";
                    // Sorting ignores this in all-events mode, but the empty check below reads it;
                    // forcing ByName makes that check test GuestPartiesGrouped even when the saved
                    // tab was ByRsvpStatus.
                    selectedSegment = GuestPartyListTabs.ByName;
                    ShowFilterTabs = true;
                }
                else
                {
                    GuestParties.ReplaceRange(await StoreManager.GuestPartyStore.GetItemsForGuestEventAsync(GuestEvent));
                    PageTitle = "Guests";
                    if (RsvpStatusFilter.HasValue)
                    {
                        ShowFilterTabs = false;
                        selectedSegment = GuestPartyListTabs.ByRsvpStatus;
                        // The field is assigned directly instead of through the SelectedSegment
                        // setter, which would rerun the load and overwrite the saved tab, so the
                        // change notification is raised by hand.
                        OnPropertyChanged("SelectedSegment");
                        // For example, a filtered load gives a title of "Guests - " followed by
                        // the status's friendly string.
                        PageTitle += " - " + RsvpStatusFilter?.ToFriendlyString();
                    }
                    else
                    {
                        ShowFilterTabs = true;
                    }
                }

                // Each party is completed in turn with awaited calls, and only properties that are
                // still null are fetched.
                foreach (var guestParty in GuestParties)
                {
                    // Fetch the details we need
                    if (guestParty.GuestEvent is null)
                    {
                        guestParty.GuestEvent = await guestParty.GetGuestEventAsync();
                    }

                    if (guestParty.GuestGroup is null)
                    {
                        guestParty.GuestGroup = await guestParty.GetGuestGroupAsync();
                    }

                    if (guestParty.PrimaryGuestPerson is null)
                    {
                        guestParty.PrimaryGuestPerson = await StoreManager.GuestPersonStore.GetItemAsync(guestParty.PrimaryGuestPersonId);
                    }
                }

                await SortGuestParties();

                // The check reads whichever collection the current tab fills. For example, on the
                // ByGroup tab with no parties GuestPartiesGrouped is empty, so the message is
                // shown; on the RSVP tab only the RSVP collection counts.
                if ((GuestPartiesGrouped.Count == 0 && (selectedSegment != GuestPartyListTabs.ByRsvpStatus)) ||
                    ((GuestPartyPersonsByRsvpStatusAndParty.Count == 0 && selectedSegment == GuestPartyListTabs.ByRsvpStatus)))
                {
                    NoGuestPartiesFoundMessage = "No Guests Found";
                    NoGuestPartiesFound = true;
                }
                else
                {
                    NoGuestPartiesFound = false;
                }

                // Set only when the whole load succeeds, so after a failed first load the next
                // attempt shows the busy indicator again.
                isInitialized = true;
            }
            catch (Exception ex)
            {
                // Errors are sent as an "error" message instead of being thrown, and the finally
                // block still clears the loading flag.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                // Setting true before false turns the final assignment into a change even when
                // nothing was busy, so bound views that react to IsBusy changes, such as a refresh
                // indicator, are told that loading ended.
                IsBusy = true;
                IsBusy = false;
                isLoading = false;
            }
        }

        /// <summary>
        /// Only a real change updates the field, runs the command and saves the tab; the field is
        /// set before the command runs, so the reload sorts by the new tab.
        /// </summary>
        public int SelectedSegment
        {
            get => (int)selectedSegment;
            set
            {
                if (value != (int)selectedSegment)
                {
                    SetProperty(ref selectedSegment, (GuestPartyListTabs)value);
                    LoadPageCommand?.Execute(false);
                    Settings.GuestPartyListCookie = value;
                }
            }
        }

        public bool NoGuestPartiesFound
        {
            get => noGuestPartiesFound;
            set => SetProperty(ref noGuestPartiesFound, value);
        }

        public string NoGuestPartiesFoundMessage
        {
            get => noGuestPartiesFoundMessage;
            set => SetProperty(ref noGuestPartiesFoundMessage, value);
        }

        public ICommand ShowRsvpGuestPartyDetailCommand
        {
            // Items in the RSVP list arrive as a grouping whose Key is the party, so the key is
            // what gets opened.
            get => showRsvpGuestPartyDetailCommand ?? (showRsvpGuestPartyDetailCommand = new Command<Grouping<GuestParty, GuestPartyPerson>>(async (grouping) =>
            {
                await ShowGuestPartyDetailAsync(grouping.Key);
            }));
        }

        public ICommand ShowGuestPartyDetailCommand
        {
            get => showGuestPartyDetailCommand ?? (showGuestPartyDetailCommand = new Command<GuestParty>(async (guestParty) =>
            {
                await ShowGuestPartyDetailAsync(guestParty);
            }));
        }

        /// <summary>
        /// The selection is cleared after the push completes so the same row can be tapped again; a
        /// null party still sets SelectedGuestParty to null and does nothing else.
        /// </summary>
        async Task ShowGuestPartyDetailAsync(GuestParty guestParty)
        {
            SelectedGuestParty = guestParty;
            if (guestParty is not null)
            {
                // Assigns this page's event; in the all-events view, where it is null, the party keeps its own.
                guestParty.GuestEvent = GuestEvent ?? guestParty.GuestEvent;

                var guestPartyEditPage = new GuestPartyEditPage { GuestParty = guestParty };
                await NavigationService.PushAsync(Navigation, guestPartyEditPage, true);

                SelectedGuestParty = null;
            }
        }

        /// <summary>
        /// Opens a modal editor for a fresh event flagged as new.
        /// </summary>
        private static async Task AddNewGuestEvent(INavigation Navigation)
        {
            // show add event prompt
            var guestEvent = new GuestEvent();
            var nav = new WHNavigationPage(new GuestEventEditPage
            {
                GuestEvent = guestEvent,
                IsNewGuestEvent = true,
            });
            await NavigationService.PushModalAsync(Navigation, nav, true);
        }

        public ICommand AddGuestPartyCommand
        {
            get => addGuestPartyCommand ?? (addGuestPartyCommand = new Command(async () =>
            {
                await ShowGuestPartyListAddPartyPrompt();
            }));
        }

        /// <summary>
        /// When no events are stored at all, the user is sent to create an event instead of being
        /// offered the guest choices.
        /// </summary>
        async Task ShowGuestPartyListAddPartyPrompt()
        {
            var guestEvents = await StoreManager.GuestEventStore.GetItemsAsync();
            if (!guestEvents.Any())
            {
                await AddNewGuestEvent(Navigation);
                return;
            }

            // In all-events mode GuestEvent is null here, so "Add existing guest" is never
            // offered.
            await ShowAddPartyPrompt(Navigation, GuestEvent);
        }

        public static async Task ShowAddPartyPrompt(INavigation navigation, GuestEvent guestEvent = null)
        {
            var actionSheetTitle = "";
            // Choices are matched later by their exact text, so these labels must stay in step
            // with the comparisons in OnCompleted. "Add existing guest" is inserted at index 1,
            // between the other two, only when the event reports missing parties.
            var items = new List<string> { "Add new guest manually", "Add new guest from Contacts" };
            if (guestEvent is not null)
            {
                var missing = await guestEvent.GetMissingGuestPartiesAsync();
                if (missing.Any())
                {
                    items.Insert(1, "Add existing guest");
                }
            }

            MessagingService.Current.SendMessage(
                "choice",
                new MessagingServiceChoice
                {
                    Title = actionSheetTitle,
                    Items = items.ToArray(),
                    Cancel = "Cancel",
                    OnCompleted = async (result) =>
                    {
                        // A null result ends the callback; "Cancel" or any other text matches no
                        // branch and also does nothing.
                        if (result is null)
                        {
                            return;
                        }

                        if (string.Equals(result, "Add new guest manually"))
                        {
                            await AddNewGuestParty(navigation, guestEvent);
                        }
                        else if (string.Equals(result, "Add existing guest"))
                        {
                            await SelectPartiesForEvent(navigation, guestEvent);
                        }
                        else if (string.Equals(result, "Add new guest from Contacts"))
                        {
                            await AddFromContacts(navigation, guestEvent);
                        }
                    }
                });
        }

        private static async Task AddFromContacts(INavigation navigation, GuestEvent guestEvent)
        {
            // Permission is requested only when the current status is not granted; if the user
            // denies it, no editor is opened and nothing is reported.
            var status = await Permissions.CheckStatusAsync<Permissions.ContactsRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.ContactsRead>();
            }

            if (status == PermissionStatus.Granted)
            {
                await AddNewGuestParty(navigation, guestEvent, true);
            }
        }

        private static async Task SelectPartiesForEvent(INavigation navigation, GuestEvent guestEvent)
        {
            var partySelectPage = new GuestPartySelectPage { GuestEvent = guestEvent };
            var nav = new WHNavigationPage(partySelectPage);
            await NavigationService.PushModalAsync(navigation, nav, true);
        }

        private static async Task AddNewGuestParty(INavigation navigation, GuestEvent guestEvent, bool isImportingFromContacts = false)
        {
            // The null-conditional leaves GuestEventId null when the party is started without an
            // event.
            var guestParty = new GuestParty { GuestEvent = guestEvent, GuestEventId = guestEvent?.Id };
            var nav = new WHNavigationPage(new GuestPartyEditPage
            {
                GuestParty = guestParty,
                IsNewGuestParty = true,
                IsImportingFromContacts = isImportingFromContacts,
            });
            await NavigationService.PushModalAsync(navigation, nav, true);
        }

        public ICommand ShowGuestEventDetailCommand
        {
            get => showGuestEventDetailCommand ?? (showGuestEventDetailCommand = new Command(async () =>
            {
                await ShowGuestEventDetailAsync();
            }));
        }

        /// <summary>
        /// In all-events mode GuestEvent is null and the detail page receives null.
        /// </summary>
        async Task ShowGuestEventDetailAsync()
        {
            var guestEventDetailPage = new GuestEventDetailPage { GuestEvent = GuestEvent };
            await NavigationService.PushAsync(Navigation, guestEventDetailPage, true);
        }
    }
}
