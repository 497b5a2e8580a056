/*
 * Provides the commands for the logged-out start screen. Starting a wedding or joining by
 * invitation each opens a page modally inside a WHNavigationPage, but only when the network check
 * passes and IsBusy is not set. Logging in is not done here: ShowLogin sends two messages and
 * leaves navigation to their receivers. LoadPageAsync loads roles through the role store.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using FormsToolkit;

using ValviRa.Controls;
using ValviRa.Pages;
using ValviRa.Helpers;

namespace ValviRa.ViewModel
{
    public class LoggedOutViewModel : ViewModelBase
    {
        ICommand startWeddingCommand;
        ICommand invitationManualAcceptCommand;

        public LoggedOutViewModel (INavigation navigation) : base (navigation)
        {
        }

        public ICommand StartWeddingCommand =>
            startWeddingCommand ?? (startWeddingCommand = new Command(async () => await ExecuteShowStartWeddingAsync()));

        async Task ExecuteShowStartWeddingAsync()
        {
            // The network check runs before the busy check. Neither method sets IsBusy, so the
            // guard only blocks while other code holds it.
            if (!IsNetworkConnected("Please connect to the Internet to start a wedding.", "Network Required"))
                return;

            if (IsBusy)
                return;

            var nav = new WHNavigationPage (new WeddingCreateDatePage());

            // The "CreatingWedding" message is sent before the modal is pushed.
            MessagingService.Current.SendMessage("CreatingWedding");
            await NavigationService.PushModalAsync (Navigation, nav, true);
        }

        public ICommand InvitationManualAcceptCommand =>
            invitationManualAcceptCommand ?? (invitationManualAcceptCommand =new Command(async () => await InvitationManualAcceptCommandAsync()));

        async Task InvitationManualAcceptCommandAsync()
        {
            if (!IsNetworkConnected("Please connect to the Internet to join a wedding.", "Network Required"))
                return;

            if (IsBusy)
                return;

            var nav = new WHNavigationPage (new InvitationManualAcceptPage());

            await NavigationService.PushModalAsync(Navigation, nav, true);
        }

        /// <summary>
        /// Unlike the other commands, this one is built anew on every read.
        /// </summary>
        public ICommand ShowLoginCommand => new Command (ShowLogin);

        void ShowLogin ()
        {   
            if (IsBusy)
                return;
            
            // IsBusy is set and cleared synchronously around the two sends;
            // "LoggingInExistingWedding" always precedes "navigate_login".
            IsBusy = true;
            MessagingService.Current.SendMessage ("LoggingInExistingWedding");
            MessagingService.Current.SendMessage ("navigate_login");
            IsBusy = false;
        }

        public override Task LoadPageAsync (bool sync = false)
        {
            // The sync argument is ignored; roles are requested for a newly constructed Wedding
            // with both flags set to true.
            return StoreManager.RoleStore.GetItemsForWeddingAsync(new Model.Wedding(), true, true);
        }
    }
}
