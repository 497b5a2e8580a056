/*
 * Builds the page from XAML, binds a new view model that is given its Navigation, and forwards a
 * write-only party-size flag to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyNamesEditPage : GuestPartyPageBase
    {
        public GuestPartyNamesEditPage()
        {
            pageName = "Guest Party Names Edit";

            InitializeComponent();

            BindingContext = new GuestPartyNamesEditViewModel(Navigation);
        }

        public bool ShowPartySizeOptions { set {
                // When ViewModel is null or of another type, the assigned value is dropped.
                if (ViewModel is GuestPartyNamesEditViewModel viewModel) { viewModel.ShowPartySizeOptions = value; }
        } }
    }
}
