using FormsToolkit;
using MvvmHelpers;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.ViewModel.GuestList;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyEditPage : ValviRa.Pages.GuestList.GuestPartyPageBase
    {
	}
}
