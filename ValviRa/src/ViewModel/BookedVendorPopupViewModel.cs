/*
 * Holds the booked-vendor popup's prompt. After the base load, the generic default wording is
 * replaced by a template that Vendor.FormattedString fills in.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using ValviRa.Model.Extensions;

namespace ValviRa.ViewModel
{
    public class BookedVendorPopupViewModel : Vendor.VendorViewModelBase
    {
        #region Main

        /// <summary>
        /// Used only until LoadPageAsync replaces it.
        /// </summary>
        string promptText = "Would you like to add the vendor information now?";
        public string PromptText
        {
            get => promptText;
            set => SetProperty(ref promptText, value);
        }

        public BookedVendorPopupViewModel(INavigation navigation) : base(navigation)
        { }

        #endregion

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);
            // The {0} slot in the template is handed to the Vendor extension to fill, after the
            // base class has loaded the vendor.
            PromptText = Vendor.FormattedString("Would you like to add the {0} information now?");
        }
    }
}
