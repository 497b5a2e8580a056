/*
 * Wraps a XAML-compiled content view in a ViewCell so a list can show it as a cell.
 */
using ValviRa.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class TaskGroupHeader : ViewCell
    {
        public TaskGroupHeader()
        {
            View = new TaskGroupHeaderView();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskGroupHeaderView : ContentView
    {
        public TaskGroupHeaderView()
        {
            // Loads this partial class's compiled XAML markup; without it the view has no content.
            InitializeComponent();
        }
    }
}
