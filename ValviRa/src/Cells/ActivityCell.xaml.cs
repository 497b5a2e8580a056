/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityCellView : ContentView {
		public ActivityCellView() {
			// Builds the XAML-defined children, so it must run before they are used.
			InitializeComponent();
		}
	}
}
