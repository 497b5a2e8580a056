/*
 * Guest-party pages use this base to pass a guest party, a new-party flag and a list of guest
 * events into their view model, and it sets the page's refresh message key. Each property is
 * write-only and forwards its value only when ViewModel is a GuestPartyViewModelBase.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsToolkit;

using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Services;
using ValviRa.Helpers;
using MvvmHelpers;
using Plugin.Connectivity;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
    public class GuestPartyPageBase : WHModelPage
    {
        protected GuestPartyPageBase() : base()
        {
            // This runs before any derived constructor body, so subclasses keep this key unless
            // they assign their own.
            this.RefreshPageMessageKey = "GuestParty_list_changed";
        }

        public GuestParty GuestParty { 
            set
            {
                // When ViewModel is null or of another type, the value is dropped silently, so
                // ViewModel must be set before these properties.
                GuestPartyViewModelBase viewModel = this.ViewModel as GuestPartyViewModelBase;
                if (viewModel != null)
                {
                    viewModel.GuestParty = value;
                }
            }
        }

        public bool IsNewGuestParty
        {
            set
            {
                GuestPartyViewModelBase viewModel = this.ViewModel as GuestPartyViewModelBase;
                if (viewModel != null)
                {
                    viewModel.IsNewGuestParty = value;
                }
            }
        }

        public ObservableRangeCollection<GuestEvent> GuestEvents {
            set
            {
                GuestPartyViewModelBase viewModel = this.ViewModel as GuestPartyViewModelBase;
                if (viewModel != null)
                {
                    viewModel.GuestEvents = value;
                }
            }
        }
    }
}
