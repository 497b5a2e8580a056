/*
 * Shows the status of a sent invitation that has not been joined yet. Assigning Invitation fills
 * the name and explanation texts and executes LoadPageCommand, and LoadPageAsync looks up the role
 * display name and the avatar. Resend and revoke each post a "choice" message, and the action runs
 * later in its OnCompleted callback when the user picks "OK". Resend calls the wedding service.
 * Revoke removes the invitation from the local store, returns one slot to the wedding's available
 * count, saves and syncs the wedding, and pops the page. Toasts report the outcome.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;
using Plugin.Toasts;

using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Services;
using static ValviRa.Helpers.NavigationService;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class InvitationStatusViewModel : ViewModelBase
    {
        private Invitation invitation;
        public Invitation Invitation
        {
            get => invitation;
            set
            {
                SetProperty(ref invitation, value);
                FullNameText = invitation.FirstName + " " + invitation.LastName;
                // DateSent uses the current culture's long date pattern "D"; if DateSent is null,
                // `?.` yields null and the text reads "... on ." with nothing between.
                YouSentText = "You sent the invitation to " + invitation.FirstName +
                    " at " + invitation.EmailSentTo + " on " + invitation.DateSent?.ToString("D") + ".\n\n"
                    + invitation.FirstName + " has not joined yet.";
                // Every assignment of Invitation executes the base class's LoadPageCommand.
                LoadPageCommand.Execute(null);
            }
        }

        private string busyMessage;
        public string BusyMessage { get => busyMessage; set => SetProperty(ref busyMessage, value); }

        /// <summary>
        /// The blank profile image stays until LoadPageAsync finds an avatar address.
        /// </summary>
        ImageSource invitationAvatarImage = ImageSource.FromFile("avatar_blank_profile.png");
        public ImageSource InvitationAvatarImage { get => invitationAvatarImage; set => SetProperty(ref invitationAvatarImage, value); }

        private readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();

        private string fullNameText = "";
        public string FullNameText { get => fullNameText; set => SetProperty(ref fullNameText, value); }
        private string roleText = "";
        public string RoleText { get => roleText; set => SetProperty(ref roleText, value); }
        private string youSentText = "";
        public string YouSentText { get => youSentText; set => SetProperty(ref youSentText, value); }

        public InvitationStatusViewModel(INavigation navigation) : base(navigation) { }


        #region Buttons
        private ICommand resendInvitationCommand;
        public ICommand ResendInvitationCommand => resendInvitationCommand ??
            (resendInvitationCommand = new Command(ConfirmResendInvitationAsync));

        /// <summary>
        /// Despite its name this method is synchronous: it only posts the confirmation request, and
        /// the resend happens inside the callback.
        /// </summary>
        void ConfirmResendInvitationAsync()
        {
            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required")) return;

            string message = "Are you sure you want to resend the invitation?";

            MessagingService.Current.SendMessage<MessagingServiceChoice>("choice", new MessagingServiceChoice
            {
                Title = message,
                Destruction = "OK",
                Cancel = "Cancel",
                OnCompleted = async result =>
                {
                    // A null result means the choice was dismissed; only the text "OK", the
                    // Destruction label, goes ahead.
                    if (result == null)
                        return;

                    if (result.Equals("OK"))
                    {
                        // The request names the invitation and the current wedding taken from
                        // Settings.
                        TeamInviteRequest request = new TeamInviteRequest
                        {
                            invitationId = Invitation.Id,
                            weddingId = Settings.WeddingId
                        };

                        BusyMessage = "Resending...";
                        IsBusy = true;
                        try
                        {
                            await weddingService.SendTeamInviteAsync(request);
                        }
                        catch (Exception)
                        {
                            // On failure the flag is cleared before the toast, and return skips
                            // the success toast.
                            IsBusy = false;
                            await ShowToastMessage("Invitation could not be sent");
                            return;
                        }
                        IsBusy = false;
                        await ShowToastMessage("Invitation Sent");
                    }
                }
            });
        }

        private ICommand revokeInvitationCommand;
        public ICommand RevokeInvitationCommand => revokeInvitationCommand ??
            (revokeInvitationCommand = new Command(ConfirmRevokeInvitationAsync));
        void ConfirmRevokeInvitationAsync()
        {
            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required")) return;

            string message = "Are you sure you want to revoke (delete) this invitation?";
            MessagingService.Current.SendMessage<MessagingServiceChoice>("choice", new MessagingServiceChoice
            {
                Title = message,
                Destruction = "OK",
                Cancel = "Cancel",
                OnCompleted = async result =>
                {
                    if (result == null)
                        return;

                    if (result.Equals("OK"))
                    {
                        // BusyMessage is set before IsBusy, so the busy indicator shows the revoke
                        // text from the start.
                        BusyMessage = "Revoking...";
                        IsBusy = true;
                        await RevokeInvitationAndPopAsync();
                        await ShowToastMessage("Invitation Revoked");
                        IsBusy = false;
                    }
                }
            });
        }
        /// <summary>
        /// Order matters: the invitation is removed, then the wedding's count goes up by one (for
        /// example 2 becomes 3), then the wedding is saved and synced, and only then is the page
        /// popped.
        /// </summary>
        private async Task RevokeInvitationAndPopAsync()
        {
            await StoreManager.InvitationStore.RemoveAsync(Invitation);

            // Wedding is a base-class member; the count is changed in memory before UpdateAsync
            // stores it.
            Wedding.AvailableInvitations += 1;
            await StoreManager.WeddingStore.UpdateAsync(Wedding);
            await StoreManager.WeddingStore.SyncAsync(true);
            await TryPopAsync(Navigation, true);
        }
        #endregion


        public override async Task LoadPageAsync(Boolean sync = false)
        {
            await base.LoadPageAsync(sync);

            // With a null Invitation a null role key is passed, and a null role leaves RoleText
            // null.
            Role invitationRole = await StoreManager.RoleStore.GetRoleAsync(Invitation?.WeddingRole);
            RoleText = invitationRole?.InvitationDisplayName;

            // The blank avatar is replaced only when an address exists; System.Uri throws if that
            // address is not a valid absolute URI.
            if (Invitation?.AvatarUrl != null) InvitationAvatarImage = ImageSource.FromUri(new System.Uri(Invitation.AvatarUrl));
        }
        /// <summary>
        /// Each toast uses the app name as its title and the given message as its description,
        /// through the IToastNotificator resolved at call time.
        /// </summary>
        async Task ShowToastMessage(string message)
        {
            var text = "ValviRa";
            IToastNotificator notificator = DependencyService.Get<IToastNotificator>();
            var options = new NotificationOptions()
            {
                Title = text,
                Description = message,
            };
            await notificator.Notify(options);
        }
    }
}
