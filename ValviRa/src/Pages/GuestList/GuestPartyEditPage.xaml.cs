/*
 * Sets up a Xamarin.Forms page for editing a guest party, binding it to a GuestPartyEditViewModel
 * that receives the page's Navigation, and forwards a contacts-import flag to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.ViewModel;
using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestPartyEditPage : GuestPartyPageBase
	{
		public GuestPartyEditPage()
		{
			pageName = "Guest Party Edit";
			InitializeComponent();
			// Must follow InitializeComponent, which creates GuestPersonsRepeater from the XAML.
			GuestPersonsRepeater.ItemTemplate = CreateGuestPersonItemTemplate();
			BindingContext = new GuestPartyEditViewModel(Navigation);
		}

		public bool IsImportingFromContacts
		{
			set
			{
				var viewModel = ViewModel as GuestPartyEditViewModel;
				// If ViewModel is not a GuestPartyEditViewModel, the value is silently dropped.
				if (viewModel != null)
				{
					viewModel.IsImportingFromContacts = value;
				}
			}
		}
	}
}
