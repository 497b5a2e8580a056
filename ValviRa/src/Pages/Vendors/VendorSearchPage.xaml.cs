/*
 * Displays vendor search results and logs each business row as it scrolls into view. The
 * constructor binds a VendorSearchViewModel that is given this page's navigation. Each time the
 * page appears, it waits briefly, asks the view model whether the location entry should take
 * focus, and subscribes to "HideKeyboard" messages that unfocus that entry. OnDisappearing removes
 * that subscription.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ValviRa.Controls;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.ViewModel.Vendor;
using ValviRa.Model.Server_Requests;


namespace ValviRa.Pages.Vendors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorSearchPage : VendorPageBase
	{
        public VendorSearchPage()
		{
            pageName = "Vendor Search Results";
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings take their values from this view
            // model.
            this.BindingContext = new VendorSearchViewModel(this.Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // iOS seems to have trouble with the location entry focus if we call it immediately.
            // Wait half a second while page builds
            await Task.Delay(500);

            var VM = this.ViewModel as VendorSearchViewModel;
            // The short-circuit skips the awaited check when the view model is missing or of
            // another type.
            if (VM != null && await VM.ShouldFocusOnLocationEntry())
            {
                this.LocationEntry.Focus();
            }
            MessagingService.Current.Subscribe("HideKeyboard", (m) => {
                if (this.LocationEntry.IsFocused)
                {
                    this.LocationEntry.Unfocus();
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so HideKeyboard messages only unfocus the
            // entry while this page is showing.
            MessagingService.Current.Unsubscribe("HideKeyboard");
        }

        /// <summary>
        /// Fires for every row that becomes visible; non-business rows are ignored.
        /// </summary>
        async void Handle_ItemAppearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            var business = e.Item as BusinessInfo;
            if (business == null)
                return; // only log sent to business cells

            var VM = this.ViewModel as VendorSearchViewModel;
            if (VM != null)
            {
                // The row's position in Businesses goes to both log calls, so both records share
                // one index.
                var itemIndex = VM.Businesses.IndexOf(business);

                // Log to app center
                LogService.LogUserSpecialAction(
                    "Business Shown in Vendor Search",
                    business,
                    this.Vendor?.VendorTypeName,
                    VM.SelectedLocation,
                    itemIndex);

                // Log to local database
                await this.ViewModel.LogBusinessLookupEvent(
                    business,
                    "VendorPicker Business Shown",
                    this.Vendor?.VendorTypeName,
                    false,
                    itemIndex);
            }
        }
    }
}
