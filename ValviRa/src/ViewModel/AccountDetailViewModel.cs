/*
 * Backs the page for one wedding person's account. Assigning WeddingPerson works out whether it is
 * the signed-in user's own account, the invite and payment rights, and the wording of the labels.
 * LoadPageAsync then decides which switches and owner-only actions appear, and fills in the name,
 * avatar and role. Commands open the account, password and notification pages, upload a new
 * avatar, and open role selection with a one-shot RoleSelected subscription that saves the pick.
 * Leave, remove and transfer ask for confirmation through MessagingService and set IsBusy, which
 * their callbacks clear, so repeat taps are ignored while a prompt is open.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

using ValviRa.Helpers;
using ValviRa.Interfaces;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages;
using ValviRa.Services;

using FormsToolkit;
using Plugin.Toasts;
using Rg.Plugins.Popup.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class AccountDetailViewModel : WeddingPersonViewModelBase
    {
        /// <summary>
        /// Resolved once per view model through DependencyService; used only by PickPhotoAsync to
        /// upload the avatar, while weddingService is used only by the transfer confirmation.
        /// </summary>
        readonly IAuthenticationService AuthenticationService = DependencyService.Get<IAuthenticationService>();
        readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();

        public AccountDetailViewModel(INavigation navigation) : base(navigation) { }

        #region Notification Preferences

        /// <summary>
        /// Set only by the WeddingPerson setter. It is true when the shown person's Id equals
        /// Settings.WeddingPersonId, and it drives the label wording, CanLeaveWedding,
        /// CanRemoveFromWedding and whether PickPhotoAsync does anything.
        /// </summary>
        bool isUsersAccount;
        public bool IsUsersAccount
        {
            get => isUsersAccount;
            set => SetProperty(ref isUsersAccount, value);
        }

        /// <summary>
        /// Holds its initial wording only until WeddingPerson is first assigned, when the setter
        /// rewrites it for the user's own account or someone else's.
        /// </summary>
        string canAccessPaymentsText = "Can I access payments?";
        /// <summary>
        /// This and the other switch visibility and enabled flags are computed only in
        /// LoadPageAsync, so they stay false until a load has run.
        /// </summary>
        bool isCanAccessPaymentsSwitchVisible;
        public bool IsCanAccessPaymentsSwitchVisible
        {
            get => isCanAccessPaymentsSwitchVisible;
            set => SetProperty(ref isCanAccessPaymentsSwitchVisible, value);
        }

        bool isCanAccessPaymentsSwitchEnabled;
        public bool IsCanAccessPaymentsSwitchEnabled
        {
            get => isCanAccessPaymentsSwitchEnabled;
            set => SetProperty(ref isCanAccessPaymentsSwitchEnabled, value);
        }

        /// <summary>
        /// Computed in LoadPageAsync as "owner viewing someone else"; CanTransferProject is then
        /// copied from it, so the two always match after a load.
        /// </summary>
        bool canRemoveFromWedding;
        public bool CanRemoveFromWedding
        {
            get => canRemoveFromWedding;
            set => SetProperty(ref canRemoveFromWedding, value);
        }

        bool canTransferProject;
        public bool CanTransferProject
        {
            get => canTransferProject;
            set => SetProperty(ref canTransferProject, value);
        }

        /// <summary>
        /// The private setter leaves WeddingPerson as the only source: it is recomputed each time a
        /// person is assigned.
        /// </summary>
        bool canAccessPayments;
        public bool CanAccessPayments
        {
            get => canAccessPayments;
            private set => SetProperty(ref canAccessPayments, value);
        }

        public string CanAccessPaymentsText
        {
            get => canAccessPaymentsText;
            set => SetProperty(ref canAccessPaymentsText, value);
        }

        bool isCanInviteSwitchVisible;
        public bool IsCanInviteSwitchVisible
        {
            get => isCanInviteSwitchVisible;
            set => SetProperty(ref isCanInviteSwitchVisible, value);
        }

        bool isCanInviteSwitchEnabled;
        public bool IsCanInviteSwitchEnabled
        {
            get => isCanInviteSwitchEnabled;
            set => SetProperty(ref isCanInviteSwitchEnabled, value);
        }

        /// <summary>
        /// Like CanAccessPayments, this is derived only from the assigned person and can't be set
        /// from a binding.
        /// </summary>
        bool canInvite;
        public bool CanInvite
        {
            get => canInvite;
            private set => SetProperty(ref canInvite, value);
        }

        string canInviteText = "Can I invite others to plan?";
        public string CanInviteText
        {
            get => canInviteText;
            set => SetProperty(ref canInviteText, value);
        }

        /// <summary>
        /// True only when viewing one's own account and not being the wedding owner; a null person
        /// forces false.
        /// </summary>
        private bool canLeaveWedding;
        public bool CanLeaveWedding
        {
            get => canLeaveWedding;
            set => SetProperty(ref canLeaveWedding, value);
        }

        /// <summary>
        /// Written only for a non-null person, so assigning null leaves the previous person's label
        /// in place.
        /// </summary>
        private string transferProjectButtonLabel;
        public string TransferProjectButtonLabel
        {
            get => transferProjectButtonLabel; set => SetProperty(ref transferProjectButtonLabel, value);
        }

        #endregion

        #region Main

        public override WeddingPerson WeddingPerson
        {
            get => base.WeddingPerson;
            set
            {
                base.WeddingPerson = value;

                // With a null person, Equals(null) gives false, so a cleared person never counts
                // as the user's own account.
                IsUsersAccount = Settings.WeddingPersonId.Equals(value?.Id);

                // The null-conditional with ?? false means no person gives no rights, rather than
                // an exception.
                CanInvite = value?.IsWeddingOwnerOrCanInvite() ?? false;
                CanAccessPayments = value?.IsWeddingOwnerOrCanAccessPayments() ?? false;

                // Reads IsUsersAccount, which was set just above for this same value; moving these
                // lines before that assignment would word the labels for the previous person.
                CanInviteText = IsUsersAccount ? "Can I invite others to plan?"
                                       : "Can they invite others to plan?";
                CanAccessPaymentsText = IsUsersAccount ? "Can I access Payments?"
                                       : "Can they access Payments?";

                // On null, the setter stops after clearing CanLeaveWedding, so the transfer label
                // is not rebuilt from a missing first name.
                if (value == null)
                {
                    CanLeaveWedding = false;
                    return;
                }

                // For example, the signed-in owner viewing their own account gets true && false,
                // which is false: the owner can't leave and must transfer the project instead.
                CanLeaveWedding = IsUsersAccount && !value.IsWeddingOwner;
                TransferProjectButtonLabel = "Make " + value.FirstName + " the Project Owner";
            }
        }

        /// <summary>
        /// Does nothing at all when no signed-in person id is stored; currentPerson is read only
        /// after the base load has finished.
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
            // Load notification preferences settings
            if (!string.IsNullOrEmpty(Settings.WeddingPersonId))
            {
                await base.LoadPageAsync(sync);

                // Visible to anyone whose own record says they are the owner or may access
                // payments.
                IsCanAccessPaymentsSwitchVisible = currentPerson?.IsWeddingOwnerOrCanAccessPayments() ?? false;

                // When WeddingPerson is null, !null stays null and ?? false turns it into false.
                // Example: the owner viewing a guest gives true && true, so the switch is enabled;
                // the owner viewing themself gives false.
                IsCanAccessPaymentsSwitchEnabled = (!WeddingPerson?.IsCurrentUser() ?? false) &&
                                                   (currentPerson?.IsWeddingOwner ?? false);

                // Shown when viewing your own account, or to the owner for anyone, but see the
                // next flag for whether it can be toggled.
                IsCanInviteSwitchVisible = (WeddingPerson?.IsCurrentUser() ?? false) ||
                                           (currentPerson?.IsWeddingOwner ?? false);

                // Same rule as the payments switch: only the owner can change it, and never on
                // their own account.
                IsCanInviteSwitchEnabled = (currentPerson?.IsWeddingOwner ?? false) &&
                                           (!WeddingPerson?.IsCurrentUser() ?? false);

                // Uses IsUsersAccount from the setter, an Id comparison with Settings, rather than
                // IsCurrentUser as the switch flags do.
                CanRemoveFromWedding = !IsUsersAccount && (currentPerson?.IsWeddingOwner ?? false);

                CanTransferProject = CanRemoveFromWedding;

                // With a null person both parts are null, so the text becomes a single space, not
                // an exception.
                FullNameText = WeddingPerson?.FirstName + " " + WeddingPerson?.LastName;
                // Without an avatar URL the previous image stays, which at first is the bundled
                // blank profile picture.
                if(WeddingPerson?.AvatarUrl != null)
                    AccountAvatarImage = ImageSource.FromUri(new Uri(WeddingPerson.AvatarUrl));
                // Awaited last, so the role text can appear after the name and avatar.
                if (WeddingPerson != null)
                    RoleText = await WeddingPerson.GetDisplayRoleAsync();
            }
        }

        #endregion

        #region Page Staff

        string roleText = "";
        public string RoleText
        {
            get => roleText;
            set => SetProperty(ref roleText, value);
        }

        string fullNameText = "";
        public string FullNameText
        {
            get => fullNameText;
            set => SetProperty(ref fullNameText, value);
        }

        /// <summary>
        /// Placeholder shown until LoadPageAsync or a successful upload replaces it.
        /// </summary>
        ImageSource accountAvatarImage = ImageSource.FromFile("avatar_blank_profile.png");
        public ImageSource AccountAvatarImage
        {
            get => accountAvatarImage;
            set => SetProperty(ref accountAvatarImage, value);
        }

        #endregion

        #region Contacts

        private ICommand showChangeAccountPageCommand;
        /// <summary>
        /// This command and the two below are created on first read and cached in their fields;
        /// each run pushes a new page instance through NavigationService.
        /// </summary>
        public ICommand ShowAccountChangePageCommand =>
        showChangeAccountPageCommand ?? (showChangeAccountPageCommand = new Command(async () => await ShowChangeAccountPageCommandAsync()));
        async Task ShowChangeAccountPageCommandAsync()
        {
            var changePage = new AccountChangeInfoPage();
            await NavigationService.PushAsync(Navigation, changePage);
        }

        private ICommand showChangePasswordPageCommand;
        public ICommand ShowChangePasswordPageCommand =>
        showChangePasswordPageCommand ?? (showChangePasswordPageCommand = new Command(async () => await ShowChangePasswordPageCommandAsync()));
        async Task ShowChangePasswordPageCommandAsync()
        {
            var changePage = new AccountChangePasswordPage();
            await NavigationService.PushAsync(Navigation, changePage);
        }

        private ICommand showNotificationPreferencesCommand;
        public ICommand ShowNotificationPreferencesCommand =>
            showNotificationPreferencesCommand ?? (showNotificationPreferencesCommand = new Command(async () => await ShowNotificationPreferencesAsync()));
        async Task ShowNotificationPreferencesAsync()
        {
            var notificationPrefPage = new NotificationPreferencesPage();
            await NavigationService.PushAsync(Navigation, notificationPrefPage);
        }

        #endregion

        #region Photo Picker

        private ICommand pickPhotoCommand;

        public ICommand PickPhotoCommand =>
        pickPhotoCommand ?? (pickPhotoCommand = new Command(async () => await PickPhotoAsync()));
        /// <summary>
        /// Only acts on the user's own account and quietly does nothing otherwise. A null byte
        /// array from the picker ends without an upload or a message.
        /// </summary>
        async Task PickPhotoAsync()
        {
            if (IsUsersAccount)
            {
                if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                    return;

                var photoPicker = DependencyService.Get<IPicturePicker>();
                var imageBytes = await photoPicker.GetAvatarImageBytesAsync();

                if (imageBytes != null)
                {
                    try
                    {
                        // After the upload the image is rebuilt from Settings.AvatarUrl, not from
                        // WeddingPerson. Any exception from the upload, the toast or building the
                        // Uri falls into the single generic alert below.
                        await AuthenticationService.AccountChangeAvatarAsync(imageBytes);

                        var notificator = DependencyService.Get<IToastNotificator>();
                        var options = new NotificationOptions
                        {
                            Title = "ValviRa",
                            Description = "Image Updated"
                        };
                        await notificator.Notify(options);

                        AccountAvatarImage = ImageSource.FromUri(new Uri(Settings.AvatarUrl));
                    }
                    catch
                    {
                        MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                        {
                            Title = "Oops",
                            Message = "We weren't able to update your avatar image.\n\nPlease try again.",
                            Cancel = "OK"
                        });
                    }
                }
            }
        }

        #endregion

        #region Role Select

        private ICommand showRoleSelectPageCommand;
        public ICommand ShowRoleSelectPageCommand =>
        showRoleSelectPageCommand ?? (showRoleSelectPageCommand = new Command(async () => await ShowRoleSelectPageAsync()));
        async Task ShowRoleSelectPageAsync()
        {
            // Only the owner may change roles; for anyone else the command does nothing.
            if (currentPerson.IsWeddingOwner)
            {
                if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                    return;
                // Clearing any earlier handler first keeps repeated openings from stacking
                // subscriptions that would each save the role.
                MessagingService.Current.Unsubscribe<Role>(MessageKeys.RoleSelected);
                MessagingService.Current.Subscribe<Role>(MessageKeys.RoleSelected, async (_, newRole) =>
                {
                    // The handler unsubscribes itself on its first message, so each opening of the
                    // picker saves at most one role. It then stores the new role name locally,
                    // pops the picker and pushes the change.
                    MessagingService.Current.Unsubscribe<Role>(MessageKeys.RoleSelected);

                    WeddingPerson.WeddingRole = newRole.Name;
                    await StoreManager.WeddingPersonStore.UpdateAsync(WeddingPerson);

                    await NavigationService.TryPopAsync(Navigation, animated: true);
                    await StoreManager.PushAsync();
                });

                // Whether the person is in the couple is passed to the picker, and their current
                // role is looked up by name so it starts out selected.
                var isPersonInWedding = WeddingPerson.IsInWeddingCouple();

                var currentWeddingRole = await StoreManager.RoleStore.GetRoleAsync(WeddingPerson.WeddingRole);
                var roleSelectPage = new RoleSelectPage(isPersonInWedding)
                {
                    RoleToSelect = currentWeddingRole
                };

                await NavigationService.PushAsync(Navigation, roleSelectPage);
            }
        }

        #endregion

        #region Leave Wedding

        public ICommand LeaveWeddingCommand => new Command(ShowLeaveWeddingConfirmation);
        void ShowLeaveWeddingConfirmation()
        {
            // A missing network connection returns before IsBusy is set, so only the prompt
            // callback is responsible for clearing it.
            if (IsBusy)
                return;
            if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                return;

            IsBusy = true;
            var message = "Are you sure you want to leave this wedding project?";
            MessagingService.Current.SendMessage(MessageKeys.Choice, new MessagingServiceChoice
            {
                Title = message,
                Destruction = "Leave Wedding Project",
                Cancel = "Cancel",
                OnCompleted = async (result) =>
                {
                    // A null result means the prompt was dismissed without choosing an option.
                    if (result == null)
                    {
                        IsBusy = false;
                        return;
                    }

                    // Compared against the same text given as Destruction above; changing one
                    // without the other would make leaving impossible. On a match the user's own
                    // record is removed and a Logout message follows.
                    if (result.Equals("Leave Wedding Project"))
                    {
                        await DeleteWeddingPersonAndPopAsync();
                        MessagingService.Current.SendMessage(MessageKeys.Logout);
                    }

                    IsBusy = false;
                }
            });
        }

        #endregion

        #region Remove from Wedding

        public ICommand RemoveFromWeddingCommand => new Command(ShowRemoveFromWeddingConfirmation);
        void ShowRemoveFromWeddingConfirmation()
        {
            if (IsBusy)
                return;
            if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                return;

            IsBusy = true;

            var message = $"Are you sure you want to remove {WeddingPerson.FirstName} from the team?";
            var positive = $"Remove {WeddingPerson.FirstName}";

            MessagingService.Current.SendMessage(MessageKeys.Question, new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = message,
                Positive = positive,
                Negative = "Cancel",
                OnCompleted = async (result) =>
                {
                    // True means the Positive button "Remove <first name>" was chosen; false only
                    // clears IsBusy.
                    if (result)
                        await DeleteWeddingPersonAndPopAsync();

                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Removes the person from the local store, tells list pages to refresh, pops this page,
        /// and only then pushes store changes to the backend.
        /// </summary>
        async Task DeleteWeddingPersonAndPopAsync()
        {
            await StoreManager.WeddingPersonStore.RemoveAsync(WeddingPerson);
            MessagingService.Current.SendMessage(MessageKeys.WeddingPersonListChanged);

            await NavigationService.TryPopAsync(Navigation);
            await StoreManager.PushAsync();
        }

        #endregion

        #region Delete Account Prompt

        /// <summary>
        /// IsBusy covers only showing the popup; it is cleared as soon as the popup has been
        /// pushed, and the popup carries out the rest.
        /// </summary>
        public ICommand DeleteAccountCommand => new Command(async () => await DeleteAccountPromptAsync());
        async Task DeleteAccountPromptAsync()
        {
            if (IsBusy)
                return;
            if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                return;
            IsBusy = true;

            var deleteAccountPopup = new AccountDeletePopupPage();
            await Navigation.PushPopupAsync(deleteAccountPopup);

            IsBusy = false;
        }

        #endregion

        #region Transfer Wedding Project

        public ICommand TransferWeddingProjectCommand => new Command(ShowTransferProjectConfirmation);
        void ShowTransferProjectConfirmation()
        {
            if (IsBusy)
                return;
            if (!IsNetworkConnected("Please connect to the Internet.", "Network Required"))
                return;

            IsBusy = true;

            var proceedTitle = "OK";
            // proceedTitle serves as both the button text and the value checked in the callback,
            // so the two stay in step.
            var message = $"Are you sure you want to make {WeddingPerson.FirstName} the owner?";

            MessagingService.Current.SendMessage(MessageKeys.Choice, new MessagingServiceChoice
            {
                Title = message,
                Destruction = proceedTitle,
                Cancel = "Cancel",
                OnCompleted = async (result) =>
                {
                    if (result == null)
                    {
                        IsBusy = false;
                        return;
                    }

                    if (result.Equals(proceedTitle))
                    {
                        // On success the person list is pulled again so the changed owner shows,
                        // then this page is popped; a false result shows the network alert
                        // instead.
                        if (await weddingService.TransferProjectTo(WeddingPerson))
                        {
                            await StoreManager.WeddingPersonStore.PullLatestAsync();
                            await NavigationService.TryPopAsync(Navigation, animated: true);
                        }
                        else // !successful
                        {
                            MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                            {
                                Title = "Oops! An error occurred",
                                Message = "Please check your network connection and try again.",
                                Cancel = "OK"
                            });
                        }
                    } // Proceed
                    // Reached for "Cancel" as well as after a transfer attempt, so IsBusy is
                    // cleared on every non-null result.
                    IsBusy = false;
                }
            });
        }

        #endregion
    }
}
