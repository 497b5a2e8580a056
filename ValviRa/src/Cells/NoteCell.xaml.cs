/*
 * Code-behind for a second content view, also laid out in compiled XAML.
 */
using Xamarin.Forms;
using ValviRa.Model;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteCellView : ContentView
    {
        public NoteCellView()
        {
            // Builds the markup's elements into this view.
            InitializeComponent();
        }
    }
}
