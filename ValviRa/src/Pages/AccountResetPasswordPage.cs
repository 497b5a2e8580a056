/*
 * Page that binds a reset-password view model, prefilled with an optional email, and focuses its
 * first entry half a second after it appears.
 */
using System.Threading.Tasks;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountResetPasswordPage : WHModelPage
	{
		public AccountResetPasswordPage(string email = null)
		{
			pageName = "Reset Password";
			InitializeComponent();
			BindingContext = new ViewModel.AccountResetPasswordViewModel(Navigation) {
				Email = email
			};
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// OnAppearing is async void, so this wait does not block its caller.
			await Task.Delay(500);
			FirstEntry.Focus();
		}
	}
}
