/*
 * Xamarin.Forms page that sets its page name, loads its XAML view, binds an edit view model built
 * with the page's navigation, and focuses its first entry shortly after appearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.ViewModel.GuestList;
using System.Threading.Tasks;

namespace ValviRa.Pages.GuestList
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class GuestFoodOptionEditPage : GuestFoodOptionPageBase
	{
		public GuestFoodOptionEditPage ()
		{
            pageName = "Guest Food Option Edit";

			// Loads the XAML, which creates FirstEntry, the element OnAppearing later focuses.
			InitializeComponent ();
            BindingContext = new GuestFoodOptionEditViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // FirstEntry.Focus runs only after this half-second wait finishes.
            await Task.Delay(500);

            FirstEntry.Focus();
        }
    }
}
