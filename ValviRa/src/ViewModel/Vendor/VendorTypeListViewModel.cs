/*
 * Shows every vendor type in the store sorted by name, and turns a chosen type into a new stub
 * vendor that opens in the edit page. LoadPageAsync runs the base vendor load, fetches the types,
 * fills in missing category names and sets an empty-state message. CancelAsync closes the modal
 * that holds the list.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using FormsToolkit;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Vendors;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorTypeListViewModel : VendorViewModelBase
    {
        public ObservableRangeCollection<VendorType> VendorTypes { get; } = new ObservableRangeCollection<VendorType>();
        /// <summary>
        /// Rebuilt from VendorTypes on every load; this is the list the view binds to.
        /// </summary>
        public ObservableRangeCollection<VendorType> VendorTypesSorted { get; } = new ObservableRangeCollection<VendorType>();

        public VendorTypeListViewModel(INavigation navigation)
            : base(navigation)
        {
        }

        private void SortVendorTypes()
        {
            VendorTypesSorted.ReplaceRange(VendorTypes.SortByName());
        }

        private async Task SelectVendorTypeAsync(VendorType vendorType)
        {
            if (vendorType != null)
            {
                // The stub takes the type's name as NameEnglish and is marked new, so the base
                // save inserts it and asks about standard tasks.
                var vendor = new ValviRa.Model.Vendor
                {
                    VendorTypeId = vendorType.Id,
                    VendorTypeName = vendorType.Name,
                    CategoryId = vendorType.CategoryId,
                    NameEnglish = vendorType.Name,
                    IsStub = true,
                    IsNewVendor = true
                };
                var page = new VendorEditPage { Vendor = vendor };
                // Read before the push, while the list is still the top page; removing it
                // afterwards means that going back from the edit page skips the list.
                var vendorSelectPage = Navigation.NavigationStack.Last();
                await NavigationService.PushAsync(Navigation, page);
                Navigation.RemovePage(vendorSelectPage);
            }
        }

        private bool noVendorTypesFound;
        public bool NoVendorTypesFound
        {
            get { return noVendorTypesFound; }
            set { SetProperty(ref noVendorTypesFound, value); }
        }

        private string noVendorTypesFoundMessage;
        public string NoVendorTypesFoundMessage
        {
            get { return noVendorTypesFoundMessage; }
            set { SetProperty(ref noVendorTypesFoundMessage, value); }
        }

        #region Commands

        private ICommand selectVendorTypeCommand;
        public ICommand SelectVendorTypeCommand => selectVendorTypeCommand ?? (selectVendorTypeCommand = new Command<VendorType>(async (vendorType) =>
        {
             await SelectVendorTypeAsync(vendorType);
        }));

        #endregion

        #region Loading

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Returns during a load that is still running, and after a cancel.
            if (IsBusy)
                return;

            try
            {
                // Runs before IsBusy is set, because the base load returns early while IsBusy is
                // true; with no Vendor or Vendor Id it does nothing.
                await base.LoadPageAsync(sync);

                IsBusy = true;

                NoVendorTypesFound = false;
                VendorTypes.ReplaceRange(await StoreManager.VendorTypeStore.GetItemsAsync(sync));
                foreach (var item in VendorTypes)
                {
                    // Only missing category names are fetched, one store lookup per type.
                    if (item.CategoryName == null)
                        item.CategoryName = await item.GetCategoryNameAsync();
                }
                SortVendorTypes();

                // Checks the unsorted list, which holds the same items as the sorted one.
                if (VendorTypes.Count == 0)
                {
                    NoVendorTypesFoundMessage = "No VendorTypes Found";
                    NoVendorTypesFound = true;
                }
                else
                {
                    NoVendorTypesFound = false;
                }
            }
            catch (System.Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// A new Command is built each time this property is read.
        /// </summary>
        public ICommand CancelCommand => new Command(async () =>
        {
            await CancelAsync();
        });

        private async Task CancelAsync()
        {
            if (IsBusy)
                return;

            // IsBusy is not reset here, so after a cancel, further cancels and loads on this
            // instance return early.
            IsBusy = true;

            await Navigation.PopModalAsync();
        }
        #endregion
    }
}
