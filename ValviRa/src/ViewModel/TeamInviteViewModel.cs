/*
 * Backs a page for inviting one person to the current wedding's planning team by first name, last
 * name, email and role, with two permission toggles. LoadPageAsync reuses the base wedding load,
 * then shows either the invite form or a purchase area depending on how many invitations remain.
 * It also hides the payments toggle from people without that right and summarizes pending
 * invitations. The role comes from a pushed RoleSelectPage that answers through a "RoleSelected"
 * message. Sending passes checks for busy state, network, remaining invitations (offering a
 * purchase that resends), email verification and required fields, then posts the request, syncs
 * the stores, pops the page and shows a toast.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Toasts;
using FormsToolkit;
using ValviRa.DataStore.Abstractions;
using ValviRa.Services;
using ValviRa.Helpers;
using ValviRa.Model;
using System.Windows.Input;
using ValviRa.Pages;
using Xamarin.Forms;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class TeamInviteViewModel : PremiumViewModelBase
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }

        private Role role;
        public Role Role
        {
            get { return role; }
            // Every role assignment turns the role text black, so any real selection overrides the
            // grey placeholder color.
            private set
            {
                SetProperty(ref role, value);
                RoleTextColor = Color.Black;
            }
        }

        private Color roleTextColor;
        public Color RoleTextColor
        {
            get { return roleTextColor; }
            set { SetProperty(ref roleTextColor, value); }
        }

        private bool canAccessPayments;
        public bool CanAccessPayments
        {
            get { return canAccessPayments; }
            set { SetProperty(ref canAccessPayments, value); }
        }

        private bool canInviteOthers;
        public bool CanInviteOthers
        {
            get { return canInviteOthers; }
            set { SetProperty(ref canInviteOthers, value); }
        }

        private bool isCanAccessPaymentsVisible;
        public bool IsCanAccessPaymentsVisible
        {
            get { return isCanAccessPaymentsVisible; }
            set { SetProperty(ref isCanAccessPaymentsVisible, value); }
        }

        private bool isSendInviteFormVisible;
        public bool IsSendInviteFormVisible
        {
            get { return isSendInviteFormVisible; }
            set { SetProperty(ref isSendInviteFormVisible, value); }
        }

        private bool isPurchaseAreaVisible;
        public bool IsPurchaseAreaVisible
        {
            get { return isPurchaseAreaVisible; }
            set { SetProperty(ref isPurchaseAreaVisible, value); }
        }

        private bool hasOnePendingInvite;
        public bool HasOnePendingInvite
        {
            get { return hasOnePendingInvite; }
            set { SetProperty(ref hasOnePendingInvite, value); }
        }

        private Invitation pendingInvite;
        public Invitation PendingInvite
        {
            get { return pendingInvite; }
            private set { SetProperty(ref pendingInvite, value); }
        }

        private int pendingInviteCount;
        public int PendingInviteCount
        {
            get { return pendingInviteCount; }
            set { SetProperty(ref pendingInviteCount, value); }
        }

        private bool hasMultiplePendingInvites;
        public bool HasMultiplePendingInvites
        {
            get { return hasMultiplePendingInvites; }
            set { SetProperty(ref hasMultiplePendingInvites, value); }
        }

        private Color pendingInvitesBackgroundColor = Color.White;
        public Color PendingInvitesBackgroundColor
        {
            get { return pendingInvitesBackgroundColor; }
            set { SetProperty(ref pendingInvitesBackgroundColor, value); }
        }

        private string availableInvitationsText;
        public string AvailableInvitationsText
        {
            get { return availableInvitationsText; }
            set { SetProperty(ref availableInvitationsText, value); }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }     


        private readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();
        /// <summary>
        /// Placeholder shown before a role is picked. It has only a display name, so its Name is
        /// null and SendTeamInviteAsync rejects it as missing information.
        /// </summary>
        private readonly Role unselectedRole = new Role()
        {
            InvitationDisplayName = "Role"
        };

        public TeamInviteViewModel(INavigation navigation)
            :base(navigation)
        {
            // Order matters: assigning Role sets the color to black, so the grey must be set after
            // it or the placeholder would show black.
            Role = unselectedRole;
            RoleTextColor = Color.FromHex("#aaaab3");
            CanInviteOthers = true;
            // Both toggles start on; LoadPageAsync turns the payments one off when the current
            // person may not see it.
            CanAccessPayments = true;
        }

        /// <summary>
        /// IsBusy is reset in finally, so an exception from any store call still releases the busy
        /// flag that gates the commands.
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
            IsBusy = true;

            try
            {
                await base.LoadPageAsync(sync);
                // The base load leaves Wedding null when there is no wedding id or the store has
                // none even after a sync, and the page cannot work without it.
                if (Wedding == null)
                {
                    await NavigationService.TryPopAsync(Navigation, true);
                    return;
                }

                // Text is chosen by count: 0 asks for a purchase, 1 gives "1 invite available.",
                // and 3 gives "3 invites available.", each with the premium note.
                if (Wedding.AvailableInvitations == 0)
                {
                    AvailableInvitationsText = "Please purchase additional invites to add more people.";
                }
                else if (Wedding.AvailableInvitations == 1)
                {
                    AvailableInvitationsText = $"{Wedding.AvailableInvitations} invite available.\n\nAdditional invites are available with ValviRa Premium.";
                }
                else
                {
                    AvailableInvitationsText = $"{Wedding.AvailableInvitations} invites available.\n\nAdditional invites are available with ValviRa Premium.";
                }

                await LoadProductInfo();

                // Zero invitations swaps the form for the purchase area; any other count shows the
                // form.
                if (Wedding.AvailableInvitations == 0)
                {
                    IsSendInviteFormVisible = false;
                    IsPurchaseAreaVisible = true;
                }
                else
                {
                    IsSendInviteFormVisible = true;
                    IsPurchaseAreaVisible = false;
                }

                var currentPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId, false);
                // The payments toggle is hidden when the current person is missing or lacks
                // owner/payments rights. CanAccessPayments is sent either way, so a hidden toggle
                // is set to false.
                IsCanAccessPaymentsVisible = currentPerson != null ? currentPerson.IsWeddingOwnerOrCanAccessPayments() : false;                

                if (!IsCanAccessPaymentsVisible)
                    CanAccessPayments = false;

                // Example: 1 pending gives HasOnePendingInvite true with PendingInvite set. 3
                // pending gives HasMultiplePendingInvites true, and PendingInvite still holds the
                // first one. 0 pending leaves both flags false and PendingInvite null.
                var pendingInvites = await StoreManager.InvitationStore.GetPendingInvitesAsync();
                PendingInviteCount = pendingInvites.Count;
                HasOnePendingInvite = PendingInviteCount == 1;
                PendingInvite = pendingInvites.FirstOrDefault();          
                HasMultiplePendingInvites = PendingInviteCount > 1;
            }
            finally
            {
                IsBusy = false;
            }
        }

        ICommand showRoleSelectPageCommand;
        public ICommand ShowRoleSelectPageCommand =>
            showRoleSelectPageCommand ?? (showRoleSelectPageCommand = new Command(async () => await ShowRoleSelectAsync()));

        private async Task ShowRoleSelectAsync()
        {
            if (IsBusy)
                return;

            if (!IsNetworkConnected(message: "Please connect to the Internet to continue."))
                return;

            // Dropping any earlier subscription first keeps repeated taps from stacking several
            // handlers on the same message.
            MessagingService.Current.Unsubscribe<Role>("RoleSelected");
            MessagingService.Current.Subscribe<Role>("RoleSelected", async (service, newRole) => 
            {
                // The handler removes itself, so it reacts to one selection only.
                MessagingService.Current.Unsubscribe<Role>("RoleSelected");
                Role = newRole;
                // When more than two pages are stacked and the one under the top is a
                // RoleSelectPage, that page is removed first, so the following single pop clears
                // both.
                if (Navigation.NavigationStack.Count > 2 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is RoleSelectPage)
                {
                    // remove extra page
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                }

                await NavigationService.TryPopAsync(Navigation, true);
            });

            var page = new RoleSelectPage(false, false, false);
            await NavigationService.PushAsync(Navigation, page, true);
        }

        /// <summary>
        /// Any answer other than null or "OK" skips the purchase but still clears IsBusy.
        /// </summary>
        private void ShowPurchaseInvitationsPopup()
        {
            var title = "Would you like to purchase an invitation now?";
            MessagingService.Current.SendMessage(MessageKeys.Choice, new MessagingServiceChoice
            {
                Title = title,
                Destruction = "OK",
                Cancel = "Cancel",
                OnCompleted = new Action<string>(async (result) => 
                {
                    if (result == null)
                        return; // canceled

                    if (result.Equals("OK"))
                    {
                        // The product is looked up by the one-user product id. After a successful
                        // purchase, the wedding is re-read, so SendTeamInviteAsync sees the new
                        // invitation count instead of showing this popup again.
                        var inviteProduct = productsById[PurchaseService.InAppPurchaseManagerOneUserProductId];   
                        if (await PurchaseService.PurchaseItemAsync(inviteProduct))
                        {
                            Wedding = await StoreManager.WeddingStore.GetItemAsync(Settings.WeddingId, false);
                            await SendTeamInviteAsync();
                        }
                    }
                    // Runs after the purchase and send attempt, whatever the answer was.
                    IsBusy = false;
                })});
        }

        ICommand teamInviteLeftPurchaseButtonCommand;
        public ICommand TeamInviteLeftPurchaseButtonCommand =>
            teamInviteLeftPurchaseButtonCommand ?? (teamInviteLeftPurchaseButtonCommand = new Command(async () => await TeamInvitePurchaseInviteAsync(leftButtonProduct)));

        ICommand teamInviteRightPurchaseButtonCommand;
        public ICommand TeamInviteRightPurchaseButtonCommand =>
            teamInviteRightPurchaseButtonCommand ?? (teamInviteRightPurchaseButtonCommand = new Command(async () => await TeamInvitePurchaseInviteAsync(rightButtonProduct)));

        /// <summary>
        /// Shared by both purchase buttons. A successful purchase reloads the page with a sync,
        /// which refreshes the counts, the text, and whether the form or the purchase area is
        /// shown.
        /// </summary>
        private async Task TeamInvitePurchaseInviteAsync(ProductInfo product)
        {
            if (await PurchaseItemAsync(product))
            {
                await LoadPageAsync(true);
            }
        }

        ICommand sendTeamInviteCommand;
        public ICommand SendTeamInviteCommand =>
            sendTeamInviteCommand ?? (sendTeamInviteCommand = new Command(async () => await SendTeamInviteAsync()));

        /// <summary>
        /// The checks run in a fixed order: busy, network, remaining invitations, verified email,
        /// required fields. Only when all pass is the request built from the form, the selected
        /// role's Name, the toggles and Settings.WeddingId.
        /// </summary>
        private async Task SendTeamInviteAsync()
        {
            if (IsBusy)
                return;

            if (!IsNetworkConnected(message: "Please connect to the Internet to continue."))
                return;

            // With no invitations left, the user is offered a purchase instead. That path calls
            // back into this method after buying.
            if (Wedding.AvailableInvitations < 1)
            {
                ShowPurchaseInvitationsPopup();
                return;
            }

            if (!Settings.IsEmailVerified)
            {
                MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                {
                    Title = "Please Finish Your Account Setup",
                    Message = "You cannot invite others until your email is verified.",
                    Cancel = "OK",
                });
                return;
            }

            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName) || string.IsNullOrWhiteSpace(Role?.Name))
            {
                MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please fill in first name, last name, email and role.",
                    Cancel = "OK",
                });
                return;
            }            

            var request = new TeamInviteRequest()
            {                
                firstName = FirstName,
                lastName = LastName,
                email = Email,
                weddingRole = Role.Name,
                canInvite = CanInviteOthers,
                canAccessPayments = CanAccessPayments,
                weddingId = Settings.WeddingId,         
            };

            // IsBusy blocks further taps while the request is in flight. It is cleared only on
            // failure, because on success the page is popped.
            IsBusy = true;
            Message = "Saving...";
            var response = await weddingService.SendTeamInviteAsync(request);

            // A null response counts as a failure. On success, the invitation and wedding stores
            // are synced so pending invites and the remaining count are current before the page
            // closes.
            if (response != null && response.Success)
            {
                await StoreManager.InvitationStore.SyncAsync(true);
                await StoreManager.WeddingStore.SyncAsync(true);
                await NavigationService.TryPopAsync(Navigation, true);
                var notificator = DependencyService.Get<IToastNotificator>();
                var options = new NotificationOptions
                {
                    Title = "ValviRa",
                    Description = $"Invitation sent."
                };
                var result = await notificator.Notify(options);
            }
            else
            {
                MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                {
                    Title = "Unable to Send Invitation",
                    Message = "Failed to send",
                    Cancel = "OK",
                });
                IsBusy = false;
            }
            
        }

        ICommand showPendingInvitesCommand;
        public ICommand ShowPendingInvitesCommand =>
            showPendingInvitesCommand ?? (showPendingInvitesCommand = new Command(async () => await ShowPendingInvitesAsync()));

        private async Task ShowPendingInvitesAsync()
        {
            // The pending-invites row shows the selected color while the team page is pushed and
            // returns to the unselected color once the push call completes.
            PendingInvitesBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];

            var page = new PlanningTeamPage();
            await NavigationService.PushAsync(Navigation, page, true);

            PendingInvitesBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        ICommand showInvitationStatusCommand;
        public ICommand ShowInvitationStatusCommand =>
            showInvitationStatusCommand ?? (showInvitationStatusCommand = new Command(async () => await ShowInvitationStatusAsync()));

        private async Task ShowInvitationStatusAsync()
        {
            // Does nothing when there is no pending invitation, which covers the zero-pending
            // case.
            if (PendingInvite != null)
            {
                var page = new InvitationStatusPage
                {
                    Invitation = PendingInvite
                };

                await NavigationService.PushAsync(Navigation, page, true);
            }
        }
    }
}
