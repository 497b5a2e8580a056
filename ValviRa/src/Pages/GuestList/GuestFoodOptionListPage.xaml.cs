/*
 * Sets up a Xamarin.Forms guest food option list page from XAML, binds its view model and sets its
 * refresh message key.
 */
using MvvmHelpers;
using ValviRa.Behaviors;
using ValviRa.Cells;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestFoodOptionListPage : GuestEventPageBase
    {
        public GuestFoodOptionListPage()
        {
            pageName = "Guest Food Option List";
            // Runs first so the XAML elements exist before the binding context is assigned.
            InitializeComponent();
            BindingContext = new GuestFoodOptionListViewModel(Navigation);
            RefreshPageMessageKey = "GuestFoodOption_list_changed";
        }
    }
}
