using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestEventDetailPage : GuestEventPageBase
	{
	}
}
