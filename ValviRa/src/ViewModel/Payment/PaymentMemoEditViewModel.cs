/*
 * Reuses the shared payment editing in PaymentViewModelBase and adds a bindable Message; the base
 * save command stores the payment and then calls the override below.
 */
using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Payment
{
	/// <summary>
	/// Edits a payment's memo; saving pops back one page.
	/// </summary>
	public class PaymentMemoEditViewModel : PaymentViewModelBase
	{
		string message;
		public string Message
		{
			get => message;
			set { SetProperty(ref message, value); }
		}

		public PaymentMemoEditViewModel(INavigation navigation) : base(navigation) { }

		/// <summary>
		/// Runs after the payment is stored and unhooked, and before the list-changed message and
		/// remote push.
		/// </summary>
		protected override async Task NavigateOnPaymentSaveAsync()
		{
			await NavigationService.TryPopAsync(Navigation, true);
		}
	}
}
