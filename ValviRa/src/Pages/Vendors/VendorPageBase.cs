/*
 * Base page for vendor screens, exposing the vendor held by the page's view model.
 */
using ValviRa.Controls;
using ValviRa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ValviRa.Pages.Vendors
{
    public class VendorPageBase : WHModelPage
    {
        protected VendorPageBase() {
            this.RefreshPageMessageKey = "Vendor_list_changed";
        }

        /// <summary>
        /// The getter returns null, and the setter does nothing, when ViewModel is null or not a
        /// VendorViewModelBase.
        /// </summary>
        public Model.Vendor Vendor { get => (ViewModel as ViewModel.Vendor.VendorViewModelBase)?.Vendor; set { if (this.ViewModel is ViewModel.Vendor.VendorViewModelBase vm) vm.Vendor = value; } }
    }
}
