/*
 * Shows a location search page bound to a LocationSearchViewModel, and moves keyboard focus to
 * FirstEntry shortly after the page appears.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValviRa.ViewModel;
using ValviRa.Controls;

namespace ValviRa.Pages
{
    public partial class LocationSearchPage : WHModelPage
    {
		public LocationSearchPage()
        {
			this.pageName = "Location Search Picker";
			this.InitializeComponent();
			this.BindingContext = new LocationSearchViewModel(this.Navigation);
        }

		protected override async void OnAppearing()
        {
			base.OnAppearing();
			// Because OnAppearing is async void, it returns to its caller at this await, and the
			// focus call runs about 500 ms later.
			await Task.Delay(500);
			FirstEntry.Focus();
        }
    }
}
