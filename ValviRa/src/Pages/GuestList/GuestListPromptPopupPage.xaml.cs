/*
 * Shows a prompt popup whose close and guest-list handlers each pop it at most once. The
 * guest-list choice only sets a flag, and the message to show the guest list tab is sent once the
 * popup's disappearing animation has finished. Each appearance is reported to both analytics
 * services.
 */
using System;
using System.Threading.Tasks;
using FormsToolkit;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;
using GoogleAnalytics = Plugin.GoogleAnalytics.GoogleAnalytics;

namespace ValviRa.Pages.GuestList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuestListPromptPopupPage : PopupPage
	{
		readonly string pageName;

		bool shouldSwitchToGuestList;

		/// <summary>
		/// Set by the first handler to run, so repeated taps never pop a second page off the stack.
		/// </summary>
		bool closed;

		public GuestListPromptPopupPage()
		{
			InitializeComponent();
			pageName = "Guest List Prompt Popup";
		}

		async void OnClose(object sender, EventArgs e)
		{
			if (PopupNavigation.Instance.PopupStack.Count > 0 && !closed)
			{
				closed = true;
				await PopupNavigation.Instance.PopAsync();
			}
		}

		async void OnGuestList(object sender, EventArgs e)
		{
			if (!closed)
			{
				closed = true;
				// Set before popping, so the flag is already true when the disappearing animation
				// ends.
				shouldSwitchToGuestList = true;
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					await PopupNavigation.Instance.PopAsync();
				}
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			GoogleAnalytics.Current.Tracker.SendView(pageName);
			Analytics.TrackEvent("View " + pageName);
		}

		protected override async Task OnDisappearingAnimationEndAsync()
		{
			await base.OnDisappearingAnimationEndAsync();
			if (shouldSwitchToGuestList)
			{
				// Cleared before sending, so a later animation end does not resend the message.
				shouldSwitchToGuestList = false;
				MessagingService.Current.SendMessage("show_guest_list_tab");
			}
		}
	}
}
