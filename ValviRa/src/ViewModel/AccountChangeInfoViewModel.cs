/*
 * Edits the signed-in user's name, email and phone, starting from the values stored in Settings.
 * ChangeAccountCommand runs ChangeAccountAsync, which validates the fields and sends an
 * AccountChangeInfoRequest through the IAuthenticationService obtained from DependencyService. On
 * success it pops the page and shows a toast. A false result or an exception is reported as a
 * "message" alert through MessagingService, and IsBusy keeps two saves from overlapping.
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
    public class AccountChangeInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// These four are plain auto-properties, so setting them raises no change notification
        /// through SetProperty, unlike Message.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        string message;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }
        readonly IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();

        public AccountChangeInfoViewModel(INavigation navigation) : base(navigation)
        {
            // The fields are seeded from Settings so the form opens with the current account
            // values.
            FirstName = Settings.FirstName;
            LastName = Settings.LastName;
            Email = Settings.Email;
            Phone = Settings.Phone;
        }

        ICommand changeAccountCommand;
        public ICommand ChangeAccountCommand =>
            changeAccountCommand ?? (changeAccountCommand = new Command(async () => await ChangeAccountAsync()));

        async Task ChangeAccountAsync()
        {
            // A second tap while a save is in flight returns here without doing anything.
            if (IsBusy)
                return;

            // Phone is optional. A blank or whitespace-only email, first name or last name stops
            // here, before any request is built and before IsBusy is set.
            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please fill in your name and email.",
                    Cancel = "OK"
                });
                return;
            }

            var request = new AccountChangeInfoRequest { firstName = FirstName, lastName = LastName, email = Email, phone = Phone};

            try
            {
                IsBusy = true;
                Message = "Saving...";

                var result = await authService.AccountChangeInfoAsync(request);
                // A null result counts as failure, so the else branch runs and its alert text is
                // then null.
                if (result?.Success ?? false)
                {
                    await NavigationService.TryPopAsync(Navigation);

                    // The toast is requested only after the page has been popped, and its returned
                    // result is not used further.
                    var notifier = DependencyService.Get<IToastNotificator>();
                    var options = new NotificationOptions()
                    {
                        Title = "ValviRa",
                        Description = "Account Updated"
                    };
                    var notificationResult = await notifier.Notify(options);
                }
                else
                {
                    MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                    {
                        Title = "Unable to Update Your Account",
                        Message = result?.Error,
                        Cancel = "OK"
                    });
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                // The extension may yield null, in which case the fixed fallback text below is
                // shown instead.
                var errorMessage = await e.ErrorResponseMessageAsync();
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = errorMessage ?? "We weren't able to update your account.\n\nPlease try again.",
                    Cancel = "OK"
                });
                // Clearing Message and IsBusy lets the user try again.
                Message = string.Empty;
                IsBusy = false;
            }
        }
    }
}
