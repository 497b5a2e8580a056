using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Xamarin.Essentials;
using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    /// <summary>
    /// The More menu, shown as a modal. Each Show* command highlights its row, opens the row's page
    /// inside the modal, then restores the row colour, as the Home cards do.
    /// </summary>
    public class MoreViewModel : ViewModelBase, IAccountSetupReminderSource
    {
        public MoreViewModel(INavigation navigation) : base(navigation)
        {
        }

        public string PageTitle => "More";

        public string NavigationIcon => "cancel_button.png";

        private ICommand cancelCommand;
        public ICommand CancelCommand => this.cancelCommand ?? (this.cancelCommand = new Command(async () => await NavigationService.TryPopModalAsync(this.Navigation)));

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // The messages icon carries the unread mark when any conversation has an unread item,
            // as the Home menu icon does.
            bool hasUnread = false;
            // Counts are awaited one conversation at a time, and the loop stops at the first one
            // with unread items. With no conversations the plain icon is kept.
            IEnumerable<Conversation> conversations = await this.StoreManager.ConversationStore.GetItemsAsync(sync);
            foreach (Conversation conversation in conversations)
            {
                if (await conversation.GetUnreadChatItemCountAsync() > 0)
                {
                    hasUnread = true;
                    break;
                }
            }
            this.ChatIcon = hasUnread ? "chat_icon_unread.png" : "chat_icon.png";

            var pendingInvites = await StoreManager.InvitationStore.GetPendingInvitesAsync();
            this.HasPendingInvites = pendingInvites.Count > 0;
            // The label is built even for zero ("0 pending invites"); HasPendingInvites hides it
            // then. For example, 1 gives "1 pending invite" and 3 gives "3 pending invites".
            this.PendingInvitesLabel = pendingInvites.Count == 1 ? "1 pending invite" : $"{pendingInvites.Count} pending invites";

            // Null strings concatenate as empty, so with no wedding loaded the text is " & ".
            this.WeddingInfoText = this.Wedding?.Name1 + " & " + this.Wedding?.Name2;
            // A null WeddingInfos makes the lifted comparison false. The switch shows only with
            // two or more weddings.
            this.IsSwitchWeddingVisible = Settings.WeddingInfos?.Count > 1;

            // A null Email still builds the sentence, with nothing between "as" and the full stop.
            this.AccountVerifyEmailText = "You signed up as " + Settings.Email + ". Please check your email and verify your email address.";
            this.IsShowingVerifyEmailReminder = !Settings.IsEmailVerified;
        }

        private string chatIcon = "chat_icon.png";
        public string ChatIcon
        {
            get => this.chatIcon;
            set => SetProperty(ref this.chatIcon, value);
        }

        private bool hasPendingInvites;
        public bool HasPendingInvites
        {
            get => this.hasPendingInvites;
            set => SetProperty(ref this.hasPendingInvites, value);
        }

        private string pendingInvitesLabel = "";
        public string PendingInvitesLabel
        {
            get => this.pendingInvitesLabel;
            set => SetProperty(ref this.pendingInvitesLabel, value);
        }

        private string weddingInfoText = "";
        public string WeddingInfoText
        {
            get => this.weddingInfoText;
            set => SetProperty(ref this.weddingInfoText, value);
        }

        private bool isSwitchWeddingVisible;
        public bool IsSwitchWeddingVisible
        {
            get => this.isSwitchWeddingVisible;
            set => SetProperty(ref this.isSwitchWeddingVisible, value);
        }

        private string accountVerifyEmailText = "";
        public string AccountVerifyEmailText
        {
            get => this.accountVerifyEmailText;
            set => SetProperty(ref this.accountVerifyEmailText, value);
        }

        private bool isShowingVerifyEmailReminder;
        public bool IsShowingVerifyEmailReminder
        {
            get => this.isShowingVerifyEmailReminder;
            set => SetProperty(ref this.isShowingVerifyEmailReminder, value);
        }

        /// <summary>
        /// Row colours start as White, not as UnselectedItemBackground, so a row takes the resource
        /// colour only after its first tap. Each command owns one row: Messages, then More1 to
        /// More12. More10 is the help site and More11 is the conversation.
        /// </summary>
        private Color moreMessagesBackgroundColor = Color.White;
        public Color MoreMessagesBackgroundColor
        {
            get => this.moreMessagesBackgroundColor;
            set => SetProperty(ref this.moreMessagesBackgroundColor, value);
        }

        private Color more1BackgroundColor = Color.White;
        public Color More1BackgroundColor
        {
            get => this.more1BackgroundColor;
            set => SetProperty(ref this.more1BackgroundColor, value);
        }

        private Color more2BackgroundColor = Color.White;
        public Color More2BackgroundColor
        {
            get => this.more2BackgroundColor;
            set => SetProperty(ref this.more2BackgroundColor, value);
        }

        private Color more3BackgroundColor = Color.White;
        public Color More3BackgroundColor
        {
            get => this.more3BackgroundColor;
            set => SetProperty(ref this.more3BackgroundColor, value);
        }

        private Color more4BackgroundColor = Color.White;
        public Color More4BackgroundColor
        {
            get => this.more4BackgroundColor;
            set => SetProperty(ref this.more4BackgroundColor, value);
        }

        private Color more5BackgroundColor = Color.White;
        public Color More5BackgroundColor
        {
            get => this.more5BackgroundColor;
            set => SetProperty(ref this.more5BackgroundColor, value);
        }

        private Color more6BackgroundColor = Color.White;
        public Color More6BackgroundColor
        {
            get => this.more6BackgroundColor;
            set => SetProperty(ref this.more6BackgroundColor, value);
        }

        private Color more7BackgroundColor = Color.White;
        public Color More7BackgroundColor
        {
            get => this.more7BackgroundColor;
            set => SetProperty(ref this.more7BackgroundColor, value);
        }

        private Color more8BackgroundColor = Color.White;
        public Color More8BackgroundColor
        {
            get => this.more8BackgroundColor;
            set => SetProperty(ref this.more8BackgroundColor, value);
        }

        private Color more9BackgroundColor = Color.White;
        public Color More9BackgroundColor
        {
            get => this.more9BackgroundColor;
            set => SetProperty(ref this.more9BackgroundColor, value);
        }

        private Color more10BackgroundColor = Color.White;
        public Color More10BackgroundColor
        {
            get => this.more10BackgroundColor;
            set => SetProperty(ref this.more10BackgroundColor, value);
        }

        private Color more11BackgroundColor = Color.White;
        public Color More11BackgroundColor
        {
            get => this.more11BackgroundColor;
            set => SetProperty(ref this.more11BackgroundColor, value);
        }

        private Color more12BackgroundColor = Color.White;
        public Color More12BackgroundColor
        {
            get => this.more12BackgroundColor;
            set => SetProperty(ref this.more12BackgroundColor, value);
        }

        /// <summary>
        /// Highlights a row, pushes its page, and restores the row once the push completes.
        /// </summary>
        private async Task ShowPageAsync(Func<Xamarin.Forms.Page> createPage, Action<Color> setRowColor)
        {
            // The row is highlighted before the page is created, so the cost of building the page
            // falls while the row shows as selected.
            setRowColor((Color)Application.Current.Resources["SelectedItemBackground"]);
            await NavigationService.PushAsync(this.Navigation, createPage());
            // The colour comes back once the push completes, which is when the page appears, not
            // when the user returns. If the push throws, the row stays highlighted. A missing
            // resource key throws KeyNotFoundException, and a value that is not a Color throws
            // InvalidCastException.
            setRowColor((Color)Application.Current.Resources["UnselectedItemBackground"]);
        }

        private ICommand showConversationsCommand;
        public ICommand ShowConversationsCommand => this.showConversationsCommand ?? (this.showConversationsCommand = new Command(async () =>
            await ShowPageAsync(() => new ConversationListPage(), color => this.MoreMessagesBackgroundColor = color)));

        private ICommand showTeamInvitePageCommand;
        public ICommand ShowTeamInvitePageCommand => this.showTeamInvitePageCommand ?? (this.showTeamInvitePageCommand = new Command(async () =>
            await ShowPageAsync(() => new TeamInvitePage(), color => this.More2BackgroundColor = color)));

        private ICommand showPendingInvitesCommand;
        /// <summary>
        /// This command opens PlanningTeamPage, as ShowPlanningTeamPageCommand does, but it
        /// highlights row 12 instead of row 4.
        /// </summary>
        public ICommand ShowPendingInvitesCommand => this.showPendingInvitesCommand ?? (this.showPendingInvitesCommand = new Command(async () =>
            await ShowPageAsync(() => new PlanningTeamPage(), color => this.More12BackgroundColor = color)));

        private ICommand showPremiumPageCommand;
        public ICommand ShowPremiumPageCommand => this.showPremiumPageCommand ?? (this.showPremiumPageCommand = new Command(async () =>
        {
            // As on Home, the connection is checked before highlighting.
            if (!IsNetworkConnected("Please connect to the Internet to continue."))
            {
                // No row is highlighted when there is no connection.
                return;
            }

            await ShowPageAsync(() => new PremiumPage(), color => this.More1BackgroundColor = color);
        }));

        private ICommand showWeddingProfilePageCommand;
        public ICommand ShowWeddingProfilePageCommand => this.showWeddingProfilePageCommand ?? (this.showWeddingProfilePageCommand = new Command(async () =>
            await ShowPageAsync(() => new WeddingProfilePage(), color => this.More3BackgroundColor = color)));

        private ICommand showPlanningTeamPageCommand;
        public ICommand ShowPlanningTeamPageCommand => this.showPlanningTeamPageCommand ?? (this.showPlanningTeamPageCommand = new Command(async () =>
            await ShowPageAsync(() => new PlanningTeamPage(), color => this.More4BackgroundColor = color)));

        private ICommand showExportPageCommand;
        public ICommand ShowExportPageCommand => this.showExportPageCommand ?? (this.showExportPageCommand = new Command(async () =>
            await ShowPageAsync(() => new ExportPage(), color => this.More5BackgroundColor = color)));

        private ICommand showPlanningActivityCommand;
        public ICommand ShowPlanningActivityCommand => this.showPlanningActivityCommand ?? (this.showPlanningActivityCommand = new Command(async () =>
            await ShowPageAsync(() => new ActivityListPage(), color => this.More6BackgroundColor = color)));

        private ICommand showSelectWeddingPageCommand;
        /// <summary>
        /// The list is taken as Settings holds it at the moment of the tap.
        /// </summary>
        public ICommand ShowSelectWeddingPageCommand => this.showSelectWeddingPageCommand ?? (this.showSelectWeddingPageCommand = new Command(async () =>
            await ShowPageAsync(() => new WeddingSelectPage { WeddingInfos = Settings.WeddingInfos }, color => this.More7BackgroundColor = color)));

        private ICommand showAccountDetailPageCommand;
        public ICommand ShowAccountDetailPageCommand => this.showAccountDetailPageCommand ?? (this.showAccountDetailPageCommand = new Command(async () =>
        {
            // The person is fetched before highlighting, so the row stays unselected during the
            // fetch. Whatever the store returns, null included, is handed to the page.
            WeddingPerson weddingPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
            await ShowPageAsync(() => new AccountDetailPage { WeddingPerson = weddingPerson }, color => this.More8BackgroundColor = color);
        }));

        private ICommand showAboutPageCommand;
        public ICommand ShowAboutPageCommand => this.showAboutPageCommand ?? (this.showAboutPageCommand = new Command(async () =>
            await ShowPageAsync(() => new AboutPage(), color => this.More9BackgroundColor = color)));

        private ICommand showHelpWebSiteCommand;
        public ICommand ShowHelpWebSiteCommand => this.showHelpWebSiteCommand ?? (this.showHelpWebSiteCommand = new Command(async () =>
        {
            this.More10BackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            // OpenAsync returns once the launch is requested, so the row is restored while the
            // browser is still open. A host that does not form a valid URI throws
            // UriFormatException here.
            await Launcher.OpenAsync(new Uri("https://" + Constants.AzureWebsite + "/help"));
            this.More10BackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }));

        private ICommand showWHConversationCommand;
        public ICommand ShowWHConversationCommand => this.showWHConversationCommand ?? (this.showWHConversationCommand = new Command(async () =>
        {
            Conversation conversation = await StoreManager.ConversationStore.GetConversationWithValviRaAsync();
            // With no such conversation, nothing happens and no row is highlighted.
            if (conversation != null)
            {
                await ShowPageAsync(() => new ChatConversationPage { Conversation = conversation }, color => this.More11BackgroundColor = color);
            }
        }));

        private ICommand reviewCommand;
        /// <summary>
        /// Unlike the Show* commands, this row has no highlight colour.
        /// </summary>
        public ICommand ReviewCommand => this.reviewCommand ?? (this.reviewCommand = new Command(() => HappyRater.RateNow()));

        private ICommand logoutCommand;
        /// <summary>
        /// App handles "logout": it ends the session and shows the logged-out page in place of the tabs
        /// and this modal.
        /// </summary>
        public ICommand LogoutCommand => this.logoutCommand ?? (this.logoutCommand = new Command(() => MessagingService.Current.SendMessage(MessageKeys.Logout)));

        private ICommand showAccountEditCommand;
        public ICommand ShowAccountEditCommand => this.showAccountEditCommand ?? (this.showAccountEditCommand = new Command(async () =>
        {
            AccountChangeInfoPage accountEditPage = new AccountChangeInfoPage { IsEmailFirstFocus = true };
            // This push has no row highlight and no colour to restore.
            await NavigationService.PushAsync(this.Navigation, accountEditPage);
        }));
    }
}
