/*
 * Shared base for the vendor screens. It holds the current Vendor, reloads it from the vendor
 * store when the page loads, fills in its type name, category name and formatted address, and
 * loads its tasks, notes and payments into lists that derived view models read. Saving inserts a
 * new vendor or updates an existing one, broadcasts a list change, offers standard tasks for a new
 * vendor and pushes store changes. Derived classes change this through
 * ShouldReloadVendorOnPageLoad, ShouldSaveVendor, NavigateOnVendorSaveAsync, DismissPage and
 * InitializeRelationshipsAsync, and can build redirect links with BuildRedirectUrl.
 */
using System;
using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;
using System.Text;
using ValviRa.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Net;
using ValviRa.Services;
using ValviRa.Helpers;
using ValviRa.Controls;
using ValviRa.Pages.Tasks;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The store manager's vendor store, used by SaveTheVendor for inserts and updates.
        /// </summary>
        protected DataStore.Abstractions.IVendorStore VendorStore => StoreManager.VendorStore;
        readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();

        protected VendorViewModelBase(INavigation navigation)
            : base(navigation)
        {
        }
        
        private ValviRa.Model.Vendor vendor;
        public Model.Vendor Vendor
        {
            get { return vendor; }
            set 
            {
                // Vendors equal by id, so SetProperty would keep the copy read before; a reload must replace it.
                vendor = value;
                OnPropertyChanged();
                // Copies the vendor's flag each time Vendor is assigned, and a null vendor gives
                // false; later changes to the vendor's own IsNewVendor do not reach this property.
                IsNewVendor = value?.IsNewVendor ?? false;
            }
        }

        private bool isNewVendor;
        protected bool IsNewVendor
        {
            get { return isNewVendor; }
            private set { SetProperty(ref isNewVendor, value); }
        }

        // List members defined for efficency to reduce queries
        // Lists should be considered top level arguments that need
        // to be initialized within the correct method
        protected List<Model.Task> Tasks { get; private set; }
        protected List<Note> Notes { get; private set; }
        protected List<Model.Payment> Payments { get; private set; }

        protected virtual async Task InitializeRelationshipsAsync()
        {
            // All three lists stay null until this runs; LoadPageAsync calls it last, after the
            // reload, so the lists belong to the stored vendor.
            Tasks = await StoreManager.TaskStore.GetTasksForVendorAsync(Vendor);
            Notes = await StoreManager.NoteStore.GetNotesForVendorAsync(Vendor);
            Payments = await StoreManager.PaymentStore.GetPaymentsForVendorAsync(Vendor);
        }

        #region Loading

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Without a vendor id there is nothing to reload, and the IsBusy check keeps this from
            // overlapping a save or a derived load that is running.
            if (IsBusy || Vendor?.Id == null)
                return;

            try
            {
                if (ShouldReloadVendorOnPageLoad())
                {
                    // Replaces Vendor with the stored copy, and the setter then refreshes
                    // IsNewVendor from it.
                    Vendor = await StoreManager.VendorStore.GetItemAsync(Vendor.Id, false);

                    if (Vendor == null)
                    {
                        // A vendor missing from the store closes the page instead of showing old
                        // data.
                        await DismissPage();
                        return;
                    }
                }
                Vendor.VendorTypeName = await Vendor.GetVendorTypeNameAsync();
                Vendor.CategoryName = await Vendor.GetCategoryNameAsync();

                VendorAddress = AddressFormatter.FormatAddress(Vendor);

                await InitializeRelationshipsAsync();
            }
            catch (System.Exception ex)
            {
                // Errors go to the "error" message and are not passed up to the caller; the
                // relationship lists may then stay unset.
                MessagingService.Current.SendMessage("error", ex);
            }
        }
        protected virtual async Task DismissPage()
        {
            await NavigationService.TryPopAsync(Navigation);
        }
        protected virtual bool ShouldReloadVendorOnPageLoad()
        {
            return true; //this is the default for all derived VM except for EditVendorVM
        }
        #endregion

        #region Handlers for Commands defined in Base. When Create Task added, moved here
        private ICommand addTaskCommand;
        public ICommand AddTaskCommand => addTaskCommand ?? (addTaskCommand = new Command(async () =>
        {
             await AddNewTask();
        }));

        protected async Task AddNewTask()
        {
            var page = new ValviRa.Pages.Tasks.AddTaskPage();
            // The new task is filled in with this vendor's id and names and shown modally inside
            // its own navigation page.
            page.Task.VendorId = Vendor.Id;
            page.Task.VendorTypeName = Vendor.VendorTypeName;
            page.Task.CategoryName = Vendor.CategoryName;
            var navPage = new WHNavigationPage(page);
            await NavigationService.PushModalAsync(Navigation, navPage);
        }

        private ICommand saveVendorCommand;
        public ICommand SaveVendorCommand => saveVendorCommand ?? (saveVendorCommand = new Command(async () =>
        {
             await SaveVendorAsync();
        }));

        private string vendorAddress;
        public string VendorAddress
        {
            get { return vendorAddress; }
            set { SetProperty(ref vendorAddress, value); }
        }

        // Save

        protected virtual async Task SaveVendorAsync()
        {
            // Blocks a second save while a load or save is running.
            if (IsBusy)
                return;

            if (ShouldSaveVendor())
            {
                if (!string.IsNullOrEmpty(vendor.Name) && !Equals(vendor.Name, vendor.NameEnglish)) //if Name has been modified by user from original Yelp name, it's no longer a stub
                    vendor.IsStub = false;

                await SaveTheVendor();
                
                // Sent after the store write, so listeners reload the vendor as saved.
                MessagingService.Current.SendMessage("Vendor_list_changed");

                // For a new vendor, navigation is left to the choice callback; otherwise the page
                // navigates at once.
                if (IsNewVendor)
                    ShowAddTasksConfirmation();
                else
                    await NavigateOnVendorSaveAsync();

				// Runs once the choice message has been sent, without waiting for the user's
				// answer, so for a new vendor this push can come before the tasks are added.
				await StoreManager.PushAsync();
			}
        }

        protected async Task SaveTheVendor()
        {
            IsBusy = true;
            try
            {         
                if (vendor != null)
                {
                    // This is the page flag set by the Vendor setter, not the vendor's own flag.
                    if (IsNewVendor)
                    {
                        // The vendor's flag is cleared before the insert, so the stored vendor is not
                        // marked new; the page's flag stays for the tasks question and the close.
                        vendor.IsNewVendor = false;
                        await VendorStore.InsertAsync(vendor);
                    }
                    else
                    {
                        // Existing vendors are updated in place in the store.
                        await VendorStore.UpdateAsync(vendor);
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual Task NavigateOnVendorSaveAsync()
        {
            // By default there is nothing to navigate to, and the task is already complete.
            return Task.FromResult(0);
        }

        protected virtual bool ShouldSaveVendor()
        {
            // By default every save goes ahead.
            return true;
        }

        void ShowAddTasksConfirmation()
        {
            var itemsToSelect = new[] {
                "Save vendor with tasks",
                "Save vendor without tasks",
            };

            var title = "Would you like to add the standard tasks for this business?";

            var opts = new MessagingServiceChoice()
            {
                Title = title,
                Cancel = null,
                Items = itemsToSelect,
                OnCompleted = async (result) =>
                {
                    // Only the first item adds the tasks; with any other result the page still
                    // navigates.
                    if (Equals(result, itemsToSelect[0]))
                    {
                        await AddTasksToNewVendorAsync();
                    }
                    await NavigateOnVendorSaveAsync();
                }
            };

            MessagingService.Current.SendMessage("choice", opts);
        }

        protected async Task AddTasksToNewVendorAsync()
        {
            await weddingService.AddTasksToVendorAsync(Vendor);
            // Pulls the latest tasks so the store holds the tasks the service created.
            await StoreManager.TaskStore.PullLatestAsync(false);
        }
        #endregion

        protected string BuildRedirectUrl(string url, string affiliateUrl, string vendorType,
            string businessLookupId, string yelpId)
        {
            // escape the result 
            var urlEscaped = WebUtility.UrlEncode(url);
            // A null vendor type gives an empty t parameter.
            var vendorTypeEscaped = vendorType == null ? "" : WebUtility.UrlEncode(vendorType);
            var sb = new StringBuilder($"https://www.vendorredirects.example/app/redirect/?u={urlEscaped}&t={vendorTypeEscaped}&d={Settings.DeviceId}");

            // The optional parameters are added only when present, in the order bl, sl, au.
            if (!string.IsNullOrEmpty(businessLookupId))
            {
                sb.Append($"&bl={businessLookupId}");
            }

            if (!string.IsNullOrEmpty(yelpId))
            {
                sb.Append($"&sl={yelpId}");
            }

            // Pass affiliateUrl into VC Redirect Controller
            if (!string.IsNullOrEmpty(affiliateUrl))
            {
                // The affiliate url is encoded the same way as the target url.
                var escaped = WebUtility.UrlEncode(affiliateUrl);
                sb.Append($"&au={escaped}");
            }

            return sb.ToString();
        }
    }
}
