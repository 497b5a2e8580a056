/*
 * Builds the guest event list page around a view model and, on its first appearance only,
 * subscribes so that either guest list change message refreshes the page.
 */
using System;
using System.Collections.Generic;
using FormsToolkit;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestEventListPage : GuestEventPageBase
	{
        /// <summary>
        /// Stays true after the first appearance, so later appearances skip the subscriptions
        /// below.
        /// </summary>
        bool isSubscribed;
		public GuestEventListPage ()
		{
            pageName = "Guest Event List";
			InitializeComponent ();
            BindingContext = new GuestEventListViewModel(Navigation);
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isSubscribed)
            {
                isSubscribed = true;
                // Both messages trigger the same UpdatePage call, and the message argument is
                // ignored.
                MessagingService.Current.Subscribe("GuestParty_list_changed", (m) =>
                {
                    UpdatePage();
                });
                MessagingService.Current.Subscribe("GuestPartyPerson_list_changed", (m) =>
                {
                    UpdatePage();
                });
            }
        }
	}
}
