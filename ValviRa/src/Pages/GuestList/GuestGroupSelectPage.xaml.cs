/*
 * Page for choosing a guest group; it builds its view model with the page's navigation and passes
 * any assigned GuestEvent on to that view model.
 */
using Xamarin.Forms;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestGroupSelectPage : GuestPartyPageBase
	{
        public GuestGroupSelectPage()
        {
			pageName = "Guest Group Select";

			InitializeComponent();

            BindingContext = 
                new GuestGroupSelectViewModel(Navigation);

            Title = "Select a Group";
        }

		public GuestEvent GuestEvent
		{
			set
			{
				var viewModel = ViewModel as GuestGroupSelectViewModel;
				// If ViewModel is not a GuestGroupSelectViewModel, the assigned event is silently
				// dropped.
				if (viewModel != null)
				{
					viewModel.GuestEvent = value;
				}
			}
		}
	}
}
