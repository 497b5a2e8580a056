/*
 * Wraps a compiled-XAML content view in a view cell so a list can display it as a row.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Model;

namespace ValviRa.Cells
{
    public class VendorListSearchCell : ViewCell
    {
        public VendorListSearchCell()
        {
            // A new view is created for each cell instance.
            View = new VendorListSearchCellView();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorListSearchCellView : ContentView
    {
        public VendorListSearchCellView()
        {
            this.InitializeComponent();
        }
    }
}
