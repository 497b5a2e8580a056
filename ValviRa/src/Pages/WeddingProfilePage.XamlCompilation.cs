using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

using FormsToolkit;
using ValviRa.Controls;
using ValviRa.ViewModel.Wedding;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeddingProfilePage : WeddingPageBase
	{
	}
}
