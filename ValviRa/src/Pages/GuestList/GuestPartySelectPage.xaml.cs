/*
 * Xamarin.Forms page that loads its XAML layout and binds it to a guest-party selection view
 * model.
 */
using Xamarin.Forms;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartySelectPage : GuestEventPageBase
    {
        public GuestPartySelectPage()
        {
			pageName = "Guest Party Select";
			InitializeComponent();
			// Passing this page's Navigation lets the view model drive page navigation itself.
			BindingContext = new GuestPartySelectViewModel(Navigation);
		}
    }
}
