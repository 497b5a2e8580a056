/*
 * Sends a password-reset request for the entered email. The command builds an
 * AccountResetPasswordRequest from Email, awaits the authentication service, pops the page and
 * shows a toast. Any failure becomes an alert, and IsBusy blocks repeat taps.
 */
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValviRa.Helpers;
using ValviRa.Services;

using FormsToolkit;
using Plugin.Toasts;

namespace ValviRa.ViewModel
{
    public class AccountResetPasswordViewModel : ViewModelBase
    {
        readonly IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();

        #region Main

        /// <summary>
        /// A plain auto-property with no change notification; it is read only when the command runs
        /// and is sent as it is.
        /// </summary>
        public string Email { get; set; }

        #endregion

        public AccountResetPasswordViewModel(INavigation navigation) : base(navigation) { }

        #region Reset ValviRa Account

        private ICommand accountResetPasswordCommand;
        public ICommand AccountResetPasswordCommand =>
            accountResetPasswordCommand ?? (accountResetPasswordCommand = new Command(async () => await AccountResetPasswordAsync()));

        async Task AccountResetPasswordAsync()
        {
            // Together with the finally block below, this makes concurrent taps return at once
            // instead of sending a second request.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;


                var request = new AccountResetPasswordRequest()
                {
                    email = Email
                };

                await authService.AccountResetPasswordAsync(request);

                // The page is popped before the toast is awaited, so the confirmation appears
                // after leaving the form.
                await NavigationService.TryPopAsync(Navigation);

                var notificator = DependencyService.Get<IToastNotificator>();
                var options = new NotificationOptions
                {
                    Title = "Password Reset",
                    Description = "Please check your email."
                };
                await notificator.Notify(options);
            }
            catch
            {
                // A failure at any step in the try block shows this same network-worded alert.
                MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = "We weren't able to reset your password.\n\nPlease check your network connection and try again.",
                    Cancel = "OK"
                });
            }
            finally
            {
                // Runs on both success and failure, so the command becomes usable again either
                // way.
                IsBusy = false;
            }
        }

        #endregion
    }
}
