/*
 * Backs the edit screen for one guest party within an event. LoadPageAsync loads events and food
 * options when GuestEvents is still null. A new party gets a fresh primary person and is sent to
 * the names page. An existing party has its persons loaded once per instance, then its person
 * list, remove label and missing events are refreshed on every load. After that it builds the
 * names text and group label. Commands toggle the invitation and thank-you flags and persist them
 * through SaveTheGuestParty. Other commands open the names, contacts, group, event and date
 * sub-pages, or remove the party after a confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestPartyEditViewModel : GuestPartyViewModelBase
    {
        /// <summary>
        /// Starts with one empty string, so a blank choice comes before the option names that
        /// LoadPageAsync appends.
        /// </summary>
        public ObservableCollection<string> FoodOptions { get; } = new ObservableCollection<string>{""};

        private ObservableRangeCollection<GuestEvent> PotentialGuestEvents { get; } = new ObservableRangeCollection<GuestEvent>();

        private List<string> statuses = null;
        /// <summary>
        /// Created on first read, with the three labels in this fixed order.
        /// </summary>
        public List<string> RsvpStatuses => statuses ?? (statuses = new List<string> { "Has not responded", "Attending", "Declined" });

        private List<GuestFoodOption> GuestFoodOptions { get; set; }

        /// <summary>
        /// Guards the one-time load of an existing party's persons. It is never reset on this
        /// instance.
        /// </summary>
        private bool isInitialized;

        private GuestEvent guestEvent;
        public GuestEvent GuestEvent
        {
            get { return guestEvent; }
            set
            {
                SetProperty(ref guestEvent, value);
                // IsGroupSelectionVisible depends on GuestEvent, so its change is announced here
                // as well.
                OnPropertyChanged(nameof(IsGroupSelectionVisible));
            }
        }

        private bool isImportingFromContacts;
        public bool IsImportingFromContacts
        {
            get { return isImportingFromContacts; }
            set { SetProperty(ref isImportingFromContacts, value); }
        }

        private ObservableRangeCollection<GuestPerson> guestPersons = new ObservableRangeCollection<GuestPerson>();
        public ObservableRangeCollection<GuestPerson> GuestPersons
        {
            get { return guestPersons; }
            set { SetProperty(ref guestPersons, value); }
        }


        public bool IsGroupSelectionVisible => GuestEvent != null;

        private string pageTitle = "";
        public string PageTitle
        {
            get { return pageTitle; }
            set { SetProperty(ref pageTitle, value); }
        }

        private string displayNames = "";
        public string DisplayNames
        {
            get { return displayNames; }
            set { SetProperty(ref displayNames, value); }
        }

        private string groupDisplayName = "";
        public string GroupDisplayName
        {
            get { return groupDisplayName; }
            set { SetProperty(ref groupDisplayName, value); }
        }

        private string saveOrNextButtonLabelText = "";
        public string SaveOrNextButtonLabelText
        {
            get { return saveOrNextButtonLabelText; }
            set { SetProperty(ref saveOrNextButtonLabelText, value); }
        }

        private string removeButtonText = "";
        public string RemoveButtonText
        {
            get { return removeButtonText; }
            set { SetProperty(ref removeButtonText, value); }
        }

        private bool isOtherEventsButtonVisible;
        public bool IsOtherEventsButtonVisible
        {
            get { return isOtherEventsButtonVisible; }
            set { SetProperty(ref isOtherEventsButtonVisible, value); }
        }

        public GuestPartyEditViewModel(INavigation navigation) : base(navigation)
        {
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            PageTitle = "Edit Guests";
            SaveOrNextButtonLabelText = "Done";

            // If GuestEvents was already supplied, this block is skipped, and GuestEvent and
            // GuestFoodOptions keep whatever values they already had.
            if (GuestEvents == null)
            {
                var events = await StoreManager.GuestEventStore.GetItemsAsync();
                GuestEvents = new ObservableRangeCollection<GuestEvent>(events.SortByDate());
                // GuestEvent becomes null when no loaded event has the party's GuestEventId.
                GuestEvent = GuestEvents.FirstOrDefault(x => x.Id == GuestParty.GuestEventId);

                GuestFoodOptions = await StoreManager.GuestFoodOptionStore.GetItemsForGuestEventAsync(GuestEvent);
                foreach (var foodOption in GuestFoodOptions)
                {
                    FoodOptions.Add(foodOption.Name);
                }
            }

            if (IsNewGuestParty)
            {
                // The first load of a new party creates its primary person and opens the names
                // page with party-size options.
                if (GuestParty.PrimaryGuestPersonId == null)
                {
                    GuestParty.PrimaryGuestPerson = new GuestPerson();
                    GuestParty.PrimaryGuestPersonId = GuestParty.PrimaryGuestPerson.Id;

                    await ShowGuestNamesEditPageAsync(showPartySizeOptions: true);

                    // Preselects the party's event. If no event matched but exactly one event
                    // exists, that event is chosen.
                    if (GuestEvent != null)
                    {
                        GuestEvent.IsSelectedInList = true;
                    }
                    else if (GuestEvents.Count == 1)
                    {
                        GuestEvent = GuestEvents.First();
                        GuestEvent.IsSelectedInList = true;
                    }
                }
                else
                {
                    // Once the branch above has stored a primary id, later loads of a new party
                    // take this path and close the modal.
                    await NavigationService.TryPopModalAsync(Navigation);
                }
            }
            else if (!IsNewGuestParty && !isInitialized)
            {
                // Runs once per instance: it fetches the primary person and that person's link
                // record for this party, then attaches the shared food-option list.
                GuestParty.PrimaryGuestPerson = await StoreManager.GuestPersonStore.GetItemAsync(GuestParty.PrimaryGuestPersonId);
                GuestParty.PrimaryGuestPerson.CurrentGuestPartyPerson = await GuestParty.PrimaryGuestPerson.GetGuestPartyPersonForPartyAsync(GuestParty);

                GuestParty.PrimaryGuestPerson.CurrentGuestPartyPerson.GuestFoodOptions = GuestFoodOptions;

                GuestParty.AdditionalGuestPersons = await GuestParty.GetAdditionalGuestPersonsAsync();

                isInitialized = true;
            }

            if (!IsNewGuestParty)
            {
                // Runs on every load of an existing party. Each person gets the same food-option
                // list and a reference back to this party.
                GuestPersons.ReplaceRange(await GuestParty.GetGuestPersonsAsync());

                foreach (var record in GuestPersons)
                {
                    record.CurrentGuestPartyPerson.GuestFoodOptions = GuestFoodOptions;
                    record.GuestParty = GuestParty;
                }

                // An event named "Gala" gives "Remove from Gala". With no event, the generic label
                // is used.
                RemoveButtonText = GuestEvent == null ? "Remove these guests" : $"Remove from {GuestEvent.Name}";

                PotentialGuestEvents.ReplaceRange(await GuestParty.GetMissingGuestEventsAsync());
                // The button appears only when the party is missing from at least one event.
                IsOtherEventsButtonVisible = PotentialGuestEvents.Any();
            }

            SetDisplayName(GuestParty);

            if (GuestParty.GuestGroupId == null)
            {
                GroupDisplayName = "Select group...";
            }
            else
            {
                var guestGroup = await StoreManager.GuestGroupStore.GetItemAsync(GuestParty.GuestGroupId);
                // If the group is not found, the label becomes null instead of the placeholder.
                GroupDisplayName = guestGroup?.Name;
            }

            // The base load runs last, after this view model's own state is set.
            await base.LoadPageAsync(sync);
        }


        /// <summary>
        /// Joins names with newlines in this order: primary, plus-one, then each additional person.
        /// For example, primary "Ann" and plus-one "Bo" give "Ann\nBo".
        /// </summary>
        private void SetDisplayName(GuestParty party)
        {
            var displayName = party.PrimaryGuestPerson.DisplayName();

            if (party.PlusOnePerson != null)
            {
                displayName += "\n" + party.PlusOnePerson.DisplayName();
            }

            if (party.AdditionalGuestPersons != null)
            {
                foreach (var person in party.AdditionalGuestPersons)
                {
                    displayName += "\n" + person.DisplayName();
                }
            }

            DisplayNames = displayName;
        }

        private ICommand showGuestNamesEditCommand;
        public ICommand ShowGuestNamesEditCommand
        {
            get { return showGuestNamesEditCommand ?? (showGuestNamesEditCommand = new Command(async () => { await ShowGuestNamesEditPageAsync(); })); }
        }

        private async Task ShowGuestNamesEditPageAsync(bool showPartySizeOptions = false)
        {
            // The contacts flag is used once: it is cleared before the contact page is pushed, so
            // the next call opens the names page.
            if (IsImportingFromContacts)
            {
                IsImportingFromContacts = false;
                var page = new ContactSelectPage { GuestParty = GuestParty, GuestEvents = GuestEvents };
                await Navigation.PushAsync(page);
            }
            else
            {
                var page = new GuestPartyNamesEditPage { GuestParty = GuestParty, IsNewGuestParty = IsNewGuestParty, ShowPartySizeOptions = showPartySizeOptions, GuestEvents = GuestEvents };
                await Navigation.PushAsync(page);
            }
        }

        private ICommand showGroupSelectCommand;
        public ICommand ShowGroupSelectCommand
        {
            get { return showGroupSelectCommand ?? (showGroupSelectCommand = new Command(async () => { await ShowGroupSelectPageAsync(); })); }
        }

        private async Task ShowGroupSelectPageAsync()
        {
            // The group page receives this party and the current event, and that page writes the
            // chosen group id back to the party.
            var page = new GuestGroupSelectPage { GuestParty = GuestParty, GuestEvent = GuestEvent };
            await NavigationService.PushAsync(Navigation, page);
        }

        private ICommand changeInvitedStatusCommand;
        public ICommand ChangeInvitedStatusCommand
        {
            get { return changeInvitedStatusCommand ?? (changeInvitedStatusCommand = new Command(async () => { await ChangeInvitedStatus(); })); }
        }

        private async Task ChangeInvitedStatus()
        {
            // Toggles the invitation: an unsent invitation is stamped with the current time, and a
            // sent one is cleared back to null.
            GuestParty.DateInvitationSent =
                GuestParty.DateInvitationSent == null ? DateTimeOffset.Now : (DateTimeOffset?) null;
            await SaveTheGuestParty();
        }

        private ICommand changeHasSentThankYouCommand;
        public ICommand ChangeHasSentThankYouCommand
        {
            get { return changeHasSentThankYouCommand ?? (changeHasSentThankYouCommand = new Command(async () => { await ChangeHasSentThankYou(); })); }
        }

        private async Task ChangeHasSentThankYou()
        {
            // Flips the flag and saves it at once, in the same way as the invitation toggle.
            GuestParty.HasSentThankYou = !GuestParty.HasSentThankYou;
            await SaveTheGuestParty();
        }

        protected override async Task SaveTheGuestParty()
        {
            IsBusy = true;
            try
            {
                // A new party is not written here. Only an existing party, its primary person and
                // its link records are updated.
                if (GuestParty != null && !IsNewGuestParty)
                {
                    await GuestPartyStore.UpdateAsync(GuestParty);
                    await StoreManager.GuestPersonStore.UpdateAsync(GuestParty.PrimaryGuestPerson);

                    // Every person's invited flag follows DateInvitationSent. Withdrawing the
                    // invitation also clears DateResponded.
                    var isInvited = GuestParty.DateInvitationSent != null;
                    foreach (var guestPerson in GuestPersons)
                    {
                        // Persons without a link record for this party are skipped.
                        if (guestPerson.CurrentGuestPartyPerson != null)
                        {
                            guestPerson.CurrentGuestPartyPerson.IsInvited = isInvited;
                            if (!isInvited)
                            {
                                guestPerson.CurrentGuestPartyPerson.DateResponded = null;
                            }

                            await StoreManager.GuestPartyPersonStore.UpdateAsync(
                                guestPerson.CurrentGuestPartyPerson);
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task NavigateOnGuestPartySaveAsync()
        {
            // A new party's screen is closed as a modal, and an existing party's screen is popped
            // normally.
            if (IsNewGuestParty)
            {
                await NavigationService.TryPopModalAsync(Navigation);
            }
            else
            {
                await NavigationService.TryPopAsync(Navigation);
            }
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => { await CancelAsync(); }); }
        }

        private async Task CancelAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // IsBusy is not reset, so repeated presses during the pop return early.
            IsBusy = true;

            if (IsNewGuestParty)
            {
                await NavigationService.TryPopModalAsync(Navigation);
            }
            else
            {
                await NavigationService.TryPopAsync(Navigation);
            }
        }

        public ICommand RemoveGuestPartyCommand
        {
            get { return new Command(ShowDeleteConfirmation); }
        }

        private void ShowDeleteConfirmation()
        {
            if (IsBusy || GuestParty == null)
            {
                return;
            }

            // IsBusy stays true until the question's OnCompleted callback runs, whichever answer
            // is chosen.
            IsBusy = true;

            string message;
            message = "Are you sure you want to remove these guests?";

            MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = message,
                Positive = "Remove",
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result)
                    {
                        await RemoveGuestPartyAndPopAsync();
                    }

                    IsBusy = false;
                }
            });
        }

        private async Task RemoveGuestPartyAndPopAsync()
        {
            // The rule uses the count of parties headed by this primary person.
            var parties = await GuestPartyStore.GetItemsWithPrimaryGuestPersonAsync(GuestParty.PrimaryGuestPerson);

            // If the party has no event, or its primary person heads more than one party (for
            // example 2 > 1), the link records and the party itself are deleted. A sole party that
            // has an event is kept and only detached by clearing GuestEventId.
            if (GuestParty.GuestEventId == null || parties.Count > 1)
            {
                await StoreManager.GuestPartyPersonStore.RemoveAsync(GuestParty.PrimaryGuestPerson.CurrentGuestPartyPerson);
                foreach (var guestPerson in GuestParty.AdditionalGuestPersons)
                {
                    await StoreManager.GuestPartyPersonStore.RemoveAsync(guestPerson.CurrentGuestPartyPerson);
                }

                await GuestPartyStore.RemoveAsync(GuestParty);
            }
            else
            {
                GuestParty.GuestEventId = null;
                await StoreManager.GuestPartyStore.UpdateAsync(GuestParty);
            }

            // The list-changed message is sent, the page is popped, and then the store is pushed,
            // in that order.
            MessagingService.Current.SendMessage("GuestParty_list_changed");
            await NavigationService.TryPopAsync(Navigation);
            await StoreManager.PushAsync();
        }

        private ICommand addPartyToOtherEventsCommand;
        public ICommand AddPartyToOtherEventsCommand
        {
            get { return addPartyToOtherEventsCommand ?? (addPartyToOtherEventsCommand = new Command(async () => { await ShowAddPartyToEventSelectPage(); })); }
        }

        private async Task ShowAddPartyToEventSelectPage()
        {
            // The select page lists only the events this party is missing from, and its
            // adding-to-other-events mode is switched on.
            var page = new GuestEventSelectPage { GuestEvents = PotentialGuestEvents, GuestParty = GuestParty, IsAddingPartyToOtherEvents = true };
            await NavigationService.PushAsync(Navigation, page);
        }

        private ICommand showDatePickerCommand;
        public ICommand ShowDatePickerCommand
        {
            get { return showDatePickerCommand ?? (showDatePickerCommand = new Command<CustomDatePicker>(ShowDatePicker)); }
        }

        /// <summary>
        /// The command parameter must be the CustomDatePicker itself. A focused picker is unfocused
        /// before the picker is shown.
        /// </summary>
        private void ShowDatePicker(CustomDatePicker picker)
        {
            if (picker.IsFocused)
            {
                picker.Unfocus();
            }

            picker.ShowDatePicker();
        }
    }
}
