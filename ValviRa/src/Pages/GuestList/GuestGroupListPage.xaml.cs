/*
 * Sets up the guest group list page with a view model that gets this page's Navigation, and a
 * message key stored for refreshes.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using FormsToolkit;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Plugin.Toasts;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestGroupListPage : GuestEventPageBase
    {

        public GuestGroupListPage()
        {
            pageName = "Guest Group List";
            // Loads the XAML-defined controls before the binding context is assigned.
            InitializeComponent();

            BindingContext = new GuestGroupListViewModel(Navigation);


            RefreshPageMessageKey = "GuestGroup_list_changed";
        }
    }
}
