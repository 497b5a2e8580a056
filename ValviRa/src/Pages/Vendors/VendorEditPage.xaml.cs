/*
 * Vendor edit screen: each time it appears, it logs a lookup event if the vendor has either
 * identifier, then focuses the first entry.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors
{
    public partial class VendorEditPage : VendorPageBase
    {
        public VendorEditPage()
        {
            pageName = "Vendor Edit";
            InitializeComponent();
            BindingContext = new VendorEditViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A null Vendor fails both checks, so nothing is logged.
            if (Vendor?.BusinessLookupId != null || Vendor?.YelpId2 != null)
            {
                await ViewModel.LogBusinessLookupEvent(Vendor,
                                                       "Vendor Edit after saving",
                                                       false);
            }
            // Focus waits for any logging to finish, plus 500 ms.
            await Task.Delay(500);
            FirstEntry.Focus();
        }

    }
}
