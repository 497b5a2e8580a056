/*
 * Creates the logged-out screen and binds it to a view model that gets this page's navigation.
 */
using Xamarin.Forms;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
	public partial class LoggedOutPage : WHModelPage
	{
		public LoggedOutPage()
		{
			pageName = "Logged Out";
			InitializeComponent();

			BindingContext = new LoggedOutViewModel(Navigation);
		}
	}
}
