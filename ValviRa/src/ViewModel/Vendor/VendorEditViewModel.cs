/*
 * Backs the vendor edit page. On load it blanks a stub vendor's name when that name equals
 * NameEnglish, builds the title strings from the vendor type and formats the address. It tells the
 * base class not to reload the vendor on page load. New vendors are dismissed as a modal and
 * existing ones are popped from the stack, whether by saving or by cancelling.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Vendors;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorEditViewModel : VendorViewModelBase
    {
        private string vendorDetails = "";
		public string VendorDetails
		{
			get
			{
				return this.vendorDetails;
			}
			set
			{
				SetProperty(ref vendorDetails, value);
			}
		}

        private string pageTitle = "";
        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }
            set
            {
                SetProperty(ref pageTitle, value);
            }
        }

        public VendorEditViewModel(INavigation navigation)
			: base(navigation)
		{}

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // object.Equals handles nulls, so a stub with both names null also gets Name set to
            // "".
            if (this.Vendor.IsStubVendor() && Equals(this.Vendor.Name, this.Vendor.NameEnglish)) {
                this.Vendor.Name = "";
            }

            this.VendorDetails = "Enter " + this.Vendor.VendorTypeName + " Details";
            this.PageTitle = "Edit " + this.Vendor.VendorTypeName;

            this.VendorAddress = AddressFormatter.FormatAddress(this.Vendor);
        }

        protected override bool ShouldReloadVendorOnPageLoad() {
            return false;
        }

        /// <summary>
        /// An existing vendor gets no cancel icon (null); only a new vendor gets
        /// "cancel_button.png".
        /// </summary>
        public string CancelIcon {
            get {
                if (!this.IsNewVendor) {
                    // no cancel - will auto back
                    return null;
                }
                return "cancel_button.png";
            }
        }


        private ICommand showAddressEditCommand;
		public ICommand ShowAddressEditCommand
		{
			get
			{
				return this.showAddressEditCommand ?? (this.showAddressEditCommand = new Command(async () => await ShowAddressEditAsync()));
			}
		}

		async Task ShowAddressEditAsync()
		{
			var addressEditPage = new AddressEditPage();
			addressEditPage.Addressable = this.Vendor;
			await NavigationService.PushAsync(Navigation, addressEditPage);
		}

        protected async override Task SaveVendorAsync()
        {
            await base.SaveVendorAsync();
            // After the base save, an existing vendor that has a BusinessLookupId or a YelpId2
            // gets a business lookup event logged. New vendors are never logged here.
            if (!this.IsNewVendor) {
                if (this.Vendor?.BusinessLookupId != null || this.Vendor?.YelpId2 != null) {
                    await LogBusinessLookupEvent(this.Vendor, "Vendor Edit after saving", false, null);
                }
            }
        }

        protected async override Task DismissPage()
        {
            // New vendors are closed with a modal pop and existing ones with a normal pop; both
            // saving and CancelCommand come through here.
            if (this.IsNewVendor) {
                await NavigationService.TryPopModalAsync(Navigation);
            } else {
                await NavigationService.TryPopAsync(Navigation);
            }
        }

        public ICommand CancelCommand {
            get {
                return new Command(async () => await DismissPage());
            }
        }

        protected async override Task NavigateOnVendorSaveAsync()
        {
            await DismissPage();
        }
    }
}
