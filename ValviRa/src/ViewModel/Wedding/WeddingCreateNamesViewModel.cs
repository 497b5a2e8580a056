/*
 * Drives the first step of creating a wedding. It checks that the couple's names and clothing
 * roles are set, pushes a role-selection page, and subscribes to messages that carry the chosen
 * role into a create-wedding request. When a role arrives, the request goes to the
 * account-creation page. When a "loggedin" message arrives later, the request is sent to the
 * wedding service unless a cancel message came first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Services;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Wedding
{
    public class WeddingCreateNamesViewModel : ViewModelBase
    {
        // This is an async service
        private readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();
        /// <summary>
        /// Set by the "create_wedding_canceled" message and never reset here, so after a cancel
        /// this instance ignores "loggedin" messages.
        /// </summary>
        private bool createWeddingCanceled;
        private CreateWeddingRequest CreateWeddingRequest { get; set; }

        public WeddingCreateNamesViewModel(INavigation navigation) : base(navigation)
        {
        }

        // Role selected command
        ICommand showRoleSelectPageCommand;
        public ICommand ShowRoleSelectPageCommand => showRoleSelectPageCommand ?? (showRoleSelectPageCommand = new Command(async () => await ShowRoleSelectAsync()));

        async Task ShowRoleSelectAsync()
        {
            // Don't load if something else is loading!
            if (IsBusy)
                return;

            // Check for information
            if (string.IsNullOrWhiteSpace(wedding.Name1) || string.IsNullOrWhiteSpace(wedding.Name2) || wedding.Role1 == 0 || wedding.Role2 == 0)
            {
                // A role of 0 counts as not selected, so both roles must be non-zero before the
                // flow continues.
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please enter the names and select the clothing preferences of the couple.",
                    Cancel = "OK"
                });
                return;
            }

            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
                return;

            // The handler unsubscribes itself on first use, so one login sends at most one create
            // request.
            MessagingService.Current.Subscribe<LoginResult>("loggedin", async (service, token) =>
            {
                if (!createWeddingCanceled)
                {
                    MessagingService.Current.Unsubscribe<LoginResult>("loggedin");

                    // Create the wedding
                    await weddingService.CreateWeddingAsync(CreateWeddingRequest);
                }
            });

            MessagingService.Current.Subscribe("create_wedding_canceled", _ =>
            {
                createWeddingCanceled = true;
                MessagingService.Current.Unsubscribe<LoginResult>("create_wedding_canceled");
                MessagingService.Current.Unsubscribe<Role>("RoleSelected");
            });

            // Built before the role subscription so that the handler's null check passes and the
            // chosen role can be stored on this request.
            CreateWeddingRequest = new CreateWeddingRequest(this.wedding);

            // Removing any earlier "RoleSelected" handler first stops repeated taps from stacking
            // handlers that would each push an account page.
            MessagingService.Current.Unsubscribe<Role>("RoleSelected");
            MessagingService.Current.Subscribe<Role>("RoleSelected", async (_, role) =>
            {
                if (CreateWeddingRequest != null)
                {
                    CreateWeddingRequest.weddingRole = role?.Name;

                    // Next page create the username, etc
                    await NavigationService.PushAsync(Navigation, new AccountCreatePage
                    {
                        CreateWeddingRequest = CreateWeddingRequest
                    });
                }
            });

            // Launch the Role select page
            var rolesPage = new RoleSelectPage(true, true, false)
            {
                Wedding = this.Wedding
            };
            await NavigationService.PushAsync(Navigation, rolesPage);

        }

        ICommand setRole1Command;
        /// <summary>
        /// The command parameter is passed as the int role value and stored on the bound wedding,
        /// which the check in ShowRoleSelectAsync reads.
        /// </summary>
        public ICommand SetRole1Command => setRole1Command ?? (setRole1Command = new Command<int>(SetRole1));

        private void SetRole1(int newRole)
        {
            this.Wedding.Role1 = newRole;
        }

        ICommand setRole2Command;
        public ICommand SetRole2Command => setRole2Command ?? (setRole2Command = new Command<int>(SetRole2));

        private void SetRole2(int newRole)
        {
            this.Wedding.Role2 = newRole;
        }

    }
}
