using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyEditPage : GuestPartyPageBase
    {
    }
}
