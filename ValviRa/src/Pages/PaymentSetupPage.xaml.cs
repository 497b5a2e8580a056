/*
 * Payment setup page that binds to a PaymentSetupViewModel built with the page's Navigation, and
 * on each appearance waits half a second before focusing the first entry.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.ViewModel;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentSetupPage : WeddingPageBase
    {
        public PaymentSetupPage()
        {
            pageName = "Payment Setup";
            InitializeComponent();
            // The view model receives this page's Navigation.
            BindingContext = new PaymentSetupViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // set focus to the first entry
            await Task.Delay(500);
            FirstEntry.Focus();
        }
    }
}
