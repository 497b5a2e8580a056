/*
 * Drives the payments list screen. LoadPageAsync pulls every payment from the payment store into a
 * private collection. It derives totals, per-guest cost and budget standing from those payments
 * and the wedding, and fills in missing category and vendor-type names. SortPayments then regroups
 * the list into PaymentsGrouped according to the selected segment. Changing the segment runs
 * LoadPageCommand, tapping a row pushes a detail page, and the add command opens a modal flow that
 * starts at vendor selection.
 */
using FormsToolkit;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Controls;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Payments;
using ValviRa.Pages.Tasks;
using ValviRa.ViewModel.Tasks;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Payment
{
	public class PaymentListViewModel : ViewModelBase
	{
		/// <summary>
		/// Holds the flat result of the last load; the view binds to PaymentsGrouped, which
		/// SortPayments rebuilds from this collection.
		/// </summary>
		readonly ObservableRangeCollection<Model.Payment> Payments = new ObservableRangeCollection<Model.Payment>();
		public ObservableRangeCollection<Grouping<string, Model.Payment>> PaymentsGrouped { get; } = new ObservableRangeCollection<Grouping<string, Model.Payment>>();

		Model.Payment selectedPayment;
		public Model.Payment SelectedPayment
		{
			get => selectedPayment;
			set
			{
				OnPropertyChanged();
				SetProperty(ref selectedPayment, value);
			}
		}

		/// <summary>
		/// Null and header placeholder rows only update SelectedPayment; a real payment pushes its
		/// detail page, and the selection is cleared once the push completes.
		/// </summary>
		async Task ShowPaymentDetailAsync(Model.Payment payment)
		{
			SelectedPayment = payment;

			if (payment != null && payment.IsHeaderPlaceholder == false)
			{
				var paymentDetail = new PaymentDetailPage { Payment = payment };

				await NavigationService.PushAsync(Navigation, paymentDetail, true);

				SelectedPayment = null;
			}
		}

		Decimal? totalPaid;
		public Decimal? TotalPaid
		{
			get => totalPaid;
			set { SetProperty(ref totalPaid, value); }
		}

		Decimal? totalBalance;
		public Decimal? TotalBalance
		{
			get => totalBalance;
			set { SetProperty(ref totalBalance, value); }
		}

		Decimal? totalAmount;
		public Decimal? TotalAmount
		{
			get => totalAmount;
			set { SetProperty(ref totalAmount, value); }
		}

		Decimal? costPerGuest;
		public Decimal? CostPerGuest
		{
			get => costPerGuest;
			set { SetProperty(ref costPerGuest, value); }
		}

		Decimal remainingBudget;
		public Decimal RemainingBudget
		{
			get => remainingBudget;
			set { SetProperty(ref remainingBudget, value); }
		}

		string remainingBudgetLabel = "Remaining Budget";
		public string RemainingBudgetLabel
		{
			get => remainingBudgetLabel;
			set { SetProperty(ref remainingBudgetLabel, value); }
		}

		bool hasBudgetSet;
		public bool HasBudgetSet
		{
			get => hasBudgetSet;
			set { SetProperty(ref hasBudgetSet, value); }
		}

		/// <summary>
		/// The AddPaymentPage becomes the root of a new WHNavigationPage, and the vendor list is
		/// pushed onto it before the modal is shown. The modal therefore opens on vendor selection
		/// with the add page underneath, and both pages work on the same Payment object.
		/// </summary>
		public static async Task AddNewPayment(INavigation Navigation)
		{
			var paymentPage = new AddPaymentPage();

			var payment = paymentPage.Payment;

			var taskVendorListPage = new TaskVendorListPage
			{
				Task = payment,
				IsNewPayment = true,
				NavigationIcon = "cancel_button.png",
			};

			// The left button cancels through the vendor list's own view model; if its
			// BindingContext is not a TaskVendorListViewModel the command stays null.
			taskVendorListPage.LeftNavigationCommand = (taskVendorListPage.BindingContext as TaskVendorListViewModel)?.CancelCommand;

			var navPage = new WHNavigationPage(paymentPage);

			await navPage.PushAsync(taskVendorListPage, false);

			await NavigationService.PushModalAsync(Navigation, navPage, true);
		}

		void SortPayments()
		{
			IEnumerable<Grouping<string, Model.Payment>> groupedPayments = null;

			// Each segment value picks one filter-and-group extension; for example, segment 2
			// (ByVendor) groups the payments by vendor.
			switch (SelectedSegment)
			{
				case Unpaid:
					groupedPayments = Payments.FilterAndGroupByDate();
					break;

				case Paid:
					groupedPayments = Payments.FilterAndGroupByPaidDate();
					break;

				case ByVendor:
					groupedPayments = Payments.FilterAndGroupByVendor();
					break;

				case ByType:
					groupedPayments = Payments.FilterAndGroupByType();
					break;

				default:
					break;
			}

			PaymentsGrouped.ReplaceRange(groupedPayments);
		}

		bool noPaymentsFound;
		public bool NoPaymentsFound
		{
			get => noPaymentsFound;
			set { SetProperty(ref noPaymentsFound, value); }
		}

		string noPaymentsFoundMessage;
		public string NoPaymentsFoundMessage
		{
			get => noPaymentsFoundMessage;
			set { SetProperty(ref noPaymentsFoundMessage, value); }
		}

		/// <summary>
		/// Segment indices 0 through 3, compared against SelectedSegment in SortPayments.
		/// </summary>
		const int Unpaid = 0;

		const int Paid = 1;

		const int ByVendor = 2;

		const int ByType = 3;

		int selectedSegment;
		public int SelectedSegment
		{
			get => selectedSegment;
			set
			{
				// Only a real change stores the value and runs LoadPageCommand, so setting the
				// current segment again does nothing.
				if (value != selectedSegment)
				{
					SetProperty(ref selectedSegment, value);

					LoadPageCommand?.Execute(false);
				}
			}
		}

		ICommand addPaymentCommand;
		public ICommand AddPaymentCommand =>
			addPaymentCommand ?? (addPaymentCommand = new Command(async () => await AddNewPayment(Navigation)));

		ICommand showPaymentDetailCommand;
		public ICommand ShowPaymentDetailCommand =>
			showPaymentDetailCommand ?? (showPaymentDetailCommand = new Command<Model.Payment>(async (payment) => await ShowPaymentDetailAsync(payment)));

		public PaymentListViewModel(INavigation navigation) : base(navigation) { }

		/// <summary>
		/// isInitialized limits the busy indicator to the first load; isLoading drops any
		/// LoadPageAsync call made while another one is still running.
		/// </summary>
		bool isInitialized;

		bool isLoading;

		public override async Task LoadPageAsync(bool sync = false)
		{
			if (isLoading)
			{
				return;
			}

			try
			{
				isLoading = true;

				await base.LoadPageAsync(sync);

				if (!isInitialized)
				{
					IsBusy = true;
				}

				NoPaymentsFound = false;

				Payments.ReplaceRange(await StoreManager.PaymentStore.GetItemsAsync(sync));

				CalculateSummaryValues();

				// fixup for existing items without saved names...
				foreach (var payment in Payments)
				{
					if (payment.CategoryName == null)
					{
						payment.CategoryName = await payment.GetCategoryNameAsync();
					}

					if (payment.VendorTypeName == null)
					{
						payment.VendorTypeName = await payment.GetVendorTypeNameAsync();
					}
				}

				// Grouping runs after the name fixup, so the grouped collection is built from
				// payments whose names have been filled.
				SortPayments();

				if (Payments.Count == 0)
				{
					NoPaymentsFoundMessage = "No Payments Found";
					NoPaymentsFound = true;
				}
				else
				{
					NoPaymentsFound = false;
				}

				// A zero or negative budget counts as no budget here, while CalculateSummaryValues
				// still computes against any budget value that is present.
				HasBudgetSet = Wedding.Budget.HasValue && Wedding.Budget.Value > 0.0m;

				isInitialized = true;
			}
			catch (Exception ex)
			{
				// Failures are sent as an "error" message instead of being thrown; the finally
				// block still resets the busy and loading flags.
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				// Setting true first makes the false assignment a real change, so a notification
				// fires even when IsBusy was already false.
				IsBusy = true; // we use the busy property to prevent pull to refresh
				IsBusy = false;

				isLoading = false;
			}
		}

		/// <summary>
		/// Example: amounts 100 (completed), 30 (not completed) and one null give TotalAmount 130,
		/// TotalPaid 100 and TotalBalance 30. With 10 guests CostPerGuest is 13, and a budget of
		/// 100 leaves remaining at -30, shown as RemainingBudget 30 labelled Over Budget.
		/// </summary>
		void CalculateSummaryValues()
		{
			TotalAmount = Payments.Sum(payment => payment.Amount ?? 0m);

			TotalPaid = (from payment in Payments where payment.Completed == true select payment).Sum(payment => payment.Amount ?? 0m);

			TotalBalance = TotalAmount - TotalPaid;

			// With no guests, CostPerGuest keeps whatever value it already had.
			if ((Wedding.GuestCount ?? 0) > 0) // avoid divide by zero
			{
				CostPerGuest = TotalAmount / Wedding.GuestCount;
			}

			if (Wedding.Budget.HasValue)
			{
				// TotalAmount was just assigned from Sum, so its Value is never null here.
				Decimal remaining = Wedding.Budget.Value - TotalAmount.Value;

				RemainingBudget = Math.Abs(remaining);

				RemainingBudgetLabel = remaining < 0m ? "Over Budget" : "Remaining Budget";
			}
		}
	}
}
