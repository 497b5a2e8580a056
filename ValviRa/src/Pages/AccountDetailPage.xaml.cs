/*
 * Sets the page name, loads the XAML layout, then binds an account detail view model built with
 * this page's Navigation.
 */
using ValviRa.Extensions;
using ValviRa.Model;
using ValviRa.ViewModel;
using Xamarin.Forms;

namespace ValviRa.Pages
{
	public partial class AccountDetailPage : WeddingPersonPageBase
	{

		public AccountDetailPage()
		{
			pageName = "Account Detail";
			InitializeComponent();
			BindingContext = new AccountDetailViewModel(Navigation);
		}
	}
}
