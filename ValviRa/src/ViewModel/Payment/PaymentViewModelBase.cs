/*
 * Shared logic for screens that edit one payment. Assigning Payment subscribes to its change
 * events, copies its amount into the editable Amount text, and loads the related vendor, the names
 * and that vendor's other payments, from which vendor totals are summed. A later VendorId change
 * repeats that load. Subclasses override NavigateOnPaymentSaveAsync, SaveThePayment or
 * CalculateSummaryValues. The save command persists the payment, detaches from it, navigates,
 * announces the change and pushes the store, in that order.
 */
using FormsToolkit;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Tasks;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Payment
{
	public class PaymentViewModelBase : ViewModelBase
	{
		protected IPaymentStore PaymentStore => StoreManager.PaymentStore;

		protected Model.Payment payment;

		protected ObservableRangeCollection<Model.Payment> PaymentsForVendor { get; } = new ObservableRangeCollection<Model.Payment>();

		protected PaymentViewModelBase(INavigation navigation = null) : base(navigation) { }

		Model.Vendor vendor;
		public Model.Vendor Vendor
		{
			get => vendor;
			set { SetProperty(ref vendor, value); }
		}

		/// <summary>
		/// Swapping payments moves the PropertyChanged handler from the old object to the new one,
		/// so only the current payment triggers reloads. When the new payment is null or has no
		/// amount, Amount keeps its previous text.
		/// </summary>
		public virtual Model.Payment Payment
		{
			get => payment;
			set
			{
				if (payment != null)
				{
					payment.PropertyChanged -= PaymentPropertyChanged;
				}

				SetProperty(ref payment, value);

				if (value != null)
				{
					value.PropertyChanged += PaymentPropertyChanged;

					if (value.Amount.HasValue)
					{
						// Uses the "N" format of the current culture; for example, 1234.5 becomes
						// 1,234.50 in an en-US culture.
						Amount = value.Amount.Value.ToString("N");
					}

					InitializeRelationshipsCommand.Execute(null);
				}
			}
		}

		public virtual DateTime DueDate
		{
			// Without a payment or a due date, the getter returns the current time; the setter
			// keeps only the date part and then re-raises the notifications.
			get => payment?.DueDate?.LocalDateTime ?? DateTime.Now;
			set
			{
				if (payment != null)
				{
					payment.DueDate = value.Date;
					PaymentDidChange();
				}
			}
		}

		public virtual DateTime PaidDate
		{
			get => payment?.PaidDate?.LocalDateTime ?? DateTime.Now;
			set
			{
				if (payment != null)
				{
					payment.PaidDate = value.Date;
					// Setting a paid date also stamps DateCompleted with the same day.
					payment.DateCompleted = value.Date;
					PaymentDidChange();
				}
			}
		}

		string amount;
		public virtual string Amount
		{
			get => amount;
			set { SetProperty(ref amount, value); }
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

		ICommand savePaymentCommand;
		public ICommand SavePaymentCommand =>
			savePaymentCommand ?? (savePaymentCommand = new Command(async () => await SavePaymentAsync()));

		/// <summary>
		/// Ignored while busy, which includes a save already in progress, since SaveThePayment
		/// holds IsBusy during the update.
		/// </summary>
		async Task SavePaymentAsync()
		{
			if (IsBusy)
			{
				return;
			}

			if (ShouldSavePayment())
			{
				await SaveThePayment();

				// Detaching after the save means later VendorId changes on this object no longer
				// re-run relationship loading.
				if (payment != null)
				{
					// remove our observer

					Payment.PropertyChanged -= PaymentPropertyChanged;
				}

				await NavigateOnPaymentSaveAsync();

				MessagingService.Current.SendMessage("Payment_list_changed");

				await StoreManager.PushAsync();
			}
		}

		/// <summary>
		/// Raises notifications for all five bound properties at once, because the date setters
		/// write straight into the payment object.
		/// </summary>
		protected void PaymentDidChange()
		{
			OnPropertyChanged("Payment");
			OnPropertyChanged("DueDate");
			OnPropertyChanged("PaidDate");
			OnPropertyChanged("Amount");
			OnPropertyChanged("Vendor");
		}

		/// <summary>
		/// IsBusy stays true for the whole update and is reset in finally even if UpdateAsync
		/// throws.
		/// </summary>
		protected virtual async Task SaveThePayment()
		{
			IsBusy = true;

			try
			{
				if (payment != null)
				{
					await PaymentStore.UpdateAsync(payment);
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		protected virtual Task NavigateOnPaymentSaveAsync()
		{
			return Task.FromResult(0);
		}

		bool ShouldSavePayment()
		{
			return Payment != null;
		}

		ICommand showTaskVendorListCommand;
		public ICommand ShowTaskVendorListCommand =>
			showTaskVendorListCommand ?? (showTaskVendorListCommand = new Command(async () => await ShowPaymentVendorListAsync()));

		async Task ShowPaymentVendorListAsync()
		{
			if (payment != null)
			{
				// The vendor list is told it serves a new payment only when this instance is an
				// AddPaymentViewModel.
				var isNewPayment = this is AddPaymentViewModel;
				var taskVendorListPage = new TaskVendorListPage { Task = payment, IsNewPayment = isNewPayment };

				await NavigationService.PushAsync(Navigation, taskVendorListPage, true);
			}
		}

		ICommand initializeRelationshipsCommand;
		/// <summary>
		/// Running the load through a command lets the synchronous Payment setter start the
		/// asynchronous work without awaiting it.
		/// </summary>
		ICommand InitializeRelationshipsCommand =>
			initializeRelationshipsCommand ?? (initializeRelationshipsCommand = new Command(async () => await InitializeRelationshipsAsync()));

		protected virtual async Task InitializeRelationshipsAsync()
		{
			// Relies on payment being set. The vendor is fetched first because the vendor's
			// payment list and totals depend on it.
			Vendor = await Payment.GetVendorAsync();
			payment.CategoryName = payment.CategoryName ?? await payment.GetCategoryNameAsync();
			payment.VendorTypeName = payment.VendorTypeName ?? await payment.GetVendorTypeNameAsync();

			PaymentsForVendor.ReplaceRange(await StoreManager.PaymentStore.GetPaymentsForVendorAsync(Vendor));

			CalculateSummaryValues();
		}

		protected async void PaymentPropertyChanged(object sender, EventArgs e)
		{
			var property = (e as PropertyChangedEventArgs)?.PropertyName;
			// Only a VendorId change reloads the vendor, names and vendor totals; other property
			// changes are ignored.
			if (string.Equals(property, nameof(Payment.VendorId)))
			{
				await InitializeRelationshipsAsync();
			}
		}

		/// <summary>
		/// Example: "$1,234.50" is stripped to "1,234.50" and parsed with the current culture
		/// (1234.50 in en-US). "abc" strips to empty and "1-2" fails to parse, and both leave
		/// Payment.Amount null.
		/// </summary>
		protected void UpdateAmount()
		{
			if (Payment == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(Amount))
			{
				Payment.Amount = null;
				return;
			}

			var number = digitsOnly.Replace(Amount, string.Empty);

			if (!string.IsNullOrEmpty(number))
			{
				if (decimal.TryParse(number, out decimal amt))
				{
					Payment.Amount = amt;

					return;
				}
			}

			Payment.Amount = null;
		}

		protected virtual void CalculateSummaryValues()
		{
			// Sums cover only the current vendor's payments; null amounts count as zero, and only
			// payments with Completed == true count as paid.
			TotalAmount = PaymentsForVendor.Sum(item => item.Amount ?? 0m);

			TotalPaid = (from item in PaymentsForVendor where item.Completed == true select item).Sum(item => item.Amount ?? 0m);

			TotalBalance = TotalAmount - TotalPaid;
		}

		/// <summary>
		/// Matches every character except digits, dots, minus signs and commas, so Replace strips
		/// all of those characters.
		/// </summary>
		static readonly Regex digitsOnly = new Regex(@"[^\d\.\-\,]");

		/// <summary>
		/// Static and shared: every view model sees the same PaymentMethod instances, including
		/// their IsSelectedInList flags.
		/// </summary>
		public static readonly List<PaymentMethod> PaymentMethods = new List<PaymentMethod>
		{
			new PaymentMethod { Label = "Cash", Value = "cash" },
			new PaymentMethod { Label = "Check", Value = "check" },
			new PaymentMethod { Label = "Credit card", Value = "credit" },
			new PaymentMethod { Label = "Other", Value = "other" },
		};
	}
}
