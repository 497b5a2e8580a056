using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsToolkit;

using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Services;
using ValviRa.Helpers;
using MvvmHelpers;
using Plugin.Connectivity;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyNamesEditPage : GuestPartyPageBase
    {
    }
}
