/*
 * Builds the About screen by naming the page, loading its compiled XAML, then binding an
 * AboutViewModel that receives this page's Navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : WHModelPage
	{
		public AboutPage()
		{
			pageName = "About";
			InitializeComponent();
			BindingContext = new AboutViewModel(Navigation);
		}
	}
}
