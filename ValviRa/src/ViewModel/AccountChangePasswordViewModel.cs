/*
 * Lets the user change the account password. ChangePasswordAsync checks that all three fields are
 * filled and that both new entries match. It then sends the current and new password in an
 * AccountChangePasswordRequest through IAuthenticationService. Success pops the page and shows a
 * toast. A false result or an exception raises a "message" alert via MessagingService and clears
 * IsBusy, so the command can run again.
 */
using FormsToolkit;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Extensions;
using ValviRa.Helpers;
using ValviRa.Model.Server_Requests;
using ValviRa.Services;
using Xamarin.Forms;
using Plugin.Toasts;

namespace ValviRa.ViewModel
{
    public class AccountChangePasswordViewModel : ViewModelBase
    {
        string message;

        public string CurrentPassword { get; set; }
        /// <summary>
        /// NewPassword1 and NewPassword2 hold the new password and its retyped copy; only
        /// NewPassword1 is sent to the server.
        /// </summary>
        public string NewPassword1 { get; set; }
        public string NewPassword2 { get; set; }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }
        readonly IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();

        public AccountChangePasswordViewModel(INavigation navigation) : base(navigation)
        {
        }

        ICommand changePasswordCommand;
        /// <summary>
        /// Created once on first read and cached in the field.
        /// </summary>
        public ICommand ChangePasswordCommand =>
            changePasswordCommand ?? (changePasswordCommand = new Command(async () => await ChangePasswordAsync()));

        async Task ChangePasswordAsync()
        {
            // Ignores taps while a request is already running.
            if (IsBusy)
                return;

            // All three fields are required, and whitespace-only input counts as empty. When one
            // is missing, an alert is sent and no request is made.
            if (string.IsNullOrWhiteSpace(CurrentPassword) || string.IsNullOrWhiteSpace(NewPassword1) || string.IsNullOrWhiteSpace(NewPassword2))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please fill in your current password, new password and retype your new password.",
                    Cancel = "OK"
                });
                return;
            }

            // Both values are non-null here because of the check above, so Equals cannot throw.
            // The comparison is ordinal and case-sensitive, so "Abc1" and "abc1" are rejected as
            // different.
            if (!NewPassword2.Equals(NewPassword1))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Passwords Don't Match",
                    Message = "New password does not match the retype password field.",
                    Cancel = "OK"
                });
                return;
            }

            // Because the two entries matched, sending NewPassword1 alone is enough.
            var request = new AccountChangePasswordRequest { password = CurrentPassword, newPassword = NewPassword1 };

            try
            {
                IsBusy = true;
                Message = "Saving...";

                var result = await authService.AccountChangePasswordAsync(request);
                // A null result is treated as a failed change.
                if (result?.Success ?? false)
                {
                    await NavigationService.TryPopAsync(Navigation);

                    var notifier = DependencyService.Get<IToastNotificator>();
                    var options = new NotificationOptions()
                    {
                        Title = "ValviRa",
                        Description = "Password Updated"
                    };
                    var notificationResult = await notifier.Notify(options);
                }
                else
                {
                    MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                    {
                        Title = "Unable to Update Your Password",
                        Message = result?.Error,
                        Cancel = "OK"
                    });
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                // When the extension returns null, the generic fallback text below is used.
                var errorMessage = await e.ErrorResponseMessageAsync();
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = errorMessage ?? "We weren't able to update your account.\n\nPlease try again.",
                    Cancel = "OK"
                });
                Message = string.Empty;
                IsBusy = false;
            }
        }
    }
}
