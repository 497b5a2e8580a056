/*
 * Payment editor whose only addition to the shared base is popping the current page once a save
 * has gone through.
 */
using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Payment
{
	public class PaymentPayeeEditViewModel : PaymentViewModelBase
	{
		public PaymentPayeeEditViewModel(INavigation navigation) : base(navigation) { }

		protected override async Task NavigateOnPaymentSaveAsync()
		{
			await NavigationService.TryPopAsync(Navigation, true);
		}
	}
}
