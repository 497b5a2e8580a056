/*
 * Splits part of an existing payment off into a new one. Assigning OriginalPayment builds a fresh
 * payment that copies the vendor, name, vendor type and category, with today as its due date and
 * no amount. The user then sets the amount and may mark the new payment completed; both actions
 * recompute the summary totals. Saving reduces the original payment by the new amount, inserts the
 * new payment and then updates the original. After that, the modal closes through the same path as
 * Cancel.
 */
using System;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Pages.Payments;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace ValviRa.ViewModel.Payment
{
    public class PaymentAddPartialViewModel : PaymentViewModelBase
    {
        ICommand changePaymentCompletedStatusCommand;

        public PaymentAddPartialViewModel(INavigation navigation)
            : base(navigation)
        { }

        public override string Amount
        {
            get
            {
                return base.Amount;
            }
            set
            {
                base.Amount = value;
                UpdateAmount();
                // Runs after the base setter and UpdateAmount, so the totals use the amount just
                // typed.
                CalculateSummaryValues();
            }
        }

        public ICommand ChangePaymentCompletedStatusCommand => changePaymentCompletedStatusCommand ??
            (changePaymentCompletedStatusCommand = new Command(ChangePaymentCompletedStatus));

        void ChangePaymentCompletedStatus()
        {
            // Toggling on stamps today as both the completed and paid date; toggling off clears
            // both.
            Payment.Completed = !Payment.Completed;

            if (Payment.Completed)
            {
                Payment.DateCompleted = DateTimeOffset.Now.Date;
                Payment.PaidDate = Payment.DateCompleted;
            }
            else {
                Payment.DateCompleted = null;
                Payment.PaidDate = null;
            }

            CalculateSummaryValues();
        }

        protected override void CalculateSummaryValues()
        {
            base.CalculateSummaryValues();
            // Adds the new payment to TotalPaid only when it is completed and has an amount. For
            // example, a base total of 300 plus a completed partial payment of 50 shows 350.
            if (Payment?.Completed == true && Payment?.Amount != null)
            {
                TotalPaid += Payment.Amount;
            }
        }


        Model.Payment originalPayment;
        public Model.Payment OriginalPayment
        {
            get
            {
                return originalPayment;
            }
            set
            {
                // Stores the original and raises its change notification before the new payment is
                // built.
                SetProperty(ref originalPayment, value);

                // Null leaves the current Payment as it is.
                if (value != null)
                {

                    Payment = new Model.Payment();
                    Payment.VendorId = value.VendorId;
                    Payment.Name = value.Name;
                    // The due date defaults to today rather than to the original's due date. The
                    // amount is left for the user to enter.
                    Payment.DueDate = DateTimeOffset.Now.Date;
                    Payment.VendorTypeName = value.VendorTypeName;
                    Payment.CategoryName = value.CategoryName;
                }
            }
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => await CancelAsync()); }
        }

        async System.Threading.Tasks.Task CancelAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (Payment != null)
                Payment.PropertyChanged -= PaymentPropertyChanged;
            await NavigationService.TryPopModalAsync(Navigation, true);
        }


        protected override async System.Threading.Tasks.Task SaveThePayment()
        {
            IsBusy = true;
            try
            {
                // Both payments are needed. If either is null, nothing is written, but IsBusy is
                // still toggled.
                if (payment != null && originalPayment != null)
                {
                    // Worked example: an original amount of 200 with a partial payment of 75
                    // leaves 125 on the original, and a new payment of 75 is inserted.
                    originalPayment.Amount = originalPayment.Amount - payment.Amount;

                    //Insert the new partial payment before the original payment is updated
                    await PaymentStore.InsertAsync(payment);
                    await PaymentStore.UpdateAsync(originalPayment);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async System.Threading.Tasks.Task NavigateOnPaymentSaveAsync()
        {
            // IsBusy was cleared in SaveThePayment's finally block, so CancelAsync is not blocked
            // by its busy guard.
            await CancelAsync();
        }
    }
}
