/*
 * Shows one vendor's payments in an unpaid or a paid segment, together with the total, paid and
 * remaining amounts. LoadPageAsync runs the base load, computes the totals from Payments, fills in
 * missing category and vendor type names, regroups the payments for the chosen segment, and then
 * sets the empty flag and message. Changing SelectedSegment runs that load again without a server
 * pull, and the isLoading flag makes any overlapping call return at once. Two commands push either
 * a payment detail page or a modal add-payment page that is prefilled from Vendor.
 */
using FormsToolkit;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Payments;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    /// <summary>
    /// View model for one vendor's payments: unpaid and paid segments plus total, paid and
    /// remaining balance.
    /// </summary>
    public class VendorPaymentListViewModel : VendorViewModelBase
    {
        /// <summary>
        /// Segment indexes match the segmented control: 0 shows unpaid payments grouped by due
        /// date, and 1 shows paid payments grouped by paid date.
        /// </summary>
        private const int Unpaid = 0;
        private const int Paid = 1;

        /// <summary>
        /// The totals stay null until the first load runs CalculateSummaryValues, which then always
        /// assigns a number to each of them.
        /// </summary>
        private decimal? totalPaid;
        private decimal? totalBalance;
        private decimal? totalAmount;

        public ObservableRangeCollection<Grouping<string, Model.Payment>> PaymentsGrouped { get; } = new ObservableRangeCollection<Grouping<string, Model.Payment>>();

        public VendorPaymentListViewModel(INavigation navigation) : base(navigation)
        {
        }

        /// <summary>
        /// A null payment does nothing. Unlike the vendor list, this method keeps no
        /// selected-payment property that would need resetting after navigation.
        /// </summary>
        async Task ShowPaymentDetailAsync(Model.Payment payment)
        {

            if (payment != null)
            {
                var page = new PaymentDetailPage
                {
                    Payment = payment,
                };

                await NavigationService.PushAsync(this.Navigation, page);
            }
        }

        public decimal? TotalPaid
        {
            get => totalPaid;
            set => SetProperty(ref totalPaid, value);
        }

        public decimal? TotalBalance
        {
            get => totalBalance;
            set => SetProperty(ref totalBalance, value);
        }

        public decimal? TotalAmount
        {
            get => totalAmount;
            set => SetProperty(ref totalAmount, value);
        }

        /// <summary>
        /// Vendor must be set before this command runs, because its Id, names and display name are
        /// read without a null check.
        /// </summary>
        async Task AddNewPayment()
        {
            var paymentAdd = new AddPaymentPage();

            // setup with vendor-based defaults
            paymentAdd.Payment.VendorId = Vendor.Id;
            // The new payment inherits the vendor's type and category names, so it groups like the
            // vendor's other payments.
            paymentAdd.Payment.VendorTypeName = Vendor.VendorTypeName;
            paymentAdd.Payment.CategoryName = Vendor.CategoryName;
            // The payment name defaults to the vendor's display name, so a new payment shows who
            // it is for before the user edits it.
            paymentAdd.Payment.Name = Vendor.DisplayName();

            var v = new WHNavigationPage(paymentAdd);

            await NavigationService.PushModalAsync(this.Navigation, v);
        }

        private void SortPayments()
        {
            IEnumerable<Grouping<string, Model.Payment>> paymentsSorted = null;
            switch (SelectedSegment)
            {
                // Unpaid groups by due date, Paid by paid date. Any other segment value leaves
                // paymentsSorted null.
                case Unpaid:
                    paymentsSorted = Payments.FilterAndGroupByDate();
                    break;
                case Paid:
                    paymentsSorted = Payments.FilterAndGroupByPaidDate();
                    break;
            }

            PaymentsGrouped.ReplaceRange(paymentsSorted);
        }

        private bool noPaymentsFound;
        public bool NoPaymentsFound
        {
            get => noPaymentsFound;
            set => SetProperty(ref noPaymentsFound, value);
        }

        private string noPaymentsFoundMessage;
        public string NoPaymentsFoundMessage
        {
            get => noPaymentsFoundMessage;
            set => SetProperty(ref noPaymentsFoundMessage, value);
        }

        /// <summary>
        /// The segment starts at 0, so a new view model opens on Unpaid. The value is not written
        /// to settings, so each new instance starts on Unpaid again.
        /// </summary>
        private int selectedSegment;
        public int SelectedSegment
        {
            get => selectedSegment;
            set
            {
                // Assigning the current value again is ignored, so reselecting a tab does not
                // reload.
                if (value != selectedSegment)
                {
                    SetProperty(ref selectedSegment, value);

                    // Reloads with no server pull whenever the segment changes.
                    LoadPageCommand?.Execute(false);
                }
            }
        }

        ICommand addPaymentCommand;
        public ICommand AddPaymentCommand =>
            addPaymentCommand ?? (addPaymentCommand = new Command(async () => await AddNewPayment()));

        ICommand showPaymentDetailCommand;
        public ICommand ShowPaymentDetailCommand =>
            showPaymentDetailCommand ?? (showPaymentDetailCommand = new Command<Model.Payment>(async (payment) => await ShowPaymentDetailAsync(payment)));

        bool isInitialized = false;
        bool isLoading;

        public override async Task LoadPageAsync(bool pullUpdatesFromServer = false)
        {
            // Drops overlapping calls, so a segment change made during a load is not queued and
            // the view reflects the segment that was current when the running load sorted.
            if (isLoading) return;

            try
            {
                isLoading = true;

                // The base load runs first because everything below reads Payments and Vendor
                // after it.
                await base.LoadPageAsync(pullUpdatesFromServer);

                // Only the first load shows the busy indicator, so segment switches do not cover
                // the list.
                if (!isInitialized)
                {
                    IsBusy = true;
                }

                // Cleared before the work so an old empty message is not shown while the list is
                // rebuilt.
                NoPaymentsFound = false;

                // Totals are worked out from all payments before segment filtering, so they stay
                // the same on both tabs.
                CalculateSummaryValues();

                // populate category name and vendor type name
                foreach (var payment in Payments)
                {
                    // Names are looked up only when missing, so values already set on a payment
                    // are kept and reloads avoid repeated lookups.
                    if (payment.CategoryName == null) payment.CategoryName = await payment.GetCategoryNameAsync();
                    if (payment.VendorTypeName == null) payment.VendorTypeName = await payment.GetVendorTypeNameAsync();
                }

                SortPayments();

                // Emptiness is judged on the grouped result, so a segment whose filter removes
                // every payment still shows the message even when Payments is not empty.
                if (PaymentsGrouped.Count == 0)
                {
                    NoPaymentsFoundMessage = "No Payments Found";
                    NoPaymentsFound = true;
                }
                else
                {
                    NoPaymentsFound = false;
                }

                isInitialized = true;
            }
            catch (Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                // The finally block runs on success and on error, so isLoading is always cleared
                // and later loads are not blocked. The true-then-false pair makes a change
                // notification fire even if IsBusy was never raised.
                IsBusy = true;
                IsBusy = false;
                isLoading = false;
            }
        }

        private void CalculateSummaryValues()
        {
            // Sum over an empty list gives 0, so a vendor with no payments shows totals of 0
            // rather than null.
            TotalAmount = Payments.Sum(payment => payment.Amount.GetValueOrDefault());
            // Only payments whose Completed is exactly true count as paid; null counts as unpaid.
            // A null Amount counts as 0. Example: amounts 500 (completed), 300 (not completed) and
            // null give total 800, paid 500, balance 300.
            TotalPaid = Payments.Where(payment => payment.Completed == true).Sum(payment => payment.Amount.GetValueOrDefault());

            // calculate remaining balance
            TotalBalance = TotalAmount - TotalPaid;
        }
    }
}
