/*
 * Tap handlers for two date fields each set a prompt on their own date picker popup, then show and
 * focus it so the picker opens.
 */
using System;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;

namespace ValviRa.Pages.Payments
{
public partial class AddPaymentPage : PaymentPageBase
{
    void Handle_Paid_Date_Tapped(object sender, System.EventArgs e)
    {
        PaidDatePickerPopup.Title = "Select Paid Date";
        // Visibility and focus are changed on the main thread, where Xamarin.Forms expects UI
        // updates, and only after the title has been set.
        Device.BeginInvokeOnMainThread(() =>
        {
            PaidDatePickerPopup.IsVisible = true;
            PaidDatePickerPopup.Focus();
        });
    }

    void Handle_Date_Tapped(object sender, System.EventArgs e)
    {
        DatePickerPopup.Title = "Select Payment Due Date";
        Device.BeginInvokeOnMainThread(() =>
        {
            DatePickerPopup.IsVisible = true;
            DatePickerPopup.Focus();
        });
    }

}
}
