/*
 * Code-behind for a content view; the constructor loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Model;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorCellView : ContentView
    {
        public VendorCellView()
        {
            InitializeComponent();
        }
    }
}
