/*
 * Declares a XAML-compiled content view and a list cell that shows a VendorCellView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TaskVendorListCellView : ContentView
    {
        public TaskVendorListCellView ()
        {
            // Builds the elements declared in the paired XAML markup.
            InitializeComponent ();
        }
    }

    public class VendorCell : ViewCell
    {
        public VendorCell ()
        {
            // Each cell creates its own view instance.
            View = new VendorCellView ();
        }
    }
}
