/*
 * Gives the guest event edit page a write-only flag that passes its value straight to the page's
 * edit view model.
 */
using FormsToolkit;

using ValviRa.ViewModel.GuestList;

using Xamarin.Forms;
using MvvmHelpers;
using ValviRa.Model;
using Rg.Plugins.Popup.Extensions;
using Plugin.Connectivity;

namespace ValviRa.Pages.GuestList {
    public partial class GuestEventEditPage : GuestEventPageBase {
        /// <summary>
        /// Set this only once RootViewModel is a GuestEventEditViewModel, because the as-cast
        /// yields null for any other view model.
        /// </summary>
        public bool IsNewGuestEvent {
            set {
                ( RootViewModel as GuestEventEditViewModel ).IsNewGuestEvent = value;
            }
        }
    }
}
