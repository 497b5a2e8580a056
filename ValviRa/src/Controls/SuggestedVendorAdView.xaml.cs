/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SuggestedVendorAdView : ContentView
    {
        public SuggestedVendorAdView()
        {
            // Builds the XAML-defined child elements, so it must run before they are used.
            InitializeComponent ();
        }
    }
}
