/*
 * Backs a vendor detail screen. InitializeRelationshipsAsync builds on the base class's
 * relationship loading: it counts the notes, picks the incomplete task due soonest and counts the
 * pending payments. LoadPageAsync fills the display strings from the loaded vendor and then asks
 * the ad loader for a native suggestion ad, at most once every two minutes. Commands push the
 * related note, payment, task, search, edit and business pages, or open the browser or the phone
 * dialer. Deletion picks one of three confirmations, and each one clears IsBusy when it is
 * answered. As the ad loader's delegate, the class receives ShowAdUnit and RecordImpression
 * callbacks.
 */
using FormsToolkit;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Pages.Payments;
using ValviRa.Pages.Tasks;
using ValviRa.Pages.Vendors;
using ValviRa.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
	public class VendorDetailViewModel : VendorViewModelBase, IAdLoaderNativeDelegate
    {
		/// <summary>
		/// The same id is passed to LoadNativeAdUnit, matched in ShowAdUnit and given to
		/// HandleAdClick, so callbacks for any other unit are ignored.
		/// </summary>
		private const string VendorDetailSuggestionNativeAdUnitId = "/YOUR_NETWORK_CODE/VendorDetailSuggestionNativeAdUnit";
		private const string VendorDetailSuggestionTemplateId = "NATIVE_TEMPLATE_ID";

		/// <summary>
		/// Both services are resolved from DependencyService once, when the view model is
		/// constructed.
		/// </summary>
		private readonly IConfigService configService = DependencyService.Get<IConfigService>();
		private readonly IAdLoaderService adLoaderService = DependencyService.Get<IAdLoaderService>();

		/// <summary>
		/// Set only by ShowDeleteConfirmation; true when more than one vendor shares this vendor's
		/// type, which allows a plain delete.
		/// </summary>
		private bool hasMultipleVendorsOfType;
		private bool hasTasks;
		private bool hasNextTask;
		private bool allTasksCompleted;

		private bool isNoteCountVisible;
		private string notesCount;

		private bool isTaskCountVisible;
		private string taskCount;

		/// <summary>
		/// After this time SetupAdUnits may request a new ad. It starts at construction time, and
		/// the check is a strict greater-than, so the first SetupAdUnits call after construction
		/// loads.
		/// </summary>
		private DateTime NextReloadAds { get; set; }

		public VendorDetailViewModel(INavigation navigation)
			: base(navigation)
		{
			NextReloadAds = DateTime.UtcNow;
		}

		public bool HasTasks
		{
			get { return hasTasks; }
			set
			{
				SetProperty(ref hasTasks, value);
			}
		}

		public bool HasNextTask
		{
			get { return hasNextTask; }
			set
			{
				SetProperty(ref hasNextTask, value);
			}
		}

		public bool AllTasksCompleted
		{
			get { return allTasksCompleted; }
			set
			{
				SetProperty(ref allTasksCompleted, value);
			}
		}

		public bool IsNoteCountVisible
		{
			get
			{
				return this.isNoteCountVisible;
			}
			set
			{
				SetProperty(ref isNoteCountVisible, value);
			}
		}

		public string NotesCount
		{
			get
			{
				return this.notesCount;
			}
			set
			{
				SetProperty(ref this.notesCount, value);
			}
		}

		public bool IsTaskCountVisible
		{
			get
			{
				return this.isTaskCountVisible;
			}
			set
			{
				SetProperty(ref isTaskCountVisible, value);
			}
		}

		public string TaskCount
		{
			get
			{
				return this.taskCount;
			}
			set
			{
				SetProperty(ref this.taskCount, value);
			}
		}

		/// <summary>
		/// Read from Settings each time it is accessed; no change notification is raised for it
		/// here.
		/// </summary>
		public bool IsPaymentsVisible
		{
			get
			{
				return Settings.CanAccessPayments;
			}
		}

		private bool isPaymentCountVisible;
		public bool IsPaymentCountVisible
		{
			get
			{
				return this.isPaymentCountVisible;
			}
			set
			{
				SetProperty(ref isPaymentCountVisible, value);
			}
		}

		private string paymentCount;
		public string PaymentCount
		{
			get
			{
				return this.paymentCount;
			}
			set
			{
				SetProperty(ref this.paymentCount, value);
			}
		}

		private string vendorContactName;
		public string VendorContactName
		{
			get
			{
				return this.vendorContactName;
			}
			set
			{
				SetProperty(ref this.vendorContactName, value);
			}
		}

		private ValviRa.Model.Task nextTask;
		/// <summary>
		/// Holds the incomplete tasks sorted by due date, earliest first.
		/// InitializeRelationshipsAsync rebuilds it on every run.
		/// </summary>
		private List<ValviRa.Model.Task> IncompleteTasks { get; set; }
		public ValviRa.Model.Task NextTask {
			get
			{
				return this.nextTask;
			}
			set
			{
				// Tasks equal by id, so SetProperty would keep the copy read before; a reload must replace it.
				nextTask = value;
				OnPropertyChanged();
                OnPropertyChanged("IsPastDue");
				OnPropertyChanged("IsNotPastDue");
			}
		}

		/// <summary>
		/// Both read nextTask directly. The NextTask setter raises change notifications under these
		/// two names so bindings re-read them.
		/// </summary>
		public bool IsPastDue => this.nextTask.IsPastDue();

		public bool IsNotPastDue => !this.nextTask.IsPastDue();

		/// <summary>
		/// Runs the base loading first, because Notes, Tasks and Payments are read straight after
		/// it.
		/// </summary>
		protected async override Task InitializeRelationshipsAsync()
		{
			await base.InitializeRelationshipsAsync();

			// When Notes is null, the count stays hidden and NotesCount becomes null instead of
			// "0".
			this.IsNoteCountVisible = Notes != null && Notes.Count > 0;
			this.NotesCount = Notes?.Count.ToString();

			// GET NEXT TASK
			// Copy tasks
			this.IncompleteTasks = Tasks.Where(task => task.Completed == false).OrderBy(task => task.DueDate).ToList();

			// Example: three tasks with one completed gives an IncompleteTasks list of two and
			// TaskCount "2", and NextTask is the earlier due of those two.
			NextTask = this.IncompleteTasks.FirstOrDefault();
			HasTasks = Tasks.Count > 0;
			HasNextTask = NextTask != null;
			// True only when tasks exist and none are incomplete. With no tasks at all, HasTasks,
			// HasNextTask and AllTasksCompleted are all false.
			AllTasksCompleted = HasTasks && !HasNextTask;
            this.IsTaskCountVisible = this.IncompleteTasks.Count > 0;
            this.TaskCount = this.IncompleteTasks.Count.ToString();

			// GET PENDING PAYMENTS
			List<Model.Payment> pendingPayments = Payments.Where(payment => payment.Completed == false).ToList();
  
			this.IsPaymentCountVisible = pendingPayments.Count > 0;

			if (Payments != null)
				this.PaymentCount = pendingPayments.Count.ToString();
		}

		/// <summary>
		/// Runs after the base load, which supplies Vendor. A stub vendor is shown as "Add Details"
		/// instead of its display name.
		/// </summary>
		public override async Task LoadPageAsync(bool sync = false)
		{
			await base.LoadPageAsync(sync);

			this.VendorDisplayName = this.Vendor.IsStubVendor() ? "Add Details" : this.Vendor.DisplayName();

			this.VendorDetails = this.Vendor.FormattedString("{0} Details");
			this.VendorInformation = this.Vendor.FormattedString("{0} Information");
			this.FindVendor = this.Vendor.FormattedString("Find {0}");
			this.SearchForVendor = this.Vendor.FormattedString("Search for {0}");

			// In C#, string concatenation treats null as empty, and Trim drops the joining space.
			// A first name with no last name gives just the first name, and two missing names give
			// "".
			VendorContactName = (this.Vendor?.ContactFirstName + " " + this.Vendor?.ContactLastName).Trim();

			this.IsVendorSearchVisible = await this.configService.ShouldShowVendorSearchAsync();

			// Runs last, once the vendor is loaded, because the ad request is given this.Vendor.
			SetupAdUnits();
		}

		private string vendorDetails = "Vendor Details";
		public string VendorDetails
		{
			get
			{
				return this.vendorDetails;
			}
			set
			{
				SetProperty(ref vendorDetails, value);
			}
		}

		private string vendorInformation;
		public string VendorInformation
		{
			get
			{
				return this.vendorInformation;
			}
			set
			{
				SetProperty(ref vendorInformation, value);
			}
		}

		private string vendorDisplayName;
		public string VendorDisplayName
		{
			get
			{
				return this.vendorDisplayName;
			}
			set
			{
				SetProperty(ref vendorDisplayName, value);
			}
		}

		private string findVendor = "";
		public string FindVendor
		{
			get
			{
				return this.findVendor;
			}
			set
			{
				SetProperty(ref findVendor, value);
			}
		}

		private string searchForVendor = "";
		public string SearchForVendor
		{
			get
			{
				return this.searchForVendor;
			}
			set
			{
				SetProperty(ref searchForVendor, value);
			}
		}

		private bool isVendorSearchVisible;
		public bool IsVendorSearchVisible
		{
			get
			{
				return this.isVendorSearchVisible;
			}
			set
			{
				SetProperty(ref isVendorSearchVisible, value);
			}
		}

		private ICommand showNoteEditOrListCommand;
		public ICommand ShowNoteEditOrListCommand
		{
			get
			{
				return this.showNoteEditOrListCommand ?? (this.showNoteEditOrListCommand = new Command(async () => await ShowNoteEditOrListAsync()));
			}
		}

		/// <summary>
		/// If Notes has not been loaded yet, it is loaded first. With no notes the editor opens to
		/// add one; otherwise the note list opens.
		/// </summary>
		async Task ShowNoteEditOrListAsync()
		{
			if (this.Notes == null)
			{
				await InitializeRelationshipsAsync();
			}
			if (this.Notes.Count == 0)
			{
				var noteEditPage = new NoteEditPage(null, null, this.Vendor);
				await NavigationService.PushAsync(Navigation, noteEditPage);
			}
			else
			{
				var noteListPage = new NoteListPage(null, this.Vendor);
				await NavigationService.PushAsync(Navigation, noteListPage);
			}
		}

		private ICommand showVendorPaymentListCommand;
		public ICommand ShowVendorPaymentListCommand
		{
			get
			{
				return this.showVendorPaymentListCommand ?? (this.showVendorPaymentListCommand = new Command(async () => await ShowVendorPaymentListAsync()));
			}
		}

		async Task ShowVendorPaymentListAsync()
		{
			// If payment setup is not complete, this only sends "show_payments_tab" over the
			// messaging service and navigates nowhere.
			if (Settings.IsPaymentSetupComplete)
			{
				if (this.Payments == null)
				{
					await InitializeRelationshipsAsync();
				}

				if (this.Payments.Count == 0)
				{
					// With no payments, the add page opens modally, prefilled with this vendor's
					// id, type, category and display name.
					var page = new AddPaymentPage();
					page.Payment.VendorId = this.Vendor.Id;
					page.Payment.VendorTypeName = this.Vendor.VendorTypeName;
					page.Payment.CategoryName = this.Vendor.CategoryName;
					page.Payment.Name = this.Vendor.DisplayName();

					var navPage = new WHNavigationPage(page);
					await NavigationService.PushModalAsync(Navigation, navPage);
				}
				else
				{
					var paymentListPage = new Pages.Vendors.VendorPaymentListPage();
					paymentListPage.Vendor = this.Vendor;
					await NavigationService.PushAsync(this.Navigation, paymentListPage);
				}
			}
			else
			{
				MessagingService.Current.SendMessage("show_payments_tab");
			}
		}

		private ICommand showVendorSearchCommand;
		public ICommand ShowVendorSearchCommand
		{
			get
			{
				return this.showVendorSearchCommand ?? (this.showVendorSearchCommand = new Command(async () => await ShowVendorSearchAsync()));
			}
		}

		async Task ShowVendorSearchAsync()
		{
			// Returns without navigating when IsNetworkConnected, given this message and title,
			// reports no connection.
			if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
				return;
			
			var vendorSearchPage = new VendorSearchPage();
			vendorSearchPage.Vendor = this.Vendor;
			await NavigationService.PushAsync(Navigation, vendorSearchPage);
		}

		private ICommand showVendorEditCommand;
		public ICommand ShowVendorEditCommand
		{
			get
			{
				return this.showVendorEditCommand ?? (this.showVendorEditCommand = new Command(async () => await ShowVendorEditAsync()));
			}
		}

		async Task ShowVendorEditAsync()
		{
			var vendorEditPage = new VendorEditPage();
			vendorEditPage.Vendor = this.Vendor;
			await NavigationService.PushAsync(Navigation, vendorEditPage);
		}

		private ICommand showVendorTaskListCommand;
		public ICommand ShowVendorTaskListCommand
		{
			get
			{
				return this.showVendorTaskListCommand ?? (this.showVendorTaskListCommand = new Command(async () => await ShowVendorTaskListAsync()));
			}
		}

		async Task ShowVendorTaskListAsync()
		{
			var vendorTaskListPage = new VendorTaskListPage();
			vendorTaskListPage.Vendor = this.Vendor;
			await NavigationService.PushAsync(Navigation, vendorTaskListPage);
		}

		private ICommand showNextTaskCommand;
		public ICommand ShowNextTaskCommand
		{
			get
			{
				return this.showNextTaskCommand ?? (this.showNextTaskCommand = new Command(async () => await ShowNextTaskAsync()));
			}
		}

		async Task ShowNextTaskAsync()
		{
			var taskDetailsPage = new TaskDetailPage();
			taskDetailsPage.Task = this.NextTask;
			await NavigationService.PushAsync(Navigation, taskDetailsPage);
		}

		private ICommand changeTaskCompletedStatusCommand;
		public ICommand ChangeTaskCompletedStatusCommand
		{
			get
			{
				return this.changeTaskCompletedStatusCommand ?? (this.changeTaskCompletedStatusCommand = new Command(async () => await ChangeTaskCompletedStatus()));
			}
		}

		/// <summary>
		/// Marks the next task completed, then reruns LoadPageAsync instead of adjusting the task
		/// properties here.
		/// </summary>
		async Task ChangeTaskCompletedStatus()
		{
			await NextTask.ChangeCompletedStateAsync(true, this.Navigation);

			await LoadPageAsync(false);
		}

        public ICommand DeleteVendorCommand
        {
            get
            {
                return new Command(async () => await ShowDeleteConfirmation());
            }
        }

		/// <summary>
		/// The IsBusy guard stops a second tap from opening another dialog. Each confirmation
		/// clears IsBusy in its OnCompleted callback, whatever the answer.
		/// </summary>
		private async Task ShowDeleteConfirmation()
        {
            if (IsBusy || this.Vendor == null)
                return;
            IsBusy = true;

            List<ValviRa.Model.Vendor> items = await VendorStore.GetVendorsForVendorTypeAsync( this.Vendor);
            hasMultipleVendorsOfType = items.Count > 1;
            // Several vendors of this type: plain delete. A single stub vendor: the delete message
            // mentions its tasks when it has any. A single non-stub vendor is reset to a stub
            // instead of removed.
            if (hasMultipleVendorsOfType) {
                ShowVendorDeleteConfirmation();
            } else {
                // not multiple vendors of this type

                if (Vendor.IsStubVendor()) {
                    if (Tasks != null && Tasks.Count > 0) {
                        ShowVendorAndTasksDeleteConfirmation();
                    } else {
                        ShowVendorDeleteConfirmation();
                    }
                } else {
                    ShowResetToStubConfirmation();
                }
            }
        }

        /// <summary>
        /// On confirmation the vendor record is kept: it is reset to a stub, updated in the store,
        /// announced as a list change and reloaded in place, and then the store is pushed.
        /// </summary>
        private void ShowResetToStubConfirmation()
        {
            var message = "Are you sure you want to remove " + this.Vendor.DisplayName() + " as your " + this.Vendor.VendorTypeName + "?";
            MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = message,
                Positive = "Delete",
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result)
                    {
                        this.Vendor.ResetToStub();
                        await VendorStore.UpdateAsync(this.Vendor);

                        MessagingService.Current.SendMessage("Vendor_list_changed");

                        // reload page immediately
                        await LoadPageAsync(false);

                        await StoreManager.PushAsync();
                    }
                    IsBusy = false;
                }
            });
        }

		private void ShowVendorAndTasksDeleteConfirmation()
        {
			var message = "Are you sure you want to delete " + this.Vendor.DisplayName() + " and its tasks?";
			MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
			{
				Title = "Please Confirm",
				Question = message,
				Positive = "Delete",
				Negative = "Cancel",
				OnCompleted = async (result) =>
				{
					if (result)
					{
                        await DeleteVendorAndPopAsync();
                    }
					IsBusy = false;
				}
			});
		}

        private void ShowVendorDeleteConfirmation()
        {
            var message = "Are you sure you want to delete " + this.Vendor.DisplayName() + "?";
            MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = message,
                Positive = "Delete",
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result)
                    {
                        await DeleteVendorAndPopAsync();
                    }
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Removes the vendor, announces the list change and pops this detail page. The store push
        /// comes last, after navigation.
        /// </summary>
        private async Task DeleteVendorAndPopAsync() {
			await StoreManager.VendorStore.RemoveAsync(this.Vendor);

			MessagingService.Current.SendMessage("Vendor_list_changed");

            // navigate on success
            await NavigationService.TryPopAsync(Navigation);  // detail page

            await StoreManager.PushAsync();
        }

        /// <summary>
        /// Called by the ad loader through the delegate interface and handed straight back to it.
        /// </summary>
        public void RecordImpression(string adUnitId)
        {
            this.adLoaderService.RecordImpression(adUnitId);
        }

        /// <summary>
        /// Only the suggestion unit id is handled; content for any other unit id is dropped without
        /// effect.
        /// </summary>
        public void ShowAdUnit(bool visible, AdContent adContent) {
            switch (adContent.AdUnitId) {
				case VendorDetailSuggestionNativeAdUnitId:
					SuggestedVendorAdContent = adContent;
					IsSuggestedVendorVisible = visible;
                    break;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. A null lookup result does nothing.
        /// Unlike the other commands, it pushes through Navigation.PushAsync directly, not
        /// NavigationService.
        /// </summary>
        public async void DisplayBusiness(string businessLookupId)
        {
            BusinessInfo info = await DependencyService.Get<IBusinessService>().GetBusiness(businessLookupId);
            if (info != null)
            {
                var businessDetailPage = new BusinessDetailPage();
                businessDetailPage.Vendor = this.Vendor;
                businessDetailPage.Business = info;
                await Navigation.PushAsync(businessDetailPage);
            }
        }


        private AdContent suggestedVendorAdContent;
        public AdContent SuggestedVendorAdContent {
            get {
                return suggestedVendorAdContent;
            }
            set {
                SetProperty(ref suggestedVendorAdContent, value);
            }
        }
        private ICommand performSuggestedAdClickCommand;
        public ICommand PerformSuggestedAdClickCommand {
            get {
                // Command<string> passes the command parameter through as the ad entry to report
                // for the suggestion unit.
                return this.performSuggestedAdClickCommand ?? (this.performSuggestedAdClickCommand = new Command<string>((adEntry) => this.adLoaderService.HandleAdClick(VendorDetailSuggestionNativeAdUnitId, adEntry)));
            }
        }

        private bool isSuggestedVendorVisible;
        public bool IsSuggestedVendorVisible {
            get {
                return this.isSuggestedVendorVisible;
            }
            set {
                SetProperty(ref isSuggestedVendorVisible, value);
            }
        }


        /// <summary>
		/// Setup the ad units if not already loaded
		/// </summary>
		protected void SetupAdUnits()
		{
			// Example: a load at time T sets the next allowed load to T plus two minutes. Page
			// loads before then keep the ad content already shown.
			if ( DateTime.UtcNow > this.NextReloadAds ) {
				this.adLoaderService.LoadNativeAdUnit(VendorDetailSuggestionNativeAdUnitId, VendorDetailSuggestionTemplateId, this.Wedding, this.Vendor, this);
				NextReloadAds = DateTime.UtcNow.AddMinutes(2);
			}
		}

		private ICommand showVendorWebsiteCommand;
		public ICommand ShowVendorWebsiteCommand
		{
			get
			{
				return this.showVendorWebsiteCommand ?? (this.showVendorWebsiteCommand = new Command(() =>
					{
						if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
							return;

						// Does nothing when the vendor or its ContactUrl is null or empty.
						// Otherwise it opens the URL that BuildRedirectUrl returns from the
						// contact and affiliate URLs, the type name and the lookup ids.
						if (!string.IsNullOrEmpty(this.Vendor?.ContactUrl))
						{
							Launcher.OpenAsync(new Uri(BuildRedirectUrl(this.Vendor.ContactUrl, this.Vendor.AffiliateUrl, Vendor.VendorTypeName, Vendor.BusinessLookupId, Vendor.YelpId2)));
						}
					}));
			}
		}


		private ICommand phoneVendorCommand;
		public ICommand PhoneVendorCommand
		{
			get
			{
				return this.phoneVendorCommand ?? (this.phoneVendorCommand = new Command(() => {
					if (!string.IsNullOrEmpty(this.Vendor?.ContactPhone))
					{
						// The number is URL-encoded before it goes into the tel: URI. For example,
						// "+1 555" becomes "tel:%2B1+555", because WebUtility.UrlEncode turns "+"
						// into "%2B" and a space into "+".
						Launcher.OpenAsync(new Uri("tel:" + WebUtility.UrlEncode(this.Vendor.ContactPhone)));
					}
				}));
			}
		}
	}
}
