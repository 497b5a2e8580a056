using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupHeaderView : ContentView
    {
        public GroupHeaderView()
        {
            // Shows the Key of whatever grouping the list hands its group header.
            InitializeComponent();
        }
    }
}
