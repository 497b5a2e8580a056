/*
 * Backs the login screen: Email and Password are bindable properties, and LoginCommand validates
 * them, checks the network and calls the authentication service. Results reach the user as
 * "message" alerts through MessagingService, with Message holding a status line while the call
 * runs. A successful login only logs the action. CancelCommand closes the modal, and
 * ResetPasswordCommand pushes the reset-password page.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using FormsToolkit;

using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Helpers;
using ValviRa.Extensions;
using ValviRa.Services;

namespace ValviRa.ViewModel
{
    public class LoginViewModel : ViewModelBase
    {
        readonly IAuthenticationService authService;

        string message;
        public string Message {
            get { return message; }
            set {SetProperty (ref message, value);}
        }

        string email;
        public string Email {
            get { return email; }
            set {SetProperty (ref email, value);}
        }

        string password;
        public string Password {
            get { return password; }
            set {SetProperty (ref password, value);}
        }

        ICommand loginCommand;

        public LoginViewModel (INavigation navigation) : base (navigation)
        {
            // The service is resolved once, when the view model is constructed.
            authService = DependencyService.Get<IAuthenticationService>();
        }

        public ICommand LoginCommand =>
            loginCommand ?? (loginCommand = new Command(async () => await ExecuteLoginAsync()));

        async Task ExecuteLoginAsync()
        {
            if(IsBusy)
                return;

            // Validation reads the backing fields. When it fails, the alert is sent before IsBusy
            // is set, so missing input never marks the view model busy.
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please enter your email and password.",
                    Cancel = "OK"
                });
                return;
            }

            try
            {
                IsBusy = true;
                Message = "Logging in...";

                // IsBusy and the status text are already set by this point, so this early exit
                // resets both itself.
                if (!IsNetworkConnected ("Please connect to the Internet to log in.", "Network Required"))
                {
                    Message = string.Empty;
                    IsBusy = false;
                    return;
                }
                
                LoginResult response = await authService.LoginAsync (email, password);

                // A null response counts as a failure, and its alert then carries a null message.
                if (response?.Success ?? false)
                {
                    // On success, IsBusy stays true and Message keeps "Logging in...".
                    LogService.LogUserAction("Logged In");
                }
                else {
                    MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                    {
                        Title = "Unable to Log In",
                        Message = response?.Error,
                        Cancel = "OK"
                    });

                    IsBusy = false;
                }
            }
            catch(Exception ex)
            {
                // Exceptions thrown by the login call land here. When no error text can be
                // extracted from the exception, the generic message below is shown.
                var errorMessage = await ex.ErrorResponseMessageAsync();

                MessagingService.Current.SendMessage ("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = errorMessage ?? "We weren't able to log you in.\n\nPlease check your email and password and try again.",
                    Cancel = "OK"
                });

                Message = string.Empty;
                
                IsBusy = false;
            }
        }

        public ICommand CancelCommand => new Command(async() => await CancelAsync());

        async Task CancelAsync()
        {
            if(IsBusy)
                return;
            
            // IsBusy is set before the pop is awaited, so repeated taps return early while the
            // modal is closing.
            IsBusy = true;

            await Navigation.PopModalAsync();
        }

        public ICommand ResetPasswordCommand => new Command(async () => await ResetPasswordCommandAsync());

        /// <summary>
        /// This method has no busy guard, and the reset page is pushed onto the current navigation
        /// stack rather than shown modally.
        /// </summary>
        async Task ResetPasswordCommandAsync()
        {
            var page = new AccountResetPasswordPage();

            await NavigationService.PushAsync(Navigation, page, animated: true);
        }
    }
}
