/*
 * Code-behind for a payment amount page: it sets the inherited page name, loads the XAML, binds a
 * view model that gets this page's Navigation, then focuses the amount entry shortly after
 * appearing.
 */
using System;
using System.Threading.Tasks;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAmountEditPage : PaymentPageBase
    {
        public PaymentAmountEditPage()
        {
            pageName = "Payment Amount Edit";
            InitializeComponent();

            BindingContext = new PaymentAmountEditViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Waits 500 ms after the base appearing logic before asking amountEntry for focus.
            await Task.Delay(500);
            amountEntry.Focus();
        }
    }
}
