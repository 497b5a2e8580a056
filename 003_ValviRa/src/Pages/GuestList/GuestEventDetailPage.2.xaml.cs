using ValviRa.Common;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Helpers.Settings;
using ValviRa.Model;
using ValviRa.Services.WeddingDatabase;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestEventDetailPage : GuestEventPageBase
	{
	}
}
