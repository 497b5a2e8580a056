/*
 * Names the page "Export", builds its XAML layout, then binds an ExportViewModel created with this
 * page's Navigation.
 */
using ValviRa.Controls;
using Xamarin.Forms;
namespace ValviRa.Pages {
	public partial class ExportPage : WHModelPage {
		public ExportPage ()
		{
			pageName = "Export";

			InitializeComponent ();

			BindingContext = new ViewModel.ExportViewModel (Navigation);
		}
	}
}
