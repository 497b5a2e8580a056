/*
 * Binds a payee edit view model built with this page's Navigation, then focuses FirstEntry half a
 * second after the page appears.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using ValviRa.ViewModel.Payment;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentPayeeEditPage : PaymentPageBase
    {
        public PaymentPayeeEditPage() 
        {
            pageName = "Payment Payee Edit";
            InitializeComponent();
            BindingContext = new PaymentPayeeEditViewModel(Navigation);
        }

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// Because the method is async void, this wait runs after OnAppearing has already
			// returned to its caller.
			await Task.Delay(500);
			FirstEntry.Focus();
		}
	}
}
