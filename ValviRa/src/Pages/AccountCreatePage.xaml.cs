/*
 * Account-creation page that binds to an AccountCreateViewModel, passes a wedding request into it,
 * and sends the login link as a "navigate_login" message. It focuses FirstEntry once, on first
 * appearance. Each "loggedin" message briefly focuses and then unfocuses it again.
 */
using System;
using FormsToolkit;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using ValviRa.Services;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Model.Server_Requests;
using System.Threading.Tasks;

namespace ValviRa.Pages
{
    public partial class AccountCreatePage : WHModelPage
    {

        public AccountCreatePage()
        {
            pageName = "Account Create";
            InitializeComponent();

            this.BindingContext = new AccountCreateViewModel(Navigation);

            var messagingService = FormsToolkit.MessagingService.Current;
            messagingService.Subscribe<LoginResult>("loggedin", async (sender, loginResult) =>
            {
                await Task.Delay(500);
                FirstEntry.Focus();
                await Task.Delay(500);
                FirstEntry.Unfocus();
            });
        }

        
        /// <summary>
        /// Write-only setter. The value is dropped if ViewModel is not an AccountCreateViewModel.
        /// </summary>
        public ValviRa.Services.CreateWeddingRequest CreateWeddingRequest
        {
            set
            {
                var bindingContext = this.ViewModel as AccountCreateViewModel;
                if (bindingContext != null)
                {
                    bindingContext.CreateWeddingRequest = value;
                }
            }
        }

        void OnViewLoginPage(object sender, EventArgs e)
        {
            MessagingService.Current.SendMessage("navigate_login");
        }

        /// <summary>
        /// Makes the delayed auto-focus in OnAppearing run only the first time the page appears,
        /// not each time it reappears.
        /// </summary>
        bool isSetFocus = false;

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (!isSetFocus)
            {
                await Task.Delay(500);
                FirstEntry.Focus();
                isSetFocus = true;
            }
        }   
    }
}
