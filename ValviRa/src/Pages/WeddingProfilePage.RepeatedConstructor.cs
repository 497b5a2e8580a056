/*
 * Constructs the wedding profile page, building its controls from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.ViewModel.Wedding;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeddingProfilePage : WeddingPageBase
	{
		public WeddingProfilePage ()
		{
			// Named XAML elements stay null until this call creates them.
			InitializeComponent ();
		}
	}
}
