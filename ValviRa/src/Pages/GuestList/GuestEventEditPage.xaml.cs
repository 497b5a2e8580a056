/*
 * Sets up a guest event editing page bound to a new GuestEventEditViewModel given the page's
 * navigation, and passes a new-event flag through to that view model.
 */
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestEventEditPage : GuestEventPageBase
    {
        public GuestEventEditPage()
        {
            pageName = "Guest Event Edit";
            InitializeComponent();
            BindingContext = new GuestEventEditViewModel(Navigation);
        }

        public bool IsNewGuestEvent
        {
            set
            {
                // When ViewModel is not a GuestEventEditViewModel, the assigned value is dropped
                // without error.
                if (ViewModel is GuestEventEditViewModel viewModel)
                {
                    viewModel.IsNewGuestEvent = value;
                }
            }
        }
    }
}
