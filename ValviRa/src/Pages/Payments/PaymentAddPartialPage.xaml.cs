/*
 * Code-behind for a page that adds a partial payment: it binds a new view model built from the
 * page's navigation, focuses the first entry when shown, opens date pickers on tap, and passes an
 * original payment to the view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentAddPartialPage : PaymentPageBase
    {
        public PaymentAddPartialPage()
        {
            this.pageName = "Payment Add Partial";

            InitializeComponent();

            BindingContext = new PaymentAddPartialViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Waits half a second, then focuses only if this page is still the top of the
            // navigation stack.
            await Task.Delay(500);

            if (this.Equals(Navigation.NavigationStack.Last()))
            {
                FirstEntry.Focus();
            }
        }

        private void Handle_Date_Tapped(object sender, EventArgs e)
        {
            // Drops existing focus before showing the picker again.
            if (DatePickerPopup.IsFocused)
            {
                DatePickerPopup.Unfocus();
            }

            DatePickerPopup.ShowDatePicker();
        }

        private void Handle_Paid_Date_Tapped(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel as PaymentAddPartialViewModel;
            // The paid date opens only for completed payments; if the cast fails, the picker opens
            // anyway.
            if (viewModel != null && !viewModel.Payment.Completed)
            {
                return;
            }

            if (PaidDatePickerPopup.IsFocused)
            {
                PaidDatePickerPopup.Unfocus();
            }

            PaidDatePickerPopup.ShowDatePicker();
        }

        public Payment OriginalPayment
        {
            set
            {
                var viewModel = this.ViewModel as PaymentAddPartialViewModel;
                // Write-only; the value is dropped when the view model isn't this type.
                if (viewModel != null)
                {
                    viewModel.OriginalPayment = value;
                }
            }
        }
    }
}
