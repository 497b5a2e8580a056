/*
 * Backs a guest event's detail screen in a Xamarin.Forms app. LoadGuestEventDetailAsync fetches
 * the event and its food options through services resolved with DependencyService, sets the label
 * texts and bindable collections, and fills the event's group list with static data when the event
 * is archived or dynamic data otherwise. Most commands only publish a MessagingCenter message from
 * this view model and leave the work to subscribers. The IsBusy flag guards loading and both
 * navigation commands against re-entry. GuestEvent must be set before the sort command runs, since
 * that command reads it directly.
 */
using FormsToolkit;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Model;
using ValviRa.Pages;
using ValviRa.Pages.GuestList;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestEventDetailViewModel : BaseViewModel
    {
        public GuestEventDetailViewModel()
        {
            Title = "Details";

            RefreshCommand = new Command(async () => await ExecuteRefreshCommand());

            SaveGuestAndClosePopupCommand = new Command(async () => await ExecuteSaveGuestAndClosePopupCommand());
            ClosePopupCommand = new Command(async () => await ExecuteClosePopupCommand());

            ShowGuestGroupListCommand = new Command(async () => await ExecuteShowGuestGroupListCommand());
            ShowGuestFoodOptionListCommand = new Command(async () => await ExecuteShowGuestFoodOptionListCommand());
            ShowGuestPartyListCommand = new Command(async () => await ExecuteShowGuestPartyListCommand());

            SortGuestPartiesCommand = new Command(async () => await ExecuteSortGuestPartiesCommand());

            NavigateToArchivedListCommand = new Command(async () => await ExecuteNavigateToArchivedListCommand());
            NavigateToArchivedEventsCommand = new Command(async () => await ExecuteNavigateToArchivedEventsCommand());
        }

        /// <summary>
        /// The setter requires a non-null value, because it then reaches the new object's
        /// PropertyChanged event. Removing the handler before adding it keeps a single subscription
        /// when the same instance is assigned twice.
        /// </summary>
        public GuestEvent GuestEvent
        {
            get { return _guestEvent; }
            set
            {
                SetProperty(ref _guestEvent, value);

                _guestEvent.PropertyChanged -= OnGuestEventPropertyChanged;
                _guestEvent.PropertyChanged += OnGuestEventPropertyChanged;
            }
        }

        public string GroupLabelText
        {
            get
            {
                return _groupLabelText;
            }
            set
            {
                SetProperty(ref _groupLabelText, value);
            }
        }

        public ObservableRangeCollection<GuestFoodOption> GuestFoodOptions
        {
            get
            {
                return _guestFoodOptions;
            }
            set
            {
                SetProperty(ref _guestFoodOptions, value);
            }
        }

        public string GuestFoodOptionLabelText
        {
            get
            {
                return _guestFoodOptionLabelText;
            }
            set
            {
                SetProperty(ref _guestFoodOptionLabelText, value);
            }
        }

        public ObservableRangeCollection<GuestGroup> GuestGroups
        {
            get
            {
                return _guestGroups;
            }
            set
            {
                SetProperty(ref _guestGroups, value);
            }
        }

        public ICommand ClosePopupCommand { get; }

        public ICommand NavigateToArchivedEventsCommand { get; }

        public ICommand NavigateToArchivedListCommand { get; }

        public ICommand RefreshCommand { get; }

        public ICommand SaveGuestAndClosePopupCommand { get; }

        public ICommand ShowGuestGroupListCommand { get; }

        public ICommand ShowGuestFoodOptionListCommand { get; }

        public ICommand ShowGuestPartyListCommand { get; }

        public ICommand SortGuestPartiesCommand { get; }

        /// <summary>
        /// The event is fetched by guestEventId, but food options use the ids stored in Settings.
        /// Both must hold valid Guid strings, or the Guid constructor throws.
        /// </summary>
        public async Task LoadGuestEventDetailAsync(GuestEventPageBase plb, Guid guestEventId, bool guestAdded = false, bool guestDeleted = false)
        {
            // A call made while busy returns at once and is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
            var guestService = DependencyService.Get<IGuestService>();
            var guestPartyService = DependencyService.Get<IGuestPartyService>();

            var loadGuestEvent = await guestService.GetGuestListByGuestEventIdAsync(guestEventId);

            var foodOptions = await guestPartyService.LoadListItemAsync(new Guid(Settings.CurrentWeddingId), new Guid(Settings.CurrentGuestEventId), plb.IsCurrentGuestEventPage);

            GuestEvent = loadGuestEvent;

            // A GuestCount of 1 gives the singular label, and any other count, 0 included, adds
            // "s". For example, 3 guests give "<invitation label>: <guest count label>s".
            GroupLabelText = (GuestEvent.GuestCount == 1) ? LabelText.INVITATION_LABEL + ": " + LabelText.GUEST_COUNT_LABEL : LabelText.INVITATION_LABEL + ": " + LabelText.GUEST_COUNT_LABEL + "s";
            // Likewise, exactly one food option keeps the label singular, and zero or several make
            // it plural.
            GuestFoodOptionLabelText = (foodOptions.Count == 1) ? LabelText.GUEST_FOOD_OPTION_LABEL : LabelText.GUEST_FOOD_OPTION_LABEL + "s";

            GuestFoodOptions = new ObservableRangeCollection<GuestFoodOption>(foodOptions);

            OnPropertyChanged("GuestFoodOptions");

            var groups = GuestEvent.GuestGroupList;

            // Archived events get their groups filled with static data; all others get dynamic
            // data, the same call the property-change handler makes.
            if (GuestEvent.Archived)
            {
                GuestEvent.GuestGroupList = GuestEvent.HydrateGuestEventGroupListWithStaticData(groups);
            }
            else
            {
                GuestEvent.GuestGroupList = GuestEvent.HydrateGuestEventGroupListWithDynamicData(groups);
            }

            GuestGroups = new ObservableRangeCollection<GuestGroup>(GuestEvent.GuestGroupList);

            OnPropertyChanged("GuestGroups");

            // The guest name comes from the last entry in GuestList, so that list must hold at
            // least one guest when either flag is set.
            if (guestAdded)
            {
                MessagingCenter.Send(plb, "GuestAdded", GuestEvent.GuestList[GuestEvent.GuestList.Count - 1].GetGuestFullName());
            }

            if (guestDeleted)
            {
                MessagingCenter.Send(plb, "GuestDeleted", GuestEvent.GuestList[GuestEvent.GuestList.Count - 1].GetGuestFullName());
            }

            }
            finally
            {
                // IsBusy is reset here even when a service call throws, so later loads are not
                // blocked.
                IsBusy = false;
            }
        }

        /// <summary>
        /// The message strings in these command methods are the contract with subscribers. Renaming
        /// one here without matching it in the subscriber means the command has no effect.
        /// </summary>
        private async Task ExecuteClosePopupCommand()
        {
            MessagingCenter.Send(this, "ClosePopup");
        }

        private async Task ExecuteNavigateToArchivedEventsCommand()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Pops the current page off the main page's navigation stack. IsBusy stops a quick
            // double tap from popping twice.
            await Application.Current.MainPage.Navigation.PopAsync();

            IsBusy = false;
        }

        private async Task ExecuteNavigateToArchivedListCommand()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Same pop as the archived-events command, with the same busy guard.
            await Application.Current.MainPage.Navigation.PopAsync();

            IsBusy = false;
        }

        private async Task ExecuteRefreshCommand()
        {
            MessagingCenter.Send(this, "Refresh");
        }

        private async Task ExecuteSaveGuestAndClosePopupCommand()
        {
            // Only the UpdateActiveEvent message is sent. This method itself neither saves nor
            // closes anything.
            MessagingCenter.Send(this, "UpdateActiveEvent");
        }

        private async Task ExecuteShowGuestFoodOptionListCommand()
        {
            MessagingCenter.Send(this, "ShowGuestFoodOptions");
        }

        private async Task ExecuteShowGuestGroupListCommand()
        {
            MessagingCenter.Send(this, "ShowGuestGroupList");
        }

        private async Task ExecuteShowGuestPartyListCommand()
        {
            MessagingCenter.Send(this, "ShowGuestPartyList");
        }

        /// <summary>
        /// Sorts in place with current-culture comparison: parties in each group by LastName, and
        /// people in each party by FirstName. For example, parties "Zhou", "Adams" become "Adams",
        /// "Zhou". The Refresh message is sent afterwards so listeners can redraw from the
        /// reordered data.
        /// </summary>
        private async Task ExecuteSortGuestPartiesCommand()
        {
            foreach (var group in GuestEvent.GuestGroupList)
            {
                group.Parties.Sort((left, right) => string.Compare(left.LastName, right.LastName, StringComparison.CurrentCulture));
            }

            foreach (var guestEventParty in GuestEvent.GuestPartyList)
            {
                guestEventParty.Party.GuestPeople.Sort((left, right) => string.Compare(left.FirstName, right.FirstName, StringComparison.CurrentCulture));
            }

            MessagingCenter.Send(this, "Refresh");
        }

        /// <summary>
        /// Any property change on the event refills its group list with dynamic data, whether or
        /// not the event is archived. An ArgumentOutOfRangeException from that call is only written
        /// to debug output, and the group list keeps its previous value.
        /// </summary>
        private void OnGuestEventPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                GuestEvent.GuestGroupList = GuestEvent.HydrateGuestEventGroupListWithDynamicData(GuestEvent.GuestGroupList);
            }
            catch (ArgumentOutOfRangeException Ex)
            {
                System.Diagnostics.Debug.Write(Ex.Message);
            }
        }

        /// <summary>
        /// These backing fields are written only through SetProperty in the matching property
        /// setters, so bindings are notified.
        /// </summary>
        private GuestEvent _guestEvent;

        private string _groupLabelText;

        private string _guestFoodOptionLabelText;

        private ObservableRangeCollection<GuestFoodOption> _guestFoodOptions;

        private ObservableRangeCollection<GuestGroup> _guestGroups;
    }
}
