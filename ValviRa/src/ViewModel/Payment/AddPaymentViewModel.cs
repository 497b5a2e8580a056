/*
 * Creates a new payment in a modal page. The constructor starts a blank payment due today.
 * Relationship loading adds that unsaved payment to PaymentsForVendor, so the summary totals
 * already include it. Editing the amount or toggling completion recomputes those totals. Saving
 * inserts the payment through PaymentStore and then closes the modal the same way Cancel does.
 */
using System.Windows.Input;
using ValviRa.Model;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Payment
{
    public sealed class AddPaymentViewModel : PaymentViewModelBase
    {
        ICommand changePaymentCompletedStatusCommand;

        public AddPaymentViewModel(INavigation navigation)
            : base(navigation)
        {
            Payment = new Model.Payment();
            // Sets the due date through the backing field after the Payment setter has run.
            // `.Date` drops the time, giving today at midnight.
            payment.DueDate = System.DateTimeOffset.Now.Date;
        }

        public override string Amount
        {
            get
            {
                return base.Amount;
            }
            set
            {
                // The base setter stores the text first, so that UpdateAmount and the summary
                // recalculation work from the new value.
                base.Amount = value;
                UpdateAmount();
                CalculateSummaryValues();
            }
        }

        protected override async System.Threading.Tasks.Task InitializeRelationshipsAsync()
        {
            await base.InitializeRelationshipsAsync();

            // The payment is not saved yet, so it only enters the vendor's list here in memory;
            // this lets CalculateSummaryValues count it.
            PaymentsForVendor.Add(Payment);

            CalculateSummaryValues();
        }

        public ICommand ChangePaymentCompletedStatusCommand => changePaymentCompletedStatusCommand ??
            (changePaymentCompletedStatusCommand = new Command(ChangePaymentCompletedStatus));

        void ChangePaymentCompletedStatus()
        {
            Payment.Completed = !Payment.Completed;

            // Completing a payment stamps today's date as both the completed and paid date;
            // un-completing clears both.
            if (Payment.Completed)
            {
                Payment.DateCompleted = System.DateTimeOffset.Now.Date;
                Payment.PaidDate = Payment.DateCompleted;
            }
            else {
                Payment.DateCompleted = null;
                Payment.PaidDate = null;
            }

            CalculateSummaryValues();
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => await CancelAsync()); }
        }

        async System.Threading.Tasks.Task CancelAsync()
        {
            // Ignores repeated taps. IsBusy is not reset because the page is being closed.
            if (IsBusy)
                return;

            IsBusy = true;

            // Detaches the handler so the closed view model stops reacting to payment changes.
            if (Payment != null)
                Payment.PropertyChanged -= PaymentPropertyChanged;
            await Helpers.NavigationService.TryPopModalAsync(Navigation, true);
        }


        protected override async System.Threading.Tasks.Task SaveThePayment()
        {
            IsBusy = true;
            try
            {
                // A new payment is only inserted, never updated, here.
                if (payment != null)
                    await PaymentStore.InsertAsync(payment);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async System.Threading.Tasks.Task NavigateOnPaymentSaveAsync()
        {
            // SaveThePayment resets IsBusy in its finally block, so the busy guard in CancelAsync
            // lets this close the modal.
            await CancelAsync();
        }
    }
}
