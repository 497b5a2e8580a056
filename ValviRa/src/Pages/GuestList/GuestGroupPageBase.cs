/*
 * Base page for guest-group screens that sets the refresh message key and forwards a guest group
 * and its new-or-existing flag to the view model.
 */
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList {
    public class GuestGroupPageBase : WHModelPage {
        protected GuestGroupPageBase() {
            RefreshPageMessageKey = "GuestGroup_list_changed";
        }

        public GuestGroup GuestGroup {
            set {
                // The value is silently dropped unless ViewModel is already a
                // GuestGroupViewModelBase, so ViewModel must be assigned first.
                if (ViewModel is GuestGroupViewModelBase model) {
                    model.GuestGroup = value;
                }
            }
        }

        public bool IsNewGuestGroup {
            set {
                if (ViewModel is GuestGroupViewModelBase model) {
                    model.IsNewGuestGroup = value;
                }
            }
        }

    }
}
