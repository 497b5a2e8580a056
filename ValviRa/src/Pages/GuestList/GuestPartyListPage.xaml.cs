/*
 * Shows guest parties through a GuestPartyListViewModel built with the page's Navigation. The
 * write-only RsvpStatusFilter passes its value to that view model. The page also calls UpdatePage
 * when the "GuestPartyPerson_list_changed" message arrives.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList
{
    /// <summary>
    /// Lists the guest parties, optionally filtered by RSVP status.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuestPartyListPage : GuestEventPageBase
    {
        /// <summary>
        /// OnAppearing runs on every display, so this flag limits the subscription to one; it is
        /// never reset, and the handler stays registered after the page disappears.
        /// </summary>
        bool isSubscribed = false;

        public GuestPartyListPage()
        {
            pageName = "Guest Party List";
			InitializeComponent ();

            BindingContext = new GuestPartyListViewModel(Navigation);

			RefreshPageMessageKey = "GuestParty_list_changed";
        }

        public GuestPartyRsvpStatus? RsvpStatusFilter
        {
            set {
                // If ViewModel is not a GuestPartyListViewModel, the cast gives null and the
                // filter value is dropped.
                var vm = ViewModel as GuestPartyListViewModel;
                if (vm != null) {
                    vm.RsvpStatusFilter = value;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isSubscribed)
            {
                isSubscribed = true;

                // Update the UI when we are notified of save events.
                FormsToolkit.MessagingService.Current.Subscribe("GuestPartyPerson_list_changed", (service) =>
                {
                    UpdatePage();
                });
            }
        }
	}
}
