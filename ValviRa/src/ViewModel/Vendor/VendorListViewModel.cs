using FormsToolkit;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model.Extensions;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorListViewModel : ViewModelBase
    {
        /// <summary>
        /// Segment indices mean different things depending on IsSearchVisible: with search shown, 0
        /// is the vendor-type search view, 1 groups by type and 2 lists by name; with search
        /// hidden, 0 groups by type and 1 lists by name.
        /// </summary>
        public const int Search = 0;
        private const int ByType = 1;
        private const int ByName = 2;
        private const int ByType_NoSearch = 0;
        private const int ByName_NoSearch = 1;

        /// <summary>
        /// Resolved once when the view model is built and queried on every LoadPageAsync to decide
        /// whether the search segment exists.
        /// </summary>
        readonly IConfigService configService = DependencyService.Get<IConfigService>();

        /// <summary>
        /// Filled only when the search segment is active, since LoadPageAsync loads either types or
        /// vendors, not both.
        /// </summary>
        public ObservableRangeCollection<Model.VendorType> VendorTypes { get; } = new ObservableRangeCollection<Model.VendorType>();
        /// <summary>
        /// Raw vendor list from the store; the UI binds to VendorsGrouped, which SortVendors
        /// rebuilds from this.
        /// </summary>
        public ObservableRangeCollection<Model.Vendor> Vendors { get; } = new ObservableRangeCollection<Model.Vendor>();
        public ObservableRangeCollection<Grouping<string, Model.Vendor>> VendorsGrouped { get; } = new ObservableRangeCollection <Grouping<string, Model.Vendor>>();

        public VendorListViewModel(INavigation navigation) : base(navigation)
        {
            // Restores the persisted segment through the setter, so a stored value other than 0
            // also recomputes IsShowingVendors and runs LoadPageCommand if it already exists.
            SelectedSegment = Settings.VendorListCookie;
        }

        private Model.Vendor selectedVendor;
        public Model.Vendor SelectedVendor
        {
            get => selectedVendor;
            set
            {
                OnPropertyChanged();
                SetProperty(ref selectedVendor, value);
            }
        }

        private Model.VendorType selectedVendorType;
        public Model.VendorType SelectedVendorType
        {
            get => selectedVendorType;
            set
            {
                OnPropertyChanged();
                SetProperty(ref selectedVendorType, value);
            }
        }

        private bool isSearchVisible;
        public bool IsSearchVisible
        {
            get => isSearchVisible;
            set
            {
                // IsShowingVendors is derived here so LoadPageAsync can branch on it right after
                // assigning this property.
                SetProperty(ref isSearchVisible, value);
                if (value == false)
                {
                    IsShowingVendors = true;
                }
                else
                {
                    // With search available, the Search segment shows vendor types instead of
                    // vendors.
                    IsShowingVendors = SelectedSegment != Search;
                }
            }
        }

        /// <summary>
        /// A null vendor just clears the selection and navigates nowhere.
        /// </summary>
        async Task ShowVendorDetailAsync(Model.Vendor vendor)
        {
            SelectedVendor = vendor;

            if (vendor != null)
            {
                var page = new Pages.Vendors.VendorDetailPage
                {
                    Vendor = vendor,
                };

                await NavigationService.PushAsync(this.Navigation, page);

                // reset selected item
                SelectedVendor = null;
            }
        }

        /// <summary>
        /// Rebuilds VendorsGrouped from Vendors using the segment meaning for the current layout.
        /// Example: search visible with segment 2 lists by name, while search hidden with segment 1
        /// does the same.
        /// </summary>
        private void SortVendors()
        {
            IEnumerable<Grouping<string, Model.Vendor>> vendorsSorted = null;
            // The segment index must be read against the layout that matches IsSearchVisible. A
            // value matching no case falls back to grouping by type.
            if (this.IsSearchVisible)
            {
                // we can search by type 
                switch (SelectedSegment)
                {
                    case ByType:
                    // Segment 0 with search visible also lands here, grouping by type.
                    default:
                        vendorsSorted = Vendors.FilterAndGroupByType();
                        break;
                    case ByName:
                        vendorsSorted = Vendors.FilterByName();
                        break;
                }
            } else
            {
                // no searching: adjust sort type segments
                switch (SelectedSegment)
                {
                    case ByType_NoSearch:
                    default:
                        vendorsSorted = Vendors.FilterAndGroupByType();
                        break;
                    case ByName_NoSearch:
                        vendorsSorted = Vendors.FilterByName();
                        break;
                }
            }
  
            // ReplaceRange swaps the whole grouped list in one batch instead of item by item.
            VendorsGrouped.ReplaceRange(vendorsSorted);
        }

        private bool noVendorsFound;
        public bool NoVendorsFound
        {
            get => noVendorsFound;
            set => SetProperty(ref noVendorsFound, value);
        }

        private string noVendorsFoundMessage;
        public string NoVendorsFoundMessage
        {
            get => noVendorsFoundMessage;
            set => SetProperty(ref noVendorsFoundMessage, value);
        }

        private int selectedSegment;
        public int SelectedSegment
        {
            get => selectedSegment;
            set
            {
                // Recomputing and reloading happen only on a real change, so assigning the same
                // segment does not trigger a reload.
                if (selectedSegment != value)
                {
                    SetProperty(ref selectedSegment, value);

                    // Example: search visible and segment 0 sets IsShowingVendors to false, so the
                    // reload fetches vendor types.
                    if (IsSearchVisible == true && value == Search)
                    {
                        IsShowingVendors = false;
                    } else
                    {
                        IsShowingVendors = true;
                    }

                    // Passes false as the sync flag; the null check skips the reload while the
                    // command is not yet available.
                    LoadPageCommand?.Execute(false);
                }

                // Persisted on every assignment, changed or not, so the constructor can restore it
                // next time.
                Settings.VendorListCookie = value;
            }
        }

        private bool isShowingVendors;
        public bool IsShowingVendors
        {
            get => isShowingVendors;
            set
            {
                SetProperty(ref isShowingVendors, value);
            }
        }

        async Task AddNewVendor()
        {
            // The modal is wrapped in its own navigation page so the vendor type list can push
            // further pages inside it.
            var v = new Controls.WHNavigationPage(new Pages.Vendors.VendorTypeListPage());
            await NavigationService.PushModalAsync(this.Navigation, v);
        }

        ICommand addVendorCommand;
        /// <summary>
        /// Commands are created lazily on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand AddVendorCommand =>
            addVendorCommand ?? (addVendorCommand = new Command(async () => await AddNewVendor()));

        ICommand showVendorDetailCommand;
        public ICommand ShowVendorDetailCommand =>
            showVendorDetailCommand ?? (showVendorDetailCommand = new Command<Model.Vendor>(async (vendor) => await ShowVendorDetailAsync(vendor)));

        ICommand searchVendorTypeCommand;
        public ICommand SearchVendorTypeCommand =>
            searchVendorTypeCommand ?? (searchVendorTypeCommand = new Command<Model.VendorType>(async (vendorType) => await SearchVendorTypeAsync(vendorType)));

        /// <summary>
        /// Opens a search page seeded with a stub vendor for the chosen type; a null type or a null
        /// stub leaves navigation untouched.
        /// </summary>
        async Task SearchVendorTypeAsync(Model.VendorType vendorType)
        {

            if (vendorType == null)
                return;

            var stubVendor = await vendorType.GetStubVendor();

            if (stubVendor != null)
            {
                // The stub gets the type's display name so the search page can show it.
                stubVendor.VendorTypeName = vendorType.Name;
                var page = new Pages.Vendors.VendorSearchPage
                {
                    Vendor = stubVendor,
                };

                await NavigationService.PushAsync(this.Navigation, page);
            }
        }

        bool isInitialized = false;
        bool isLoading;

        public override async Task LoadPageAsync(bool sync = false)
        {
            // A call that arrives while a load is running is dropped rather than queued.
            if (isLoading) return;

            try
            {
                isLoading = true;

                if (!isInitialized)
                {
                    // The busy indicator is raised only for the first load; later refreshes run
                    // without it.
                    IsBusy = true;
                }

                // Visibility is fetched on every load, and assigning it re-derives
                // IsShowingVendors before the branch below.
                IsSearchVisible = await configService.ShouldShowVendorSearchAsync();

                if (IsShowingVendors)
                {
                    await LoadVendorsAsync(sync);
                }
                else
                {
                    await LoadVendorTypesAsync(sync);
                }

                // Set only after a successful load, so a failed first load shows the busy
                // indicator again next time.
                isInitialized = true;
            }
            catch (Exception ex)
            {
                // Errors are broadcast under the "error" key instead of being rethrown to the
                // command.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = true;
                IsBusy = false;
                // Cleared in finally so a failure does not block every later load.
                isLoading = false;
            }
        }

        private async Task LoadVendorsAsync(bool sync = false)
        {
            // Cleared first so a stale empty-state message is hidden while loading.
            NoVendorsFound = false;
            Vendors.ReplaceRange(await StoreManager.VendorStore.GetItemsAsync(sync));

            // populate display name, category name and vendor type name
            foreach (var vendor in Vendors)
            {
                // Each vendor is updated in place; names that are already set are kept, and
                // lookups are awaited one vendor at a time.
                vendor.ListDisplayName = vendor.VendorListDisplayName();

                if (vendor.CategoryName == null) vendor.CategoryName = await vendor.GetCategoryNameAsync();
                if (vendor.VendorTypeName == null) vendor.VendorTypeName = await vendor.GetVendorTypeNameAsync();
            }

            SortVendors();

            // Emptiness is judged on the sorted groups, which are what the list actually displays.
            if (VendorsGrouped.Count == 0)
            {
                NoVendorsFoundMessage = "No Vendors Found";
                NoVendorsFound = true;
            }
            else
            {
                NoVendorsFound = false;
            }
        }

        private async Task LoadVendorTypesAsync(bool sync = false)
        {
            // The store result is materialized into a list, then sorted by name before replacing
            // VendorTypes.
            var items = (await StoreManager.VendorTypeStore.GetItemsAsync(sync)).ToList();
            VendorTypes.ReplaceRange(items.SortByName());
        }
    }
}
