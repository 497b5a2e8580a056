/*
 * Payment pages share this base, which forwards Payment to a PaymentViewModelBase view model and
 * sets the refresh message key.
 */
using FormsToolkit;
using ValviRa.Model;
using ValviRa.ViewModel.Payment;

namespace ValviRa.Pages.Payments
{
    public class PaymentPageBase : Controls.WHModelPage
    {
        protected PaymentPageBase ()
        {
            RefreshPageMessageKey = "Payment_list_changed";
        }

        public Payment Payment {
            get {
                // Null when ViewModel is missing or of another type; in that case the setter drops
                // the value.
                return (ViewModel as PaymentViewModelBase)?.Payment;
            }
            set {
                var model = ViewModel as PaymentViewModelBase;
                if (model != null) {
                    model.Payment = value;
                }
            }
        }
    }
}
