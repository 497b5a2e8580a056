/*
 * Sets up the payment method selection screen by loading its XAML layout and binding it to a view
 * model that is given this page's Navigation.
 */
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.ViewModel.Payment;
using ValviRa.Controls;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentMethodSelectPage : PaymentPageBase
    {
        public PaymentMethodSelectPage()
        {
            pageName = "Payment Method Select";
            InitializeComponent();
            BindingContext = new PaymentMethodSelectViewModel(Navigation);
        }
    }
}
