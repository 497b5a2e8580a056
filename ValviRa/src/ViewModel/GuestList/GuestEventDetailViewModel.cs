/*
 * Drives the detail screen of one guest event: it shows the formatted address and per-event guest
 * tallies, and opens edit and list pages for that event. Assigning GuestEvent hooks its
 * PropertyChanged, so a change to StartDate or EndDate calls SaveGuestEventAsync from the base
 * class. LoadPageAsync runs the base load first. It then fills the event's count dictionaries by
 * RSVP status, food option and group, and copies the last two onto the matching GuestFoodOptions
 * and GuestGroups items. Each Show command pushes a new page that carries the same GuestEvent
 * instance.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestEventDetailViewModel : GuestEventViewModelBase
    {
        /// <summary>
        /// The event signature requires async void, so the code raising PropertyChanged does not
        /// await the save and gets no exception back from it.
        /// </summary>
        async void GuestEvent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two date properties cause a save; other property changes on the event are
            // ignored here.
            if (e.PropertyName.Equals(nameof(GuestEvent.StartDate)) || e.PropertyName.Equals(nameof(GuestEvent.EndDate)))
            {
                await SaveGuestEventAsync();
            }
        }

        private ICommand showGuestEventEditCommand;
        public ICommand ShowGuestEventEditCommand => showGuestEventEditCommand ?? (showGuestEventEditCommand = 
            new Command(async () => await ShowGuestEventEditAsync()));

        private ICommand showGuestFoodOptionListCommand;
        public ICommand ShowGuestFoodOptionListCommand => showGuestFoodOptionListCommand ?? (showGuestFoodOptionListCommand =
            new Command(async () => await ShowGuestFoodOptionListAsync()));

        private ICommand showGuestGroupListCommand;
        public ICommand ShowGuestGroupListCommand => showGuestGroupListCommand ?? (showGuestGroupListCommand =
            new Command(async () => await ShowGuestGroupListAsync()));

        private ICommand showGuestPartyListCommand;
        /// <summary>
        /// Generic command, so the binding's parameter becomes the list filter; a null parameter is
        /// passed on as a null RsvpStatusFilter.
        /// </summary>
        public ICommand ShowGuestPartyListCommand => showGuestPartyListCommand ?? (showGuestPartyListCommand =
            new Command<GuestPartyRsvpStatus?>(async (statusFilter) => await ShowGuestPartyListAsync(statusFilter)));

        public override GuestEvent GuestEvent 
        { 
            get => base.GuestEvent; 
            set
            {
                // Detaches from the outgoing event before replacing it, so edits to an event no
                // longer shown don't trigger saves. Assigning the same instance again detaches and
                // then reattaches it, leaving a single subscription.
                if (GuestEvent != null)
                    GuestEvent.PropertyChanged -= GuestEvent_PropertyChanged;

                base.GuestEvent = value;

                if (value != null)
                    value.PropertyChanged += GuestEvent_PropertyChanged;
            }
        }
        
        public GuestEventDetailViewModel(INavigation navigation) : base(navigation) {}

        public override async Task LoadPageAsync(bool sync = false)
        {
            // The base load runs first because the code below reads GuestEvent, GuestFoodOptions
            // and GuestGroups after it.
            await base.LoadPageAsync(sync);

            PageTitle = "Event Details";
            DisplayAddress = AddressFormatter.FormatAddress(GuestEvent);

            GuestEvent.GuestCountsByRsvpStatus = await GuestEventExtensions.GetCountsByRsvpStatus(guestEvent);
            GuestEvent.GuestCountsByFoodOptionId = await GuestEventExtensions.GetCountsByFoodOptionId(GuestEvent);
            // Only options with an entry get a count. For example, with {3: 5}, the option with Id
            // 3 gets 5 and the option with Id 4 keeps whatever CountForEvent it had before.
            foreach (var gfo in GuestFoodOptions)
            {
                if (GuestEvent.GuestCountsByFoodOptionId.ContainsKey(gfo.Id))
                    gfo.CountForEvent = GuestEvent.GuestCountsByFoodOptionId[gfo.Id];
            }

            GuestEvent.GuestCountsByGroupId = await GuestEventExtensions.GetCountsByGroupId(GuestEvent);
            foreach (var gg in GuestGroups)
            {
                // Same rule as for food options: groups missing from the dictionary keep their
                // previous CountForEvent.
                if (GuestEvent.GuestCountsByGroupId.ContainsKey(gg.Id))
                    gg.CountForEvent = GuestEvent.GuestCountsByGroupId[gg.Id];
            }
        }

        async Task ShowGuestEventEditAsync()
        {
            var page = new GuestEventEditPage { GuestEvent = GuestEvent };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        async Task ShowGuestFoodOptionListAsync()
        {
            var page = new GuestFoodOptionListPage { GuestEvent = GuestEvent };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        async Task ShowGuestGroupListAsync()
        {
            var page = new GuestGroupListPage { GuestEvent = GuestEvent };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        async Task ShowGuestPartyListAsync(GuestPartyRsvpStatus? statusFilter)
        {
            var page = new GuestPartyListPage { GuestEvent = GuestEvent, RsvpStatusFilter = statusFilter };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        string displayAddress;
        public string DisplayAddress { get => displayAddress; set => SetProperty(ref displayAddress, value); }

        protected override Task NavigateOnGuestEventSaveAsync()
        {
            // Finishes at once without navigating, so this hook never moves the user off the
            // detail page after a save.
            return Task.FromResult(0);
        }
    }
}
