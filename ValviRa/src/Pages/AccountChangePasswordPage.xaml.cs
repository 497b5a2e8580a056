/*
 * Page for changing a password: it sets its page name, loads its XAML, binds a view model that
 * receives this page's Navigation, and focuses the first entry half a second after appearing.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.Services;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountChangePasswordPage : WHModelPage
    {
        public AccountChangePasswordPage()
        {
            this.pageName = "Change Password";
            InitializeComponent();

            BindingContext = new AccountChangePasswordViewModel(this.Navigation);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The 500 ms pause runs after base.OnAppearing, so FirstEntry gets focus only once
            // that delay ends.
            await Task.Delay(500);
            FirstEntry.Focus();
        }
    }
}
