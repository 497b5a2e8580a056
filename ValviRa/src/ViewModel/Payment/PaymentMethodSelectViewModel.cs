/*
 * Backs a payment-method picker over the shared static PaymentMethods list. Loading flags the
 * entry whose Value equals the payment's Method, a tap moves the flag and writes the chosen Value
 * back to the payment, and saving pops the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Payment
{
	public class PaymentMethodSelectViewModel : PaymentViewModelBase
	{
		PaymentMethod selectedMethod;
		public PaymentMethod SelectedMethod
		{
			get => selectedMethod;
			set { SetProperty(ref selectedMethod, value); }
		}

		public PaymentMethodSelectViewModel(INavigation navigation) : base(navigation) { }

		protected override async Task NavigateOnPaymentSaveAsync()
		{
			await NavigationService.TryPopAsync(Navigation, true);
		}

		public override Task LoadPageAsync(bool sync = false)
		{
			foreach (var paymentMethod in PaymentMethods)
			{
				// Every entry's flag is reassigned, not only set, because the list and its flags
				// are shared by all instances.
				paymentMethod.IsSelectedInList = object.Equals(Payment?.Method, paymentMethod.Value);

				if (paymentMethod.IsSelectedInList)
				{
					SelectedMethod = paymentMethod;
				}
			}

			return Task.FromResult(0);
		}

		ICommand selectMethodCommand;
		public ICommand SelectMethodCommand =>
			selectMethodCommand ?? (selectMethodCommand = new Command<PaymentMethod>((method) => SelectMethod(method)));

		void SelectMethod(PaymentMethod method)
		{
			// Clearing the old flag first keeps at most one entry marked; a null method clears
			// Payment.Method.
			if (SelectedMethod != null)
			{
				SelectedMethod.IsSelectedInList = false;
			}

			SelectedMethod = method;

			if (SelectedMethod != null)
			{
				SelectedMethod.IsSelectedInList = true;
			}

			if (Payment != null)
			{
				Payment.Method = method?.Value;
			}
		}
	}
}
