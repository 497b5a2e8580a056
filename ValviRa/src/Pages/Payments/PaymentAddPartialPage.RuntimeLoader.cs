/*
 * Loads the page's XAML markup at runtime, then binds the named entry and two date pickers to
 * their fields.
 */
using Xamarin.Forms;
using ValviRa.ViewModel.Payment;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentAddPartialPage : PaymentPageBase
    {
        void __InitComponentRuntime()
        {
            // Must run before the lookups below, because the named elements exist only once the
            // XAML has been loaded.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PaymentAddPartialPage));
      FirstEntry = this.FindByName<global::Xamarin.Forms.Entry> ("FirstEntry");
      PaidDatePickerPopup = this.FindByName<global::ValviRa.Controls.CustomDatePicker> ("PaidDatePickerPopup");
      DatePickerPopup = this.FindByName<global::ValviRa.Controls.CustomDatePicker> ("DatePickerPopup");
    }
  }
}
