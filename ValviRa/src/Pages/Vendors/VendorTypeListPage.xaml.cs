/*
 * Builds the vendor type list page from XAML, binds it to a view model, and sets its title and
 * refresh message key.
 */
using ValviRa.ViewModel.Vendor;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Vendors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorTypeListPage : VendorPageBase
    {
        public VendorTypeListPage()
        {
            pageName = "Vendor Type List";
            InitializeComponent();

            // The view model gets this page's Navigation to drive navigation itself.
            BindingContext = new VendorTypeListViewModel(Navigation);

			RefreshPageMessageKey = "VendorType_list_changed";		
        }
    }
}
