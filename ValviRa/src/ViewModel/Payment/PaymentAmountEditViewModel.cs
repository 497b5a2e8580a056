/*
 * Edits a payment's amount in a modal page. Saving first calls UpdateAmount so the entered amount
 * reaches the payment, then runs the base save. Both a finished save and Cancel pop the modal.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Payment
{
    public class PaymentAmountEditViewModel : PaymentViewModelBase
    {

        public PaymentAmountEditViewModel(INavigation navigation)
            : base(navigation)
        { }

        protected override async System.Threading.Tasks.Task NavigateOnPaymentSaveAsync()
        {
            await NavigationService.TryPopModalAsync(Navigation, true);
        }

        protected override System.Threading.Tasks.Task SaveThePayment()
        {
            // Must run before the base save, or the old amount would be stored.
            UpdateAmount();
            return base.SaveThePayment();
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => await CancelAsync()); }
        }

        async System.Threading.Tasks.Task CancelAsync()
        {
            // Ignores repeated taps. IsBusy stays set because the modal is closing.
            if (IsBusy)
                return;

            IsBusy = true;

            // Detaches the handler so the closed view model no longer responds to payment edits.
            if (Payment != null)
                Payment.PropertyChanged -= PaymentPropertyChanged;
            await NavigationService.TryPopModalAsync(Navigation, true);
        }
    }
}
