/*
 * Shows one payment with its vendor. Commands open pages to edit the amount, method, payee and
 * memo, split off a partial payment, toggle completion, add a calendar event, or delete the
 * payment. LoadPageAsync re-reads the payment from the store and leaves the page if the payment is
 * gone. Each assignment of Payment recomputes the label colours: the "DetailTextColor" resource
 * for empty fields and black for filled ones. Changing the due or paid date saves at once through
 * SavePaymentCommand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Controls;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Payments;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Payment
{
    public class PaymentDetailViewModel : PaymentViewModelBase
    {
        private string vendorDetails = "Vendor Details";
        /// <summary>
        /// These field initializers read the application resources, so the "DetailTextColor" key
        /// must exist before this view model is constructed.
        /// </summary>
        private Color paymentPayeeTextColor = (Color)Application.Current.Resources["DetailTextColor"];
        private Color paymentMethodTextColor = (Color)Application.Current.Resources["DetailTextColor"];
        private Color paymentMemoTextColor = (Color)Application.Current.Resources["DetailTextColor"];
        private string paymentMemoText;

        public string VendorDetails
        {
            get { return vendorDetails; }
            set { SetProperty(ref vendorDetails, value); }
        }

        public string PaymentMemoText
        {
            // A null or empty memo shows the placeholder "Memo" instead.
            get { return string.IsNullOrEmpty(paymentMemoText) ? "Memo" : paymentMemoText; }
            set { this.SetProperty(ref paymentMemoText, value); }
        }

        public override Model.Payment Payment
        {
            get { return base.Payment; }
            set
            {
                base.Payment = value;

                // Example: a memo of "rent" turns the memo label black, while an empty memo or a
                // null Payment keeps the placeholder resource colour. The same rule applies to
                // method and payee.
                PaymentMemoTextColor = string.IsNullOrEmpty(Payment?.Memo) ? (Color)Application.Current.Resources["DetailTextColor"] : Color.Black;
                PaymentMethodTextColor = string.IsNullOrEmpty(Payment?.Method) ? (Color)Application.Current.Resources["DetailTextColor"] : Color.Black;
                PaymentPayeeTextColor = string.IsNullOrEmpty(Payment?.Payee) ? (Color)Application.Current.Resources["DetailTextColor"] : Color.Black;
            }
        }

        public Color PaymentPayeeTextColor
        {
            get { return paymentPayeeTextColor; }
            set { SetProperty(ref paymentPayeeTextColor, value); }
        }

        public Color PaymentMethodTextColor
        {
            get { return paymentMethodTextColor; }
            set { SetProperty(ref paymentMethodTextColor, value); }
        }

        public Color PaymentMemoTextColor
        {
            get { return paymentMemoTextColor; }
            set { SetProperty(ref paymentMemoTextColor, value); }
        }

        public PaymentDetailViewModel(INavigation navigation)
            : base(navigation)
        {        
        }

        protected override async System.Threading.Tasks.Task InitializeRelationshipsAsync()
        {
            await base.InitializeRelationshipsAsync();

            // Stub vendors display the payment's vendor type name, or an empty string when there
            // is none. Real vendors display their name, and a missing vendor displays "Vendor".
            if (Vendor != null)
            {
                if (Vendor.IsStubVendor())
                {                    
                    VendorDetails = (Payment.VendorTypeName ?? "");
                }
                else
                {
                    VendorDetails = Vendor.Name;
                }
            }
            else
            {
                VendorDetails = "Vendor";
            }
        }

        #region Commands

        ICommand showPaymentAmountEditCommand;
        public ICommand ShowPaymentAmountEditCommand => showPaymentAmountEditCommand ??
            (showPaymentAmountEditCommand = new Command(async () => await ShowPaymentEditAmountPageAsync()));

        async System.Threading.Tasks.Task ShowPaymentEditAmountPageAsync()
        {
            // The amount editor opens modally inside its own navigation page. Method, payee and
            // memo pages are pushed onto the current stack instead.
            var page = new WHNavigationPage(new PaymentAmountEditPage { Payment = payment });
            await NavigationService.PushModalAsync(Navigation, page, true);
        }

        ICommand showSelectPaymentMethodPageCommand;
        public ICommand ShowSelectPaymentMethodPageCommand => showSelectPaymentMethodPageCommand ??
            (showSelectPaymentMethodPageCommand = new Command(async () => await ShowSelectPaymentMethodPageAsync()));

        async System.Threading.Tasks.Task ShowSelectPaymentMethodPageAsync()
        {
            var page = new PaymentMethodSelectPage() { Payment = payment };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        ICommand showPaymentPayeePageCommand;
        public ICommand ShowPaymentPayeePageCommand => showPaymentPayeePageCommand ??
            (showPaymentPayeePageCommand = new Command(async () => await ShowPaymentPayeePageAsync()));

        async System.Threading.Tasks.Task ShowPaymentPayeePageAsync()
        {
            var page = new PaymentPayeeEditPage() { Payment = payment };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        ICommand showPaymentMemoPageCommand;
        public ICommand ShowPaymentMemoPageCommand => showPaymentMemoPageCommand ??
            (showPaymentMemoPageCommand = new Command(async () => await ShowPaymentMemoPageAsync()));

        async System.Threading.Tasks.Task ShowPaymentMemoPageAsync()
        {
            var page = new PaymentMemoEditPage() { Payment = payment };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        ICommand makePartialPaymentCommand;
        public ICommand MakePartialPaymentCommand => makePartialPaymentCommand ??
            (makePartialPaymentCommand = new Command(async () => await MakePartialPaymentAsync()));

        async System.Threading.Tasks.Task MakePartialPaymentAsync()
        {
            // Passes this payment as OriginalPayment; the partial page builds the new payment from
            // it and later reduces this payment's amount.
            var page = new WHNavigationPage(new PaymentAddPartialPage { OriginalPayment = payment });
            await NavigationService.PushModalAsync(Navigation, page, true);
        }

        ICommand changePaymentCompletedStatusCommand;
        public ICommand ChangePaymentCompletedStatusCommand => changePaymentCompletedStatusCommand ??
            (changePaymentCompletedStatusCommand = new Command(async () => await ChangePaymentCompletedStatus()));

        async System.Threading.Tasks.Task ChangePaymentCompletedStatus()
        {
            await payment.ChangeCompletedStateAsync(true);
        }

        ICommand addTaskToCalendarCommand;
        public ICommand AddTaskToCalendarCommand => addTaskToCalendarCommand ??
            (addTaskToCalendarCommand = new Command(ShowAddCalendar));

        void ShowAddCalendar(object obj)
        {
            // Resolves the calendar service from DependencyService on every call and passes both
            // the payment and its vendor.
            DependencyService.Get<ICalendarService>().AddCalendarEvent(Payment, Vendor);
        }
        #endregion

        #region Properties

        public override async System.Threading.Tasks.Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // The base load runs first. The reload is skipped when busy or when there is no
            // payment id to look up.
            if (IsBusy || Payment?.Id == null)
                return;

            try
            {
                IsBusy = true;
                // The overridden Payment setter recomputes the label colours for the freshly read
                // copy.
                Payment = await StoreManager.PaymentStore.GetItemAsync(Payment.Id, false);
                if (Payment == null)
                {
                    // The payment no longer exists in the store, so the detail page closes.
                    await NavigationService.TryPopAsync(Navigation, true);
                    return;
                }

                // Copies the memo into PaymentMemoText before PaymentDidChange is called.
                PaymentMemoText = Payment.Memo;
                
                PaymentDidChange();
            }
            catch (Exception e)
            {
                // Errors are sent as an "error" message instead of being thrown; the finally block
                // still clears IsBusy.
                FormsToolkit.MessagingService.Current.SendMessage("error", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override DateTime DueDate
        {
            get
            {
                return base.DueDate;
            }
            set
            {
                // Saves only when the calendar day changes, or when the payment has no due date
                // yet. Example: with a stored date of 5 March, picking 5 March at 14:00 matches on
                // Date and saves nothing, unless payment.DueDate is null.
                if (!Equals(base.DueDate.Date, value.Date) || (payment != null && !payment.DueDate.HasValue))
                {
                    base.DueDate = value;
                    // Each accepted date change is written immediately; there is no separate save
                    // step.
                    SavePaymentCommand.Execute(null);
                }
            }
        }

        public override DateTime PaidDate
        {
            get
            {
                return base.PaidDate;
            }
            set
            {
                // Same rule as DueDate: a change of calendar day, or a paid date that is not yet
                // set, triggers an immediate save.
                if (!Equals(base.PaidDate.Date, value.Date) || (payment != null && !payment.PaidDate.HasValue))
                {
                    base.PaidDate = value;
                    SavePaymentCommand.Execute(null);
                }
            }
        }
        #endregion

        #region Commands

        public ICommand DeletePaymentCommand
        {
            get { return new Command(ShowDeleteConfirmation); }
        }

        void ShowDeleteConfirmation()
        {
            // IsBusy is set here and cleared only in the dialog's callback, so it stays true while
            // the question is open.
            if (IsBusy || Payment == null)
                return;

            IsBusy = true;

            var question = "Are you sure you want to delete this payment?";
            var message = new FormsToolkit.MessagingServiceQuestion()
            {
                Title = "Please Confirm",
                Question = question,
                Positive = "Delete Payment",
                Negative = "Cancel",
                OnCompleted = async (bool result) =>
                {
                    if (result)
                    {
                        await DeletePaymentAndPopAsync();
                    }

                    // Runs for both answers, so choosing Cancel makes the page usable again.
                    IsBusy = false;
                }
            };
            FormsToolkit.MessagingService.Current.SendMessage("question", message);
        }

        async System.Threading.Tasks.Task DeletePaymentAndPopAsync()
        {
            // Steps in order: remove from the store, tell payment lists to refresh, leave the
            // page, then call StoreManager.PushAsync.
            await StoreManager.PaymentStore.RemoveAsync(Payment);

            FormsToolkit.MessagingService.Current.SendMessage("Payment_list_changed");

            await NavigationService.TryPopAsync(Navigation, true);

            await StoreManager.PushAsync();
        }
        #endregion
    }
}
