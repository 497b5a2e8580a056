/*
 * Sets a page name, builds the vendor task list page from its XAML, binds a new view model and
 * sets a refresh message key.
 */
using Xamarin.Forms;

using ValviRa.Model;
using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors
{
    public partial class VendorTaskListPage : VendorPageBase
    {
        public VendorTaskListPage()
        {
            pageName = "Vendor Task List";
            InitializeComponent();

            // Each page instance creates its own view model and hands it this page's Navigation.
            BindingContext = new VendorTaskListViewModel(Navigation);

            RefreshPageMessageKey = "Task_list_changed";
        }
    }
}
