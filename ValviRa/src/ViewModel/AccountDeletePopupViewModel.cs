/*
 * Backs a popup that confirms account deletion. DeleteAccountAsync checks connectivity, records
 * analytics events and calls IAuthenticationService.DeleteAccountAsync. On success it closes the
 * popup, then sends "logout" and a confirmation alert through MessagingService. On failure it
 * sends an error alert.
 */
using FormsToolkit;
using Microsoft.AppCenter.Analytics;
using MvvmHelpers.Commands;
using Plugin.GoogleAnalytics;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class AccountDeletePopupViewModel : ViewModelBase
    {
        readonly IAuthenticationService AuthenticationService = DependencyService.Get<IAuthenticationService>();

        public AccountDeletePopupViewModel(INavigation navigation) : base(navigation)
        {
        }

        /// <summary>
        /// Set once the popup has been popped, so later close requests, whether from CloseCommand
        /// or after deletion, do nothing.
        /// </summary>
        bool closed;

        /// <summary>
        /// Each read of this property creates a new AsyncCommand rather than caching one.
        /// </summary>
        public ICommand CloseCommand => new AsyncCommand(ClosePopupAsync);

        async Task ClosePopupAsync()
        {
            // Pops only when the popup stack is non-empty and this view model has not already
            // closed it.
            if (PopupNavigation.Instance.PopupStack.Count > 0 && !closed)
            {
                closed = true;
                await PopupNavigation.Instance.PopAsync();
            }
        }

        public ICommand DeleteAccountCommand => new AsyncCommand(DeleteAccountAsync);

        async Task DeleteAccountAsync()
        {
            if (IsBusy)
                return;

            if (! IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                return;

            IsBusy = true;

            GoogleAnalytics.Current.Tracker.SendEvent("User Action", "Delete Account");
            Analytics.TrackEvent("Delete Account");

            // The popup is popped before "logout" is sent, and the confirmation alert follows
            // both.
            if (await AuthenticationService.DeleteAccountAsync())
            {
                await ClosePopupAsync();
                MessagingService.Current.SendMessage("logout");
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Your account has been deleted.",
                    Message = "",
                    Cancel = "OK"
                });
            }
            else
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops! An error occurred",
                    Message = "Please check your network connection and try again.",
                    Cancel = "OK"
                });
            }

            // Reached after either outcome, so the delete command becomes usable again.
            IsBusy = false;
        }

    }
}
