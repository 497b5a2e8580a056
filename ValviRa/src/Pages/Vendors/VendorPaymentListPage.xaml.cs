/*
 * Builds the vendor payment list page: names it, loads its XAML, then binds a view model given
 * this page's Navigation.
 */
#region

using MvvmHelpers;
using ValviRa.Model;
using ValviRa.ViewModel.Vendor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace ValviRa.Pages.Vendors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorPaymentListPage : VendorPageBase
    {
        public VendorPaymentListPage()
        {
            pageName = "Vendor Payment List";

            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings resolve against elements that
            // already exist.
            BindingContext = new VendorPaymentListViewModel(Navigation);

            RefreshPageMessageKey = "Payment_list_changed";
        }
    }
}
