/*
 * Shows the account login screen, bound to a LoginViewModel, and puts the keyboard on FirstEntry
 * half a second after the page first appears. Each "loggedin" message instead focuses FirstEntry
 * and then unfocuses it half a second later.
 */
#nullable enable
using System;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.ViewModel;
using Xamarin.Forms;


namespace ValviRa.Pages
{
    public partial class LoginPage: WHModelPage
    {
        /// <summary>
        /// Set after the first delayed focus, so that later OnAppearing calls leave focus alone.
        /// </summary>
        bool isSetFocus;

        public LoginPage()
        {
            pageName = "Account Login";
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation);

            MessagingService.Current.Subscribe("loggedin", async (service) => 
            {
                await System.Threading.Tasks.Task.Delay(500);
                FirstEntry.Focus();
                await System.Threading.Tasks.Task.Delay(500);
                FirstEntry.Unfocus();
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!isSetFocus)
            {
                await System.Threading.Tasks.Task.Delay(500);
                FirstEntry.Focus();
                isSetFocus = true;
            }
        }
    }
}
