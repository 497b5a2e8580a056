/*
 * Loads every guest event from the store, fills in each one's RSVP counts, groups the events by
 * date for display, and opens the party list, edit, detail and add pages from commands.
 * GuestEvents is the flat source and GuestEventsGrouped is rebuilt from it after each load.
 * LoadPageAsync ignores calls while one is already running and shows the busy indicator only until
 * a load has succeeded. Errors go out as an "error" message instead of being thrown. Adding a
 * party first requires at least one loaded event, and otherwise starts the add-event flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Windows.Input;

using Xamarin.Forms;

using MvvmHelpers;
using FormsToolkit;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Helpers;
using ValviRa.Pages.GuestList;
using ValviRa.Controls;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{

	public class GuestEventListViewModel : ViewModelBase
	{
		public ObservableRangeCollection<GuestEvent> GuestEvents { get; } = new ObservableRangeCollection<GuestEvent>();
		/// <summary>
		/// Derived from GuestEvents by SortGuestEvents; it is not edited directly.
		/// </summary>
		public ObservableRangeCollection<Grouping<string, GuestEvent>> GuestEventsGrouped { get; } = new ObservableRangeCollection<Grouping<string, GuestEvent>>();

		private GuestEvent selectedGuestEvent;
		public GuestEvent SelectedGuestEvent
		{
			get { return selectedGuestEvent; }
			set
			{
				SetProperty(ref selectedGuestEvent, value);
			}
		}

		/// <summary>
		/// isInitialized turns true only after a load finishes without an exception, so a failed
		/// first load shows the indicator again next time.
		/// </summary>
		bool isInitialized = false;
		/// <summary>
		/// A call made while another load is running returns at once and is not queued.
		/// </summary>
		bool isLoading = false;

		bool noGuestEventsFound = false;
		string noGuestEventsFoundMessage;

		public GuestEventListViewModel(INavigation navigation) : base(navigation)
		{
		}

		private void SortGuestEvents()
		{
			IEnumerable<Grouping<string, GuestEvent>> sorted = GuestEvents.GroupByDate();
			// Must run after GuestEvents is replaced, or the grouped view shows the previous
			// events.
			GuestEventsGrouped.ReplaceRange(sorted);
		}

		public override async Task LoadPageAsync(bool sync = false)
		{
			if (isLoading)
				return;

			try
			{
				isLoading = true;

				// Only show activity indicator on first load
				// after that it's in the background
				if (!isInitialized)
				{
					this.IsBusy = true;
				}

				await base.LoadPageAsync(sync);

				// Reup the events from cache
				GuestEvents.ReplaceRange(await this.StoreManager.GuestEventStore.GetItemsAsync(sync));

				// Get rsvp counts
				foreach (GuestEvent ge in GuestEvents)
				{
					// Each event's counts are awaited in turn, so load time grows with the number
					// of events.
					ge.GuestCountsByRsvpStatus = await ge.GetCountsByRsvpStatus();
				}

				SortGuestEvents();

				// Show a nice message if there are none returned..
				if (!GuestEvents.Any())
				{
					this.NoGuestEventsFoundMessage = "No Events Found";
					this.NoGuestEventsFound = true;
				}
				else
				{
					this.NoGuestEventsFound = false;
				}

				isInitialized = true;
			}
			catch (Exception ex)
			{
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				IsBusy = true;
				this.IsBusy = false;
				isLoading = false;
			}
		}

		public bool NoGuestEventsFound
		{
			get { return noGuestEventsFound; }
			set { SetProperty(ref noGuestEventsFound, value); }
		}

		public string NoGuestEventsFoundMessage
		{
			get { return noGuestEventsFoundMessage; }
			set { SetProperty(ref noGuestEventsFoundMessage, value); }
		}

		ICommand showGuestPartyListCommand;
		public ICommand ShowGuestPartyListCommand
		{
			get { return showGuestPartyListCommand ?? (showGuestPartyListCommand = new Command<GuestEvent>(async (GuestEvent guestEvent) => await ShowGuestPartyListAsync(guestEvent))); }
		}
		private async Task ShowGuestPartyListAsync(GuestEvent guestEvent)
		{
			GuestPartyListPage list = new GuestPartyListPage();
			list.GuestEvent = guestEvent;
			await NavigationService.PushAsync(Navigation, list, true);
		}

		// Event is selected, show details
		ICommand editGuestEventCommand;
		public ICommand EditGuestEventCommand
		{
			get { return editGuestEventCommand ?? (editGuestEventCommand = new Command<GuestEvent>(async (GuestEvent guestEvent) => await ShowGuestEventEditAsync(guestEvent))); }
		}

		private async Task ShowGuestEventEditAsync(GuestEvent guestEvent)
		{
			// A null event from the binding is ignored.
			if (guestEvent != null)
			{
				GuestEventEditPage editPage = new GuestEventEditPage();
				editPage.GuestEvent = guestEvent;
				await NavigationService.PushAsync(Navigation, editPage, true);
			}
		}

		// Opens the edit page for a new event
		ICommand addGuestEventCommand;
		public ICommand AddGuestEventCommand
		{
			get { return addGuestEventCommand ?? (addGuestEventCommand = new Command(async () => await AddNewGuestEvent(Navigation))); }
		}
		/// <summary>
		/// Static, so it can be called without an instance, as AddNewGuestParty does with its own
		/// Navigation. A fresh GuestEvent is marked new and the edit page is wrapped in its own
		/// navigation page shown modally, which the edit view model pops after saving or
		/// cancelling.
		/// </summary>
		public static async Task AddNewGuestEvent(INavigation Navigation)
		{
			GuestEvent guestEvent = new GuestEvent();

			GuestEventEditPage editPage = new GuestEventEditPage();
			editPage.GuestEvent = guestEvent;
			editPage.IsNewGuestEvent = true;
			WHNavigationPage modalNav = new WHNavigationPage(editPage);
			await NavigationService.PushModalAsync(Navigation, modalNav, true);
		}

		ICommand showEventDetailCommand;
		public ICommand ShowEventDetailCommand
		{
			get { return showEventDetailCommand ?? (showEventDetailCommand = new Command<GuestEvent>(async (GuestEvent guestEvent) => await ShowEventDetailAsync(guestEvent))); }
		}

		private async Task ShowEventDetailAsync(GuestEvent guestEvent)
		{
			if (guestEvent != null)
			{
				GuestEventDetailPage detailPage = new GuestEventDetailPage();
				detailPage.GuestEvent = guestEvent;
				await NavigationService.PushAsync(Navigation, detailPage, true);
			}
		}

		ICommand addGuestPartyCommand;
		public ICommand AddGuestPartyCommand
		{
			get { return addGuestPartyCommand ?? (addGuestPartyCommand = new Command(async () => await AddNewGuestParty())); }
		}

		/// <summary>
		/// Checks the GuestEvents from the last LoadPageAsync, so before any load has filled the
		/// list it always opens the add-event page.
		/// </summary>
		private async Task AddNewGuestParty()
		{
			if (GuestEvents.Any() == false) // Force the guest to create an event first
			{
				await AddNewGuestEvent(Navigation);
			}
			else
			{
				// Ask them which event to add it to
				await GuestPartyListViewModel.ShowAddPartyPrompt(Navigation, null);
			}

		}
	}

}
