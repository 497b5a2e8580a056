/*
 * Code-behind for a payment detail page: the constructor builds the XAML view and binds a
 * PaymentDetailViewModel that receives the page's Navigation, and two tap handlers open date
 * picker popups.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Model;
using ValviRa.ViewModel.Payment;
using ValviRa.Controls;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentDetailPage : PaymentPageBase
    {
        public PaymentDetailPage()
        {
            pageName = "Payment Detail";
            InitializeComponent();
            BindingContext = new PaymentDetailViewModel(Navigation);
        }

        void Handle_Date_Tapped(object sender, EventArgs e)
        {
            // A picker that already has focus is unfocused before being shown again.
            if (DatePickerPopup?.IsFocused == true)
            {
                DatePickerPopup.Unfocus();
            }
            DatePickerPopup?.ShowDatePicker();
        }

        void Handle_Paid_Date_Tapped(object sender, EventArgs e)
        {
            var context = ViewModel as PaymentDetailViewModel;
            if (context != null)
            {
                // Comparing to false lets a null context or null Payment fall through, so the
                // picker still opens; only a payment whose Completed is false blocks it.
                if (context.Payment?.Completed == false)
                {
                    return;
                }
            }

            if (PaidDatePickerPopup?.IsFocused == true)
            {
                PaidDatePickerPopup.Unfocus();
            }
            PaidDatePickerPopup?.ShowDatePicker();
        }
    }
}
