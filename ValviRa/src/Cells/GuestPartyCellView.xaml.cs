using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyCellView : ContentView
    {
        public GuestPartyCellView()
        {
            // Bindings are compiled against GuestParty, so the BindingContext must be that type.
            InitializeComponent();
        }
    }
}
