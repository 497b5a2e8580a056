/*
 * Collects a name, email and password for a new account and submits them, together with the
 * CreateWeddingRequest property, as one CreateAccountAndWeddingRequest through
 * IAuthenticationService. CreateAccountAsync validates the input, checks connectivity, marks the
 * view model busy and reports failures as "message" alerts through MessagingService. On the
 * success path it only awaits the service, and nothing further happens in this class.
 */
using FormsToolkit;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Extensions;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class AccountCreateViewModel : ViewModelBase
    {
        /// <summary>
        /// Read when the command runs and passed to the request's constructor as it stands.
        /// </summary>
        public CreateWeddingRequest CreateWeddingRequest {get; set;}
        string firstName;
        string lastName;
        string email;
        string message;

        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }
        public string LastName
        {
            get => lastName;
            set => SetProperty(ref lastName, value);
        }
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }
        /// <summary>
        /// Unlike the name and email properties, Password has no backing field and raises no change
        /// notification.
        /// </summary>
        public string Password { get; set; }
        readonly IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();

        public AccountCreateViewModel(INavigation navigation) : base(navigation)
        {
        }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        ICommand createAccountCommand;
        public ICommand CreateAccountCommand =>
            createAccountCommand ?? (createAccountCommand = new Command(async () => await CreateAccountAsync()));

        async Task CreateAccountAsync()
        {
            // Repeated taps during a request return immediately.
            if (IsBusy)
                return;

            // All four fields must contain non-whitespace text. Otherwise an alert is sent and no
            // request is built.
            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Password) || string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please fill in your name, email and password.",
                    Cancel = "OK"
                });
                return;
            }

            var request = new CreateAccountAndWeddingRequest(CreateWeddingRequest) {firstName = FirstName, lastName = LastName, email = Email, password = Password};

            try
            {
                // The check runs before IsBusy is set, so returning here leaves the view model
                // idle.
                if (IsNetworkConnected("Please connect to the Internet.", "Network Required") == false)
                    return;

                IsBusy = true;
                Message = "Setting up...";

                var result = await authService.CreateAccountAndWeddingAsync(request);

                // A null result is treated as failure. On success, IsBusy stays true and Message
                // keeps "Setting up...", so the guard above ignores further taps.
                if (!(result?.Success ?? false))
                {
                    MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                    {
                        Title = "Unable to Create Account",
                        Message = result?.Error,
                        Cancel = "OK"
                    });
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                // A null message from the extension falls back to the fixed text below.
                var errorMessage = await e.ErrorResponseMessageAsync();
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = errorMessage ?? "We weren't able to create your account.\n\nPlease check your email and password and try again.",
                    Cancel = "OK"
                });
                Message = string.Empty;
                IsBusy = false;
            }
        }
    }
}
