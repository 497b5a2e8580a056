/*
 * Runs the screen where a user accepts a wedding invitation. The InvitationInfo passed to the
 * constructor, together with the saved email in Settings, decides whether the email and password
 * fields show, whether an existing account is assumed, and the wording of the button and header.
 * The accept command posts "LoggingInExistingWedding", then sends the invitation code and password
 * to the authentication service, and shows an alert on any failure. Reset password pushes a page
 * prefilled with the email, and cancel pops the modal. The label properties are recomputed on
 * every read from state fixed in the constructor.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;

using ValviRa.Helpers;
using ValviRa.Extensions;
using ValviRa.Model.Server_Requests;
using ValviRa.Services;
using ValviRa.Pages;
using static ValviRa.Helpers.NavigationService;

namespace ValviRa.ViewModel
{
    public class InvitationAcceptViewModel : ViewModelBase
    {
        bool HasExistingAccount { get; set; }
        public string DoneButtonLabelText
        {
            get
            {
                // A non-null acceptance date means the invitation is already used, so the button
                // offers a login instead of joining.
                if (InvitationInfo?.dateAccepted != null) return "Log in";
                else return "Join the Wedding";
            }
        }
        public bool IsShowingEmailAndPassword
        {
            get
            {
                // Credentials are shown unless the invitee login equals the saved email; a null
                // invitation or a null login always shows them.
                if (InvitationInfo?.inviteeLogin == null || !InvitationInfo.inviteeLogin.Equals(Settings.Email)) return true;
                else return false;
            }
        }
        public string HeaderStatusLabelText
        {
            get
            {
                string labelText = "We found your wedding code to join the wedding planning.";
                if(IsShowingEmailAndPassword)
                {
                    // Whether this header asks the user to log in or to create an account follows
                    // only from HasExistingAccount, which the constructor sets.
                    if (HasExistingAccount) labelText += "\n\nPlease log in to your account to continue.";
                    else labelText += "\n\nPlease create an account by choosing a password.";
                }

                return labelText;
            }
        }
        public bool IsShowSwitchWeddingLabel
        {
            get
            {
                return HasExistingAccount;
            }
        }
        public bool IsShowForgotPasswordButton
        {
            get
            {
                return HasExistingAccount;
            }
        }

        public string Email { get; set; }
        public string Password { get; set; }
        private InvitationInfo InvitationInfo { get; set; }

        private readonly IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();

        public InvitationAcceptViewModel(INavigation navigation, InvitationInfo invitationInfo) : base(navigation)
        {
            
            InvitationInfo = invitationInfo;   
            Email = invitationInfo?.emailSentTo;

           // An existing account is assumed only when the invitee login matches the address the
           // invitation was sent to; with a null invitation the flag stays false.
           if (invitationInfo?.inviteeLogin != null && invitationInfo.inviteeLogin.Equals(invitationInfo.emailSentTo))
                HasExistingAccount = true;
            
        }
        public string Message { get => message; set => SetProperty(ref message, value); }
        
        private string message = "Joining...";


        private ICommand acceptInvitationOrGoToLoginCommand;
        public ICommand AcceptInvitationOrGoToLoginCommand => acceptInvitationOrGoToLoginCommand ??
                    (acceptInvitationOrGoToLoginCommand = new Command(async () => await AcceptInvitationOrGoToLoginAsync()));
        async Task AcceptInvitationOrGoToLoginAsync()
        {
            // The busy flag blocks a second tap while an acceptance request is still running.
            if (IsBusy)
                return;

            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required")) return;

            IsBusy = true;

            MessagingService.Current.SendMessage("LoggingInExistingWedding");
            try
            {
                LoginResult loginResult = await authService.AcceptInvitationAsync(InvitationInfo?.invitationCode, Password);

                // A null result counts as a failure, the same as Success being false.
                if (!(loginResult?.Success ?? false)) // not successful
                {
                    MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                    {
                        Title = "Oops",
                        Message = loginResult?.Error ?? "Unable to Accept Invitation",
                        Cancel = "OK"
                    });


                    // The busy flag is cleared only on this failure path and in the catch block,
                    // so a successful acceptance leaves it set.
                    IsBusy = false;
                }

            }
            catch (Exception error)
            {
                // The server's error text is used when it can be read; otherwise the fallback
                // asking the user to check the password is shown.
                string errorMessage = await error.ErrorResponseMessageAsync();

                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = errorMessage ?? "We weren't able to log you in.\n\nPlease check your password and try again.",
                    Cancel = "OK"
                });

                // Clears the default "Joining..." text after a failed attempt.
                Message = string.Empty;


                IsBusy = false;
            }
        }

        #region ResetPasswordButtonCommand
        /// <summary>
        /// Unlike the accept command, a new Command is built on every read of this property.
        /// </summary>
        public ICommand ResetPasswordCommand => new Command(async () => await ResetPasswordCommandAsync());
        async Task ResetPasswordCommandAsync()
        {
            AccountResetPasswordPage ResetPasswordPage = new AccountResetPasswordPage(Email);
            await PushAsync(Navigation, ResetPasswordPage, true);
        }
        #endregion

        #region CancelButtonCommand
        public ICommand CancelCommand => new Command(async () => await CancelAsync());
        async Task CancelAsync()
        {
            // Cancel sets the busy flag and never clears it; the modal page is popped afterwards.
            if (IsBusy)
                return;
            IsBusy = true;

            await Navigation.PopModalAsync();
        }
        #endregion
    }
}
