using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorTypeCellView : ContentView
    {
        public VendorTypeCellView()
        {
            // Bindings are compiled against VendorType, so the BindingContext must be that type.
            InitializeComponent();
        }
    }
}
