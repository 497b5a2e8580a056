/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using ValviRa.Model;
using ValviRa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationCellView : ContentView
    {
        public LocationCellView()
        {
            // Creates the children declared in the XAML.
            InitializeComponent();
        }
    }
}
