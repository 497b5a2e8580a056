/*
 * Lets a user type a wedding code and looks up the matching invitation through the wedding
 * service. An unknown code and an already accepted invitation each produce an alert. A valid,
 * unaccepted invitation opens InvitationAcceptPage with the fetched info. The busy flag stops
 * re-entry and is always cleared in the finally block, while cancel pops the modal.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;

using ValviRa.Helpers;
using ValviRa.Extensions;
using ValviRa.Services;
using ValviRa.Pages;
using static ValviRa.Helpers.NavigationService;
namespace ValviRa.ViewModel
{
    public class InvitationManualAcceptViewModel : ViewModelBase
    {
        public string WeddingCode { get; set; }

        /// <summary>
        /// The wedding service is resolved once, when the view model is created.
        /// </summary>
        private readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();

        public InvitationManualAcceptViewModel(INavigation navigation) : base(navigation) { }

        private ICommand invitationManualAcceptCommand;
        public ICommand InvitationManualAcceptCommand =>
            invitationManualAcceptCommand ??
            (invitationManualAcceptCommand = new Command(async () => await InvitationManualAcceptAsync()));

        async Task InvitationManualAcceptAsync()
        {
            if (IsBusy)
                return;

            // Without a network connection the method returns before IsBusy is set, so nothing
            // needs resetting.
            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required")) return;

            IsBusy = true;
            try
            {
            //Get the Invitation Info by the provided invitation code
            InvitationInfo invitationInfo = await weddingService.GetInvitationInfoAsync(WeddingCode);

            if(invitationInfo == null) //If the invitation comes back as null, ask them to check the wedding code and try again.
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = "This invitation does not exist. Please check your wedding code and try again.",
                    Cancel = "OK"
                });
            }
            else if(invitationInfo.dateAccepted != null) //If the invitation comes back as accepted, ask them to login to the existing wedding.
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "This invitation has already been accepted.",
                    Message = "Please log in to continue.",
                    Cancel = "OK"
                });
            }
            else
            {
                // Only invitations that exist and are not yet accepted reach this step.
                InvitationAcceptPage InvitationPage = new InvitationAcceptPage(invitationInfo);
                await PushAsync(Navigation, InvitationPage, true);
            }
            }
            finally
            {
                // The flag is cleared even if the lookup throws; the exception still leaves this
                // method after the finally block runs.
                IsBusy = false;
            }
        }

        #region CancelButtonCommand
        public ICommand CancelCommand => new Command(async () => await CancelAsync());
        async Task CancelAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // The busy flag stays set after the modal is popped.
            await Navigation.PopModalAsync();
        }
        #endregion
    }
}
