/*
 * Xamarin.Forms page for entering a new payment. It binds to a view model built from its own
 * navigation, moves focus to the first entry shortly after it appears, and opens date picker
 * popups when the date fields are tapped.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.Controls;
using ValviRa.ViewModel.Payment;

namespace ValviRa.Pages.Payments
{
    public partial class AddPaymentPage : PaymentPageBase
    {
        public AddPaymentPage()
        {
            pageName = "Payment Add";

            InitializeComponent();
            
            BindingContext = new AddPaymentViewModel(this.Navigation);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // After a half-second wait, focus is set only if this page is still last on the
            // navigation stack, so a page pushed during the wait keeps its focus.
            await Task.Delay(500);
            if (Equals(this, Navigation.NavigationStack.Last()))
            {
                FirstEntry.Focus();
            }
        }

        void Handle_Date_Tapped(object sender, EventArgs e)
        {
            if (DatePickerPopup.IsFocused)
            {
                DatePickerPopup.Unfocus();
            }

            DatePickerPopup.ShowDatePicker();
        }

        void Handle_Paid_Date_Tapped(object sender, EventArgs e)
        {
            // When the view model is a PaymentDetailViewModel whose payment is not completed, the
            // paid-date picker stays closed.
            if (ViewModel is PaymentDetailViewModel viewModel && !viewModel.Payment.Completed)
            {
                return;
            }
            
            if (PaidDatePickerPopup.IsFocused)
            {
                PaidDatePickerPopup.Unfocus();
            }

            PaidDatePickerPopup.ShowDatePicker();
        }
    }
}
