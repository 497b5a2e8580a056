/*
 * Drives a task detail screen. LoadPageAsync re-reads the task from the store by Id and closes the
 * page if the task is gone. It then loads config-driven flags and calls
 * InitializeRelationshipsAsync, which loads notes and sets the vendor-dependent texts and
 * visibility. Lazily cached commands open the name editor, notes, vendor, vendor search, ideas
 * pages and calendar, and delete the task behind a confirmation. Changing a date saves at once. As
 * the ad delegate it fills and shows one native suggestion ad unit, reloaded at most every two
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using ValviRa.DataStore.Abstractions;
using ValviRa.Extensions;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Pages.Tasks;
using ValviRa.Pages.Vendors;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Tasks
{
	using Task = System.Threading.Tasks.Task;

	public class TaskDetailViewModel : TaskViewModelBase, IAdLoaderNativeDelegate
	{
		public TaskDetailViewModel(INavigation navigation)
			: base(navigation)
		{
			// Starting the deadline at the current time lets the first SetupAdUnits call load an
			// ad.
			NextReloadAds = DateTime.UtcNow;
		}

		private readonly IConfigService configService = DependencyService.Get<IConfigService>();
		private readonly IAdLoaderService adLoaderService = DependencyService.Get<IAdLoaderService>();
		/// <summary>
		/// Earliest UTC time at which SetupAdUnits may request the ad unit again.
		/// </summary>
		private DateTime NextReloadAds { get; set; }

		private bool isNoteCountVisible;

		public bool IsNoteCountVisible
		{
			get { return isNoteCountVisible; }
			set { SetProperty(ref isNoteCountVisible, value); }
		}

		public bool IsPastDue
		{
			get
			{
				return task.IsPastDue();
			}
		}


		public bool IsNotPastDue
		{
			get
			{
				return !task.IsPastDue();
			}
		}

		public List<Note> Notes { get; private set; }

		private string notesCount;


		public string NotesCount
		{
			get { return notesCount; }
			set { SetProperty(ref notesCount, value); }
		}

		private bool isVendorVisible = false;

		public bool IsVendorVisible
		{
			get { return isVendorVisible; }
			set { SetProperty(ref isVendorVisible, value); }
		}

		private string vendorDetails = "Vendor Details";

		public string VendorDetails
		{
			get { return vendorDetails; }
			set { SetProperty(ref vendorDetails, value); }
		}

		private bool isVendorSearchVisible;
		public bool IsVendorSearchVisible
		{
			get { return isVendorSearchVisible; }
			set { SetProperty(ref isVendorSearchVisible, value); }
		}

		private bool isIdeasAndAdviceVisible;
		public bool IsIdeasAndAdviceVisible
		{
			get { return isIdeasAndAdviceVisible; }
			set { SetProperty(ref isIdeasAndAdviceVisible, value); }
		}

        private string searchForVendor = "Search for Vendor";
		public string SearchForVendor
		{
            get { return searchForVendor; }
			set { SetProperty(ref searchForVendor, value); }
		}

        private string findVendorHeaderText = "Find a Vendor";
		public string FindVendorHeaderText
		{
            get { return findVendorHeaderText; }
			set { SetProperty(ref findVendorHeaderText, value); }
		}

        protected override async Task InitializeRelationshipsAsync()
		{
			await base.InitializeRelationshipsAsync();

			// The query takes both the task and its vendor, which may be null.
			Notes = await StoreManager.NoteStore.GetNotesForTaskOrVendorAsync(Task, Vendor);
			NotesCount = Notes.Count.ToString();
			// Hides the count badge when there are no notes.
			IsNoteCountVisible = (Notes != null && Notes.Count > 0);

			// Without a vendor, the vendor section and the suggested-vendor ad are hidden and no
			// ad is requested.
			if (Vendor == null)
			{

				IsVendorVisible = false;
				IsSuggestedVendorVisible = false;
			}
			else
			{
				SearchForVendor = Vendor.FormattedString("Search for {0}");
				FindVendorHeaderText = Vendor.FormattedString("Find {0}");
				// For a stub vendor the heading is the formatted "{0} Details" text; otherwise it
				// is the vendor's own name.
				VendorDetails = (Vendor.IsStubVendor() ? Vendor.FormattedString("{0} Details") : Vendor.Name);
				IsVendorVisible = true;
			
				SetupAdUnits();
			}
		}

		private ICommand changeTaskCompletedStatusCommand;
		public ICommand ChangeTaskCompletedStatusCommand
		{
			get
			{
				// Created once and cached, so bindings always get the same command instance.
				return changeTaskCompletedStatusCommand ?? 
					(changeTaskCompletedStatusCommand = new Command(async () => await ChangeTaskCompletedStatus()));
			}
		}

		private async Task ChangeTaskCompletedStatus()
		{
			await task.ChangeCompletedStateAsync(true, Navigation);
			// Called only after the completed-state change has finished.
			TaskDidChange();
		}

		public override async Task LoadPageAsync(bool sync = false)
		{
			await base.LoadPageAsync(sync);

			// The base load still runs when this guard returns early, for example on a re-entrant
			// call or a task that has no Id yet.
			if (IsBusy || Task?.Id == null)
				return;

			try
			{
				IsBusy = true;
				// Replaces the in-memory task with the stored copy. A null result means the task
				// no longer exists, so the page is dismissed.
				Task = await StoreManager.TaskStore.GetItemAsync(Task.Id, false);
				if (Task == null)
				{
					await DismissPage();
					return;
				}

				TaskDidChange();

				IsVendorSearchVisible = await configService.ShouldShowVendorSearchAsync();

				var pageName = IdeasAndAdvicePageName();

				// Ideas and advice show only if this page's name appears in the configured list.
				IsIdeasAndAdviceVisible = ConfigService.AppConfig.ideasAndAdvicePages.Contains(pageName);

				await InitializeRelationshipsAsync();
			}
			catch (Exception ex)
			{
				// Any failure during loading is reported as an "error" message instead of being
				// thrown. The finally block still clears IsBusy.
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				IsBusy = false;
			}

		}

		public override DateTime DueDate
		{
			get { return base.DueDate; }
			set
			{
				// Only the calendar day is compared, so a new time on the same day is ignored. A
				// different day is stored without its time and saved immediately through
				// SaveTaskCommand.
				if (!object.Equals(base.DueDate.Date, value.Date))
				{
					base.DueDate = value.Date;
					SaveTaskCommand.Execute(null);
				}
			}
		}

		public override DateTime CompletedDate
		{
			get { return base.CompletedDate; }
			set
			{
				// Same day-only rule as DueDate: a changed day saves at once, a changed time alone
				// does nothing.
				if (!object.Equals(base.CompletedDate.Date, value.Date))
				{
					base.CompletedDate = value.Date;
					SaveTaskCommand.Execute(null);
				}
			}
		}

		#region Commands

		#region Ideas and Advice

		private ICommand showIdeasAndAdviceCommand;

		public ICommand ShowIdeasAndAdviceCommand
		{
			get
			{
				return showIdeasAndAdviceCommand ??
					(showIdeasAndAdviceCommand = new Command(async () => await ShowIdeasAndAdviceAsync()));
			}
		}

		private async Task ShowIdeasAndAdviceAsync()
		{
			// Ideas pages need the network. Without a connection the given message is shown and
			// nothing opens.
			if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
				return;

			var page = new IdeasAndAdvicePage { Task = task };
			await NavigationService.PushAsync(Navigation, page, true);
		}

		#endregion

		#region TaskName

		private ICommand showTaskNameEditCommand;

		public ICommand ShowTaskNameEditCommand
		{
			get
			{
				return showTaskNameEditCommand ??
					(showTaskNameEditCommand = new Command(async () => await ShowTaskNameEditAsync()));
			}
		}

		private async Task ShowTaskNameEditAsync()
		{
			if (task != null)
			{
				var index = new TaskNameEditPage { Task = task };
				await NavigationService.PushAsync(Navigation, index, true);
			}
		}

		#endregion

		#region VendorDetails

		private ICommand showVendorDetailCommand;

		public ICommand ShowVendorDetailCommand
		{
			get
			{
				return showVendorDetailCommand ??
					(showVendorDetailCommand = new Command(async () => await ShowVendorDetailAsync()));
			}
		}

		private async Task ShowVendorDetailAsync()
		{
			if (Vendor != null)
			{
				var page = new VendorDetailPage { Vendor = Vendor };
				await NavigationService.PushAsync(Navigation, page, true);
			}
		}

		#endregion

		#region Notes

		private ICommand showNoteEditOrListCommand;

		public ICommand ShowNoteEditOrListCommand
		{
			get
			{
				return showNoteEditOrListCommand ??
					(showNoteEditOrListCommand
						= new Command(async () => await ShowNoteEditOrListCommandAsync()));
			}
		}

		private async Task ShowNoteEditOrListCommandAsync()
		{
			// Loads notes on first use if they were never loaded.
			if (Notes == null)
				await InitializeRelationshipsAsync();

			// With no notes, the user goes straight to a new note editor (no existing note is
			// passed). Otherwise the list opens.
			if (Notes.Count == 0)
			{
				var page = new NoteEditPage(null, Task, Vendor);
				await NavigationService.PushAsync(Navigation, page, true);
			}
			else
			{
				var page = new NoteListPage(Task, Vendor);
				await NavigationService.PushAsync(Navigation, page, true);
			}

		}
		#endregion

		#region Delete

		public ICommand DeleteTaskCommand
		{
			get
			{
				return new Command(ShowDeleteConfirmation);
			}
		}

		/// <summary>
		/// IsBusy stays set while the dialog is open, so extra delete taps are ignored. OnCompleted
		/// clears it whether the user confirms or cancels.
		/// </summary>
		void ShowDeleteConfirmation()
		{
			if (IsBusy || Task == null)
				return;

			IsBusy = true;
			var title = "Please Confirm";
			var question = $"Are you sure you want to delete {Task.Name}?";

			MessagingService.Current.SendMessage(
				"question",
				new MessagingServiceQuestion
				{
					Title = title,
					Question = question,
					Positive = "Delete Task",
					Negative = "Cancel",
					OnCompleted = async (result) =>
					 {
						 if (result)
						 {
							 await DeleteTaskAndPopAsync();
						 }

						 IsBusy = false;
					 }
				});
		}

		/// <summary>
		/// Removes the task locally, broadcasts the list change so task lists refresh, and pops the
		/// page. Only then is the store pushed, so the page closes without waiting for that push.
		/// </summary>
		async Task DeleteTaskAndPopAsync()
		{
			await StoreManager.TaskStore.RemoveAsync(Task);
			MessagingService.Current.SendMessage("Task_list_changed");
			await NavigationService.TryPopAsync(Navigation, true);

			await StoreManager.PushAsync();
		}

		#endregion

		private ICommand addTaskToCalendarCommand;
		public ICommand AddTaskToCalendarCommand
		{
			get
			{
				return addTaskToCalendarCommand ?? (addTaskToCalendarCommand = new Command<object>(ShowAddCalendar));
			}
		}

		/// <summary>
		/// The command parameter is ignored; the calendar event is built from the task and vendor.
		/// </summary>
		private void ShowAddCalendar(object obj)
		{
			DependencyService.Get<ICalendarService>().AddCalendarEvent(Task, Vendor);
		}

		private ICommand showVendorSearchCommand;
		public ICommand ShowVendorSearchCommand
		{
			get
			{
				return showVendorSearchCommand ??
					(showVendorSearchCommand = new Command(async () => await ShowVendorSearchAsync()));
			}
		}

		private async Task ShowVendorSearchAsync()
		{
			if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
				return;

            var page = new VendorSearchPage { Vendor = Vendor };
			await NavigationService.PushAsync(Navigation, page, true);
		}


		#endregion 

		#region IAdLoaderNativeDelegate

		public void RecordImpression(string adUnitId)
		{
			adLoaderService.RecordImpression(adUnitId);
		}
		/// <summary>
		/// Reacts only to the task-detail suggestion unit; content for any other unit id is
		/// ignored.
		/// </summary>
		public void ShowAdUnit(bool visible, AdContent adContent)
		{
			if (Equals(adContent.AdUnitId, "/YOUR_NETWORK_CODE/TaskDetailSuggestionNativeAdUnit"))
			{
				SuggestedVendorAdContent = adContent;
				IsSuggestedVendorVisible = visible;
			}
		}

		/// <summary>
		/// Declared async void, so callers cannot await it. The detail page opens only when the
		/// lookup returns a business.
		/// </summary>
		public async void DisplayBusiness(string businessLookupId)
		{
			var businessService = DependencyService.Get<IBusinessService>();
			var detail = await businessService.GetBusiness(businessLookupId);

			if (detail != null)
			{
				var page = new BusinessDetailPage { Vendor = Vendor, Business = detail };
				await Navigation.PushAsync(page);
			}
		}

		private AdContent suggestedVendorAdContent;
		public AdContent SuggestedVendorAdContent
		{
			get { return suggestedVendorAdContent; }
			set { SetProperty(ref suggestedVendorAdContent, value); }
		}
		private ICommand performSuggestedAdClickCommand;
		public ICommand PerformSuggestedAdClickCommand
		{
			// Forwards the bound entry string to the ad service together with this page's ad unit
			// id.
			get { return performSuggestedAdClickCommand ?? (performSuggestedAdClickCommand = new Command<string>((adEntry) => adLoaderService.HandleAdClick("/YOUR_NETWORK_CODE/TaskDetailSuggestionNativeAdUnit", adEntry))); }
		}

		private bool isSuggestedVendorVisible;
		public bool IsSuggestedVendorVisible
		{
			get { return isSuggestedVendorVisible; }
			set { SetProperty(ref isSuggestedVendorVisible, value); }
		}

		/// <summary>
		/// Throttles ad requests. After a load at time t, calls before t plus two minutes do
		/// nothing, and the first call after that loads again. This page is passed as the delegate
		/// that receives the result.
		/// </summary>
		protected void SetupAdUnits()
		{

			if (DateTime.UtcNow > NextReloadAds)
			{

				adLoaderService.LoadNativeAdUnit("/YOUR_NETWORK_CODE/TaskDetailSuggestionNativeAdUnit", "YOUR_NATIVE_AD_TEMPLATE_ID", Wedding, Vendor, this);

				NextReloadAds = DateTime.UtcNow.AddMinutes(2);
			}
		}
		#endregion
	}

}
