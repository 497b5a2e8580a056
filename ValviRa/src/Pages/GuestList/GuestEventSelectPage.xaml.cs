/*
 * Shows a guest event selection page whose binding context is a GuestEventSelectViewModel built
 * with this page's Navigation, and passes a write-only flag for adding a party to other events
 * through to that view model.
 */
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestEventSelectPage : GuestPartyPageBase
    {
        public GuestEventSelectPage()
        {
            pageName = "Guest Event Select";
            InitializeComponent();
            BindingContext = new ViewModel.GuestList.GuestEventSelectViewModel(Navigation);
        }

        public bool IsAddingPartyToOtherEvents
        {
            set
            {
                // If ViewModel is null or another type, the as-cast gives null and the assigned
                // value is silently dropped.
                var vm = ViewModel as ViewModel.GuestList.GuestEventSelectViewModel;

                if (vm != null)
                    vm.IsAddingPartyToOtherEvents = value;
            }
        }
    }
}
